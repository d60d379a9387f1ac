using System.Windows;
using MiraLor;
using QuareFen.Wpf.Dialogs;

namespace WordApp.Dialogs
{
    /// <summary>
    /// Asks for the numbers of columns and rows of a table to insert (or of the cells to split a
    /// cell into): an InsertTableControl over the InsertTableControlViewModel given as
    /// DataContext, with OK and Cancel. OK closes with a true result only when the numbers are
    /// valid.
    /// </summary>
    public partial class InsertTableDialog : DialogWindow
    {
        public InsertTableDialog()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            if (!xTableControl.ValidateInput())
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
