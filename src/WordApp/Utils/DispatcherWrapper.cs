/*
 * Implements IDispatcher over the WPF dispatcher and wraps each queued operation in a
 * DispatcherOperationWrapper. The two priority overloads of BeginInvoke forward the same arguments
 * and differ only in parameter order.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace WordApp.Utils
{
    public class DispatcherWrapper : IDispatcher
    {
        /// <summary>
        /// Resolved on every access. It is the application's dispatcher when an Application exists;
        /// otherwise it is the calling thread's dispatcher, which WPF creates if needed.
        /// </summary>
        private Dispatcher Dispatcher => System.Windows.Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;

        public void Invoke(Action action)
        {
            Dispatcher.Invoke(action);
        }

        public TResult Invoke<TResult>(Func<TResult> callback, DispatcherPriority priority)
        {
            return Dispatcher.Invoke(callback, priority);
        }

        public IDispatcherOperation BeginInvoke(Action action)
        {
            return new DispatcherOperationWrapper(Dispatcher.BeginInvoke(action));
        }

        public IDispatcherOperation BeginInvoke(DispatcherPriority priority, Action action)
        {
            return new DispatcherOperationWrapper(Dispatcher.BeginInvoke(priority, action));
        }

        public IDispatcherOperation BeginInvoke(Action action, DispatcherPriority priority)
        {
            return new DispatcherOperationWrapper(Dispatcher.BeginInvoke(priority, action));
        }
    }

}
