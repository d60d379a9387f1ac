using System.Windows;
using System.Windows.Controls;

namespace WordApp.Views.Ribbon.Tabs
{
    /// <summary>
    /// Interaction logic for ReviewTab.xaml
    /// </summary>
    public partial class ReviewTab : MenuItem
    {
        /// <summary>
        /// Ribbon tab for review commands, defined entirely in markup.
        /// </summary>
        public ReviewTab()
        {
            InitializeComponent();
        }
    }
}
