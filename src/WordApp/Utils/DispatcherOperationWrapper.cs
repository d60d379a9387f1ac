/*
 * Adapts a WPF DispatcherOperation to the IDispatcherOperation interface. Task, Abort and Wait are
 * forwarded to the wrapped operation, so callers of the dispatcher abstraction need no WPF types.
 */
using System.Threading.Tasks;
using System.Windows.Threading;

namespace WordApp.Utils
{
    public class DispatcherOperationWrapper : IDispatcherOperation
    {
        DispatcherOperation DispatcherOperation { get; }

        public Task Task => DispatcherOperation.Task;

        public DispatcherOperationWrapper(DispatcherOperation dispatcherOperation)
        {
            DispatcherOperation = dispatcherOperation;
        }

        public bool Abort()
        {
            return DispatcherOperation.Abort();
        }

        public void Wait()
        {
            DispatcherOperation.Wait();
        }
    }
}
