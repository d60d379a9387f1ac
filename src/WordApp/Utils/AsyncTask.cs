/*
 * Tracks one background operation for data binding: its status, its progress in thousandths, its
 * cancel hook and its failure exception. Completion events are raised on the dispatcher. The
 * worker reports the outcome through Succeeded, Failed or Canceled. Only the first of these calls
 * made while the status is running has any effect, and later calls do nothing. Cancel only
 * forwards to the delegate given to setCancelable, so the worker must still report Canceled
 * itself. GetAwaiter lets code await the operation by attaching one-shot handlers that complete a
 * TaskCompletionSource.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using MiraLor;
using WordApp.Utils;

namespace WordApp.utils
{
    public class AsyncTask : ViewModelBase
    {
       /// <summary>
       /// Tasks start as running, and the other three values are terminal: every outcome method
       /// returns early unless the status is still running.
       /// </summary>
       public enum TaskStatus
        {
            running,
            finished,
            canceled,
            failed
        }

        public delegate void OnCanceledHandler();
        public delegate void OnSuccessHandler();
        public delegate void OnFailHandler(Exception ex);
        public delegate void CancelDelegate();

        public event OnSuccessHandler OnSuccess;
        public event OnCanceledHandler OnCancel;
        public event OnFailHandler OnFail;

        public TaskStatus Status
        {
            get { return _status; }
            // Only the outcome methods change the status, and the change notification fires only
            // when the value actually differs.
            private set
            {
                if (_status != value)
                {
                    _status = value;
                    NotifyPropertyChanged(StatusProperty);
                }
            }
        }

        public bool hasProgress
        {
            get { return _hasProgress; }
        }

        public bool IsIndeterminate
        {
            get { return !hasProgress; }
        }

        /// <summary>
        /// Progress in thousandths of the whole. Succeeded sets it to 1000, and the setter notifies
        /// only on an actual change.
        /// </summary>
        public int ProgressInPromiles
        {
            get { return _progressInPromiles; }
            set
            {
                if (_progressInPromiles != value)
                {
                    _progressInPromiles = value;
                    NotifyPropertyChanged(ProgressInPromilesProperty);
                }
            }
        }

        /// <summary>
        /// True once setCancelable has stored a non-null delegate. The CancelCommand's can-execute
        /// check reads this value.
        /// </summary>
        public bool Cancelable
        {
            get { return _cancelDelegate != null; }
        }

        public Exception FailedException
        {
            get { return _failedEx; }
        }

        public ICommand CancelCommand
        {
            get
            {
                // The command is created on first access and cached, so later reads return the
                // same instance.
                if (_cancelCommand == null)
                {
                    _cancelCommand = new DelegateCommand(param => { Cancel(); }, param => { return Cancelable; });
                }
                return _cancelCommand;
            }
        }

        public string Description
        {
            get { return _description; }
        }

        public string OperationName
        {
            get { return _operationName; }
        }

        public AsyncTask(string opName, string description, bool hasProgress)
        {
            _operationName = opName;
            _description = description;
            _hasProgress = hasProgress;
            // The dispatcher is resolved from the service locator, so an IDispatcher must be
            // registered before any AsyncTask is constructed.
            _dispatcher = CommonServiceLocator.ServiceLocator.Current.GetInstance<IDispatcher>();
        }

        public void Succeeded()
        {
            if (Status == TaskStatus.running)
            {
                // Progress is set to 1000 before the status changes, so a listener reacting to the
                // finished status already reads full progress.
                ProgressInPromiles = 1000;
                Status = TaskStatus.finished;

                // The delegate is copied into a local first. The queued callback then invokes the
                // subscribers present at completion, even if some unsubscribe before it runs.
                var handler = OnSuccess;
                if (handler != null)
                {
                    // Handlers run later on the dispatcher thread through BeginInvoke, not
                    // synchronously in the caller.
                    _dispatcher.BeginInvoke(() => { handler.Invoke(); });
                }
            }
        }

        public void Failed(Exception e)
        {
            if (Status == TaskStatus.running)
            {
                // The exception is stored before the status changes, so FailedException is already
                // set when the Status notification fires.
                _failedEx = e;
                Status = TaskStatus.failed;
                var handler = OnFail;
                if (handler != null)
                {
                    _dispatcher.BeginInvoke(() => { handler.Invoke(e); });
                }
            }
        }

        public void Canceled()
        {
            if (Status == TaskStatus.running)
            {
                Status = TaskStatus.canceled;
                var handler = OnCancel;
                if (handler != null)
                {
                    _dispatcher.BeginInvoke(() => { handler.Invoke(); });
                }
            }
        }

        public void Cancel()
        {
            // Outside the running state the call is ignored. While running, a task with no cancel
            // delegate throws InvalidOperationException.
            if (Status == TaskStatus.running)
            {
                if (_cancelDelegate == null)
                {
                    throw new InvalidOperationException("Task is not cancelable.");
                }

                // This only asks the worker to stop. The status stays running until the worker
                // calls Canceled.
                _cancelDelegate();
            }
        }

        public void setCancelable(CancelDelegate cd)
        {
            _cancelDelegate = cd;
            // Passing null makes the task non-cancelable again. The notification lets bindings
            // re-read Cancelable.
            NotifyPropertyChanged(CancelableProperty);
        }

        public TaskAwaiter<object> GetAwaiter()
        {
            // Each call creates its own TaskCompletionSource and handlers, so several awaiters can
            // wait on one task independently.
            var tcs = new TaskCompletionSource<object>();
            // These start as null because the lambdas below call Cleanup, which reads all three
            // variables before every one of them has been assigned.
            OnSuccessHandler successHandler = null;
            OnFailHandler failHandler = null;
            OnCanceledHandler cancelHandler = null;
            successHandler = () => { tcs.TrySetResult(null); Cleanup(); };
            failHandler = ex => { tcs.SetException(ex); Cleanup(); };
            cancelHandler = () => { tcs.SetCanceled(); Cleanup(); };
            OnSuccess += successHandler;
            OnFail += failHandler;
            OnCancel += cancelHandler;

            // Await before the task completes. Each outcome event fires once, and handlers added
            // afterwards are not called.
            return tcs.Task.GetAwaiter();

            void Cleanup() {
                // Removes all three handlers as soon as any one outcome fires, so awaiter handlers
                // do not pile up on the task.
                OnCancel -= cancelHandler;
                OnSuccess -= successHandler;
                OnFail -= failHandler;
            }
        }

        const string StatusProperty = "Status";
        const string ProgressInPromilesProperty = "ProgressInPromiles";
        const string CancelableProperty = "Cancelable";

        TaskStatus _status = TaskStatus.running;
        bool _hasProgress;
        int _progressInPromiles = 0;
        Exception _failedEx;
        CancelDelegate _cancelDelegate;
        ICommand _cancelCommand;
        string _description;
        string _operationName;
        IDispatcher _dispatcher;
    }
}
