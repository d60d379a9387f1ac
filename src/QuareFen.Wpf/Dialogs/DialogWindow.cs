using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace QuareFen.Wpf.Dialogs
{
    /// <summary>
    /// Base of the application's modal dialogs. A new dialog is owned by the application's active
    /// window and centred on it, and stays out of the task bar. It ends the way its markup and its
    /// view model say: Esc (and an IsCancel button) closes it with a false result even when its
    /// markup declares no cancel button; a button bound to <see cref="OkCommand"/> closes it with a
    /// true result; a view model that publishes a DialogResult (set by its OK and Cancel commands)
    /// closes it with that result.
    /// </summary>
    public class DialogWindow : Window
    {
        private const string DialogResultPropertyName = "DialogResult";

        /// <summary>
        /// Closes the dialog that holds the button with a true result, for markup whose OK button
        /// has no code of its own: <c>Command="{x:Static dialogs:DialogWindow.OkCommand}"</c>.
        /// </summary>
        public static readonly RoutedCommand OkCommand = new RoutedCommand(nameof(OkCommand), typeof(DialogWindow));

        private INotifyPropertyChanged _observedViewModel;
        private bool _closed;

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

            CommandBindings.Add(new CommandBinding(OkCommand, (sender, e) => Accept()));
            DataContextChanged += OnDataContextChanged;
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

        protected override void OnClosed(EventArgs e)
        {
            _closed = true;
            ObserveViewModel(null);
            base.OnClosed(e);
        }

        /// <summary>
        /// Follows the DialogResult of the view model the dialog shows (its OK and Cancel commands
        /// set it): when it gets a value, the dialog closes with it.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ObserveViewModel(_closed ? null : e.NewValue as INotifyPropertyChanged);
        }

        private void ObserveViewModel(INotifyPropertyChanged viewModel)
        {
            if (_observedViewModel != null)
            {
                _observedViewModel.PropertyChanged -= OnViewModelPropertyChanged;
            }

            _observedViewModel = GetDialogResultProperty(viewModel) != null ? viewModel : null;

            if (_observedViewModel != null)
            {
                _observedViewModel.PropertyChanged += OnViewModelPropertyChanged;
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_closed || e.PropertyName != DialogResultPropertyName)
            {
                return;
            }

            if (!(GetDialogResultProperty(sender)?.GetValue(sender) is bool result))
            {
                return;
            }

            End(result);
        }

        /// <summary>
        /// The view model's readable bool? DialogResult property; null when it has none.
        /// </summary>
        private static PropertyInfo GetDialogResultProperty(object viewModel)
        {
            return viewModel?.GetType()
                .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(property => property.Name == DialogResultPropertyName
                    && property.PropertyType == typeof(bool?)
                    && property.GetMethod?.IsPublic == true);
        }

        /// <summary>
        /// Closes the dialog with a true result.
        /// </summary>
        private void Accept()
        {
            End(true);
        }

        /// <summary>
        /// Closes the dialog with a false result.
        /// </summary>
        private void Cancel()
        {
            End(false);
        }

        /// <summary>
        /// Closes the dialog with the result; a dialog shown without ShowDialog has no result and
        /// just closes.
        /// </summary>
        private void End(bool result)
        {
            if (_closed)
            {
                return;
            }

            try
            {
                DialogResult = result;
            }
            catch (InvalidOperationException)
            {
                Close();
            }
        }
    }
}
