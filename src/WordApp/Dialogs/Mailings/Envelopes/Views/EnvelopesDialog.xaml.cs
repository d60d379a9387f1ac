/*
 * Closes the envelopes dialog with a true result once its view model reports a successful
 * creation. The handler is hooked on the first Loaded event, after the DataContext has been set,
 * and the Loaded handler then removes itself so later Loaded events do not subscribe again.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using QuareFen.Wpf.Dialogs;
using WordApp.Dialogs.Mailings.Envelopes.ViewModels;

namespace WordApp.Dialogs.Mailings.Envelopes.Views
{
    /// <summary>
    /// Interaction logic for EnvelopesDialog.xaml
    /// </summary>
    public partial class EnvelopesDialog : DialogWindow
    {
        public EnvelopesDialog()
        {
            InitializeComponent();

            this.Loaded += EnvelopesDialog_Loaded;
        }

        private void EnvelopesDialog_Loaded(object sender, RoutedEventArgs args)
        {
            if (DataContext is EnvelopesViewModel vm)
            {
                vm.Created += creationSuccess;
            }

            this.Loaded -= EnvelopesDialog_Loaded;
            return;


            void creationSuccess(bool success)
            {
                // A failed creation keeps the dialog open and leaves the subscription in place, so
                // a later success still closes it.
                if (success)
                {
                    DialogResult = true;
                    vm.Created -= creationSuccess;
                }
            }
        }
    }
}
