/*
 * Wraps WPF dispatcher calls: synchronous Invoke, and BeginInvoke returning an operation handle,
 * with the priority accepted before or after the action.
 */
using System;
using System.Windows.Threading;

namespace WordApp.Utils;

public interface IDispatcher
{
    void Invoke(Action action);
    TResult Invoke<TResult>(Func<TResult> callback, DispatcherPriority priority);
    IDispatcherOperation BeginInvoke(Action action);
    IDispatcherOperation BeginInvoke(DispatcherPriority priority, Action action);
    IDispatcherOperation BeginInvoke(Action action, DispatcherPriority priority);
}
