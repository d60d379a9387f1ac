/*
 * Code-behind for the page-borders user control; its constructor only loads the markup-defined
 * content.
 */
using QuareFen.Wpf.Controls;
using System.Windows.Controls;

namespace WordApp.Sidebars.PageBorders
{
    /// <summary>
    /// Interaction logic for PageBordersControl.xaml
    /// </summary>
    public partial class PageBordersControl : UserControl
    {
        public PageBordersControl()
        {
            InitializeComponent();
        }
    }
}
