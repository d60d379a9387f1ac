using System.Windows;
using System.Windows.Controls;

namespace WordApp.Views.Ribbon.Tabs
{
    /// <summary>
    /// Interaction logic for PageLayoutTab.xaml
    /// </summary>
    public partial class PageLayoutTab : MenuItem
    {
        /// <summary>
        /// Ribbon tab for page layout commands, defined entirely in markup.
        /// </summary>
        public PageLayoutTab()
        {
            InitializeComponent();
        }
    }
}
