/*
 * Code-behind for a modal encoding dialog: OK and Cancel set DialogResult to true or false and
 * close the window, and a text box command handler reports each command it receives as
 * unavailable.
 */
using System.Windows;
using System.Windows.Input;


namespace WordApp.Dialogs
{
    /// <summary>
    /// Interaction logic for EncodingDialog.xaml
    /// </summary>
    public partial class EncodingDialog : QuareFen.Wpf.Dialogs.DialogWindow
    {
        public EncodingDialog()
        {
            InitializeComponent();
        }

        private void OnButtonOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void OnButtonCancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void TextBox_CommandManager_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Setting Handled as well as CanExecute false stops the query from going further up
            // the tree, so the command stays disabled for this box.
            e.CanExecute = false;
            e.Handled = true;
        }
    }
}
