/*
 * Bridges a .NET Task to AsyncTask. WrapTask attaches a continuation that maps the task's final
 * state to Canceled, Failed or Succeeded. The class also serves as an IProgress<float> that
 * converts fractions to thousandths. Constructors that take no task leave wrapping to a later
 * WrapTask call.
 */
using System;
using System.Threading.Tasks;

namespace WordApp.utils
{
    class DotNetAsyncTaskWrapper : AsyncTask, IProgress<float>
    {
        public DotNetAsyncTaskWrapper(string name, bool withProgress = false) :
            base(name, null, withProgress)
        {
        }

        public DotNetAsyncTaskWrapper(string name, string description, bool withProgress = false) :
            base(name, description, withProgress)
        {
        }

        public DotNetAsyncTaskWrapper(Task task, string name, bool withProgress = false) :
            base(name, null, withProgress)
        {
            WrapTask(task);
        }

        public DotNetAsyncTaskWrapper(TaskCompletionSource<bool> taskSource, string name, bool withProgress = false) :
            this(taskSource.Task, name, withProgress)
        {
        }

        public void WrapTask(Task task)
        {
            // The continuation runs on the synchronization context captured here, so call this
            // from a thread that has one; otherwise FromCurrentSynchronizationContext throws.
            // Cancellation is checked before faults.
            task.ContinueWith(t =>
            {
                if (t.IsCanceled)
                {
                    Canceled();
                }
                else if (t.IsFaulted)
                {
                    // t.Exception is the AggregateException that wraps the task's errors, not its
                    // first inner exception.
                    Failed(t.Exception);
                }
                else
                {
                    Succeeded();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public void Report(float value)
        {
            // The fraction is scaled to thousandths and truncated by the cast: 0.5 gives 500, and
            // 0.9996 gives 999.
            ProgressInPromiles = (int)(value * 1000d);
        }

    }
}
