using System;
using System.Threading.Tasks;

namespace OfficeSuite.Bootstrapper
{
    /// <summary>
    /// Lets work run on without anybody awaiting it.
    /// </summary>
    public static class TaskExtensions
    {
        /// <summary>
        /// Nobody waits for the task; if it fails, its error goes to onError.
        /// </summary>
        public static void Forget(this Task task, Action<Exception> onError = null)
        {
            task.ContinueWith(
                t => onError?.Invoke(t.Exception.GetBaseException()),
                TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
        }
    }
}
