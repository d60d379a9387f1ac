/*
 * Hosts a modal dialog around a WebViewInDialogViewModel and turns its events into a dialog
 * result: a completed save closes it with true and a cancel with false. A close attempt is refused
 * while the view model reports it cannot run its change command. Show builds the view model,
 * forwards the submitted content path to the caller's callback and keeps that callback's result.
 */
using System;
using System.Windows;
using System.ComponentModel;
using WordApp.Dialogs.Mailings.Labels.ViewModels;

namespace WordApp.Dialogs.Mailings.Labels.Views
{
    public partial class LabelContentDialog
    {
        public LabelContentDialog()
        {
            InitializeComponent();
            Loaded += ReturnAddressDialog_Loaded;
        }

        /// <summary>
        /// Set before DialogResult = false so the Closing check lets a cancel through even when
        /// CanExecuteChangeCommand is false.
        /// </summary>
        private bool Canceled { get; set; }

        void ReturnAddressDialog_Loaded(object sender, RoutedEventArgs args)
        {
            // Wiring happens only when the DataContext is that view model type, and the handler
            // removes itself at the end so it runs once.
            if (DataContext is WebViewInDialogViewModel vm)
            {
                void onSaveCompleted()
                {
                    DialogResult = true;
                    unsubscribe();
                }

                void onCanceled()
                {
                    Canceled = true;
                    DialogResult = false;
                    unsubscribe();
                }

                void onClosing(object s, CancelEventArgs e)
                {
                    if (!Canceled && !vm.CanExecuteChangeCommand)
                    {
                        e.Cancel = true;
                    }
                }

                void onClosed(object s, EventArgs e)
                {
                    Closing -= onClosing;
                    Closed -= onClosed;
                }

                void unsubscribe()
                {
                    vm.Canceled -= onCanceled;
                    vm.SaveCompleted -= onSaveCompleted;
                }

                vm.SaveCompleted += onSaveCompleted;
                vm.Canceled += onCanceled;
                Closing += onClosing;
                Closed += onClosed;
            }

            Loaded -= ReturnAddressDialog_Loaded;
        }

        /// <summary>
        /// Shows the dialog modally. The result is true only if a Submitted path reached
        /// createDocument and it returned true. The view model is disposed on return.
        /// </summary>
        public static bool Show(Func<WebViewInDialogViewModel> createVM, Predicate<string> createDocument)
        {
            bool success = false;
            using var vm = createVM();

            void onSubmitted(string pathToSavedLabelContentDocument)
            {
                // Runs while the modal dialog is still open; if Submitted never fires, success
                // stays false.
                success = createDocument(pathToSavedLabelContentDocument);
            }

            vm.Submitted += onSubmitted;

            new LabelContentDialog { DataContext = vm }.ShowDialog();

            vm.Submitted -= onSubmitted;

            return success;
        }
    }
}
