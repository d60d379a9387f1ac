using System.Windows;
using System.Windows.Input;
using Fluent;

namespace WordApp.Views.Ribbon
{
    /// <summary>
    /// Interaction logic for WordFluentRibbon.xaml
    /// </summary>
    public partial class WordFluentRibbon : Fluent.Ribbon
    {
        public WordFluentRibbon()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A double click on the paste toggle both checks it and runs its command with the
        /// keep-format argument, marking the event handled so the ribbon does no further processing
        /// of the click.
        /// </summary>
        private void ToggleButton_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            (sender as ToggleButton).IsChecked = true;
            (sender as ToggleButton).Command.Execute("KeepFormatPaste");
            e.Handled = true;
        }

        /// <summary>
        /// Refreshes the available paste types each time the drop-down opens, so the listed options
        /// match the current clipboard.
        /// </summary>
        private void SplitButton_DropDownOpened(object sender, System.EventArgs e)
        {
            (this.DataContext as WordDocumentViewModel)?.ActiveViewModel?.NotifyPasteTypes();
        }

        /// <summary>
        /// A list gallery loads its entries when it opens, through the load command its Tag holds.
        /// </summary>
        private void ListGallery_DropDownOpened(object sender, System.EventArgs e)
        {
            ((sender as FrameworkElement)?.Tag as ICommand)?.Execute(null);
        }

        /// <summary>
        /// A font picked from the list applies to the selection, as one typed does with Enter.
        /// </summary>
        private void FontNameBox_DropDownClosed(object sender, System.EventArgs e)
        {
            var box = (System.Windows.Controls.ComboBox)sender;
            if (box.SelectedItem is string fontName && box.DataContext is DocProperties.FontPropertiesViewModel font && fontName != font.FontName.Value)
            {
                font.FontName.Execute(fontName);
            }
        }

        /// <summary>
        /// The size box has set the size's value; the size command applies it when it changed.
        /// </summary>
        private void FontSizeBox_SizeChosen(object sender)
        {
            ((sender as FrameworkElement)?.DataContext as DocProperties.FontPropertiesViewModel)?.FontSize.Execute(null);
        }

        private void GalleryItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only stylus input promotes the touched item; mouse clicks are left to the gallery's
            // own selection handling.
            if (e.StylusDevice != null)
            {
                // promote the select gallery item
                StyleListItem item = (sender as FrameworkElement).DataContext as StyleListItem;
                // Assigns only on change so that setting the same item again raises no selection
                // change.
                if (this.xOfficeRibbonGallery.SelectedItem != item)
                {
                    this.xOfficeRibbonGallery.SelectedItem = item;
                }
            }
        }
    }
}
