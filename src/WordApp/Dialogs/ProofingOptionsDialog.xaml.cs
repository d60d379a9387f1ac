/*
 * Code-behind for the proofing options window: OK and Cancel set the dialog result to true or
 * false and then close.
 */
using System.Windows;
using QuareFen.Wpf.Dialogs;

namespace WordApp.Dialogs
{
    /// <summary>
    /// Interaction logic for ProofingOptionsDialog.xaml
    /// </summary>
    public partial class ProofingOptionsDialog : DialogWindow
    {
        public ProofingOptionsDialog()
        {
            InitializeComponent();
        }

        private void OnButtonOk(object sender, RoutedEventArgs e)
        {
            // The result is set before Close, so it is in place when the window shuts.
            DialogResult = true;
            Close();
        }

        private void OnButtonCancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
