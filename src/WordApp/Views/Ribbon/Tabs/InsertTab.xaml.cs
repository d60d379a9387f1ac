using System.Windows;
using System.Windows.Controls;

namespace WordApp.Views.Ribbon.Tabs
{
    /// <summary>
    /// Interaction logic for InsertTab.xaml
    /// </summary>
    public partial class InsertTab : MenuItem
    {
        /// <summary>
        /// Ribbon tab for insert commands; all behaviour comes from its markup.
        /// </summary>
        public InsertTab()
        {
            InitializeComponent();
        }
    }
}
