/*
 * Code-behind for the Edit ribbon tab.
 */
using System.Windows;
using System.Windows.Controls;

namespace WordApp.Views.Ribbon.Tabs
{
    /// <summary>
    /// Interaction logic for EditTab.xaml
    /// </summary>
    public partial class EditTab : MenuItem
    {
        public EditTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Asks the active document view to refresh its paste types; nothing happens unless the
        /// data context is a WordDocumentViewModel.
        /// </summary>
        private void PasteOptionsMenuItem_Loaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as WordDocumentViewModel)?.ActiveViewModel?.NotifyPasteTypes();
        }
    }
}
