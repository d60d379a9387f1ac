/*
 * A DelegateCommand subtype that adds no behavior. Both constructors pass their action and
 * optional predicate straight to the base.
 */
using System;
using MiraLor;

namespace WordApp.ViewModels.Mouse
{
    class MouseCommandCancelingDelegateCommand : DelegateCommand
    {
        public MouseCommandCancelingDelegateCommand(Action<object> action) : base(action)
        {
        }

        public MouseCommandCancelingDelegateCommand(Action<object> action, Predicate<object> canExecute) : base(action, canExecute)
        {
        }
    }
}
