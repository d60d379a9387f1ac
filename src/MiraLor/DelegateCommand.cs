using System;
using System.Windows.Input;

namespace MiraLor
{
    /// <summary>
    /// A command that runs the delegates it is given. Before the action runs, the command is
    /// announced through DelegateAndRoutedCommandsManager.PreviewCommandExecute.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public DelegateCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public DelegateCommand(Action<object> execute, Predicate<object> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        /// <summary>
        /// Follows WPF's requery, so the command's sources ask CanExecute again whenever WPF
        /// suggests it.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// True when no predicate was given, otherwise the predicate's answer.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            DelegateAndRoutedCommandsManager.FirePreviewCommandExecute(this);
            _execute(parameter);
        }
    }
}
