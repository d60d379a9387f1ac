/*
 * Closes the labels dialog with a true result once its LabelsViewModel reports a successful
 * create.
 */
using System.Windows;

namespace WordApp.Dialogs.Mailings.Labels.Views
{
    public partial class LabelsDialog
    {
        public LabelsDialog()
        {
            InitializeComponent();
            Loaded += LabelsDialog_Loaded;
        }

        void LabelsDialog_Loaded(object sender, RoutedEventArgs args)
        {
            if (DataContext is ViewModels.LabelsViewModel vm)
            {
                void onCreated(bool success)
                {
                    // A failed create leaves the dialog open and the handler attached, so the user
                    // can try again.
                    if (success)
                    {
                        DialogResult = true;
                        vm.Created -= onCreated;
                    }
                }

                vm.Created += onCreated;
            }

            Loaded -= LabelsDialog_Loaded;
        }
    }
}
