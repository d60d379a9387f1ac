// Replaces Prism.Commands.DelegateCommandBase of the Prism.Core library, which no package registry here serves.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// The ICommand plumbing shared by DelegateCommand and DelegateCommand&lt;T&gt;: the subclasses
    /// supply what Execute and CanExecute do with the parameter.
    /// </summary>
    public abstract class DelegateCommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged;

        protected abstract void Execute(object parameter);

        protected abstract bool CanExecute(object parameter);

        void ICommand.Execute(object parameter)
        {
            Execute(parameter);
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute(parameter);
        }

        /// <summary>
        /// Tells the bound controls to ask CanExecute again.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            OnCanExecuteChanged();
        }

        protected virtual void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
