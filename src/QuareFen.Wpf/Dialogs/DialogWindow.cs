using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace QuareFen.Wpf.Dialogs
{
    /// <summary>
    /// Base of the application's modal dialogs. A new dialog is owned by the application's active
    /// window and centred on it, stays out of the task bar, and Esc closes it with a false result
    /// even when its markup declares no cancel button.
    /// </summary>
    public class DialogWindow : Window
    {
        public DialogWindow()
        {
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            Window owner = FindOwner();
            if (owner != null)
            {
                Owner = owner;
            }
            else
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
        }

        /// <summary>
        /// The active window of the application, else its main window; only a window that is shown
        /// can own a dialog, and never the dialog itself.
        /// </summary>
        private Window FindOwner()
        {
            Application application = Application.Current;
            if (application == null || application.Dispatcher != Dispatcher)
            {
                return null;
            }

            Window active = application.Windows.OfType<Window>().FirstOrDefault(window => window.IsActive && window != this);
            Window candidate = active ?? application.MainWindow;
            if (candidate == null || candidate == this || !candidate.IsVisible)
            {
                return null;
            }

            return candidate;
        }

        /// <summary>
        /// Esc that no control inside used (an open drop-down closes first) cancels the dialog. A
        /// modal dialog gets the false result; one shown without ShowDialog just closes.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (!e.Handled && e.Key == Key.Escape && Keyboard.Modifiers == ModifierKeys.None)
            {
                e.Handled = true;
                Cancel();
            }
        }

        /// <summary>
        /// Closes the dialog with a false result.
        /// </summary>
        private void Cancel()
        {
            try
            {
                DialogResult = false;
            }
            catch (InvalidOperationException)
            {
                // Shown without ShowDialog: there is no result to set.
                Close();
            }
        }
    }
}
