/*
 * Page numbers dialog whose OK closes it with a true result only when its data context is an
 * InsertPageNumbersViewModel that passes Validate.
 */
using System.Windows;
using QuareFen.Wpf.Dialogs;

namespace WordApp.Dialogs
{
    /// <summary>
    /// Interaction logic for InsertPageNumbersDialog.xaml
    /// </summary>
    public partial class InsertPageNumbersDialog : DialogWindow
    {
        public InsertPageNumbersDialog()
        {
            InitializeComponent();
        }

        private void OnButtonOK(object sender, RoutedEventArgs e)
        {
            // Any other data context, or a failed check, leaves the dialog open.
            InsertPageNumbersViewModel vm = DataContext as InsertPageNumbersViewModel;
            if (vm != null && vm.Validate())
            {
                DialogResult = true;
                Close();
            }
        }
    }
}
