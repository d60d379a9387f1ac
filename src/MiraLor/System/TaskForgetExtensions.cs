using System.Threading.Tasks;

namespace System
{
    /// <summary>
    /// Lets work run on without anybody awaiting it. It lives in the System namespace because the
    /// application's start (the bootstrapper), its App and its document view model all use it and
    /// share no other namespace.
    /// </summary>
    public static class TaskForgetExtensions
    {
        /// <summary>
        /// Nobody waits for the task; if it fails, its error goes to onError.
        /// </summary>
        public static void Forget(this Task task, Action<Exception> onError = null)
        {
            task.ContinueWith(
                t =>
                {
                    Exception error = t.Exception.GetBaseException();
                    onError?.Invoke(error);
                },
                TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
        }
    }
}
