using System.Windows;
using System.Windows.Controls;
using MiraLor;
using OfficeSuite.Localization;
using QuareFen.Wpf.Dialogs;

namespace WordApp.Dialogs
{
    /// <summary>
    /// Asks for the numbers of columns and rows of a table to insert (or of the cells to split a
    /// cell into): an InsertTableControl over the InsertTableControlViewModel given as
    /// DataContext, with OK and Cancel. OK closes with a true result only when the numbers are
    /// valid.
    /// </summary>
    public class InsertTableDialog : DialogWindow
    {
        private readonly InsertTableControl _tableControl;

        public InsertTableDialog()
        {
            Title = LocalizersRegistry.Localize("InsertTableDialogTitle");
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;

            _tableControl = new InsertTableControl();

            var okButton = new Button { Content = LocalizersRegistry.Localize("GeneralDialog_OK"), IsDefault = true, MinWidth = 75, Margin = new Thickness(0, 0, 8, 0) };
            okButton.Click += OkButton_Click;
            var cancelButton = new Button { Content = LocalizersRegistry.Localize("GeneralDialog_Cancel"), IsCancel = true, MinWidth = 75 };

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 12, 0, 0) };
            buttons.Children.Add(okButton);
            buttons.Children.Add(cancelButton);

            var content = new StackPanel { Margin = new Thickness(12) };
            content.Children.Add(_tableControl);
            content.Children.Add(buttons);
            Content = content;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            if (!_tableControl.ValidateInput())
            {
                return;
            }

            string rowsMessage = (DataContext as InsertTableControlViewModel)?.ValidateRows();
            if (rowsMessage != null)
            {
                MSMessageBox.Show(rowsMessage, Title, MSMessageBoxButton.OK, MSMessageBoxImage.Information);
                return;
            }

            DialogResult = true;
        }
    }
}
