/*
 * Queued dispatcher work that can be aborted, waited on or awaited.
 */
using System.Threading.Tasks;

namespace WordApp.Utils;

public interface IDispatcherOperation
{
    bool Abort();
    void Wait();

    Task Task { get; }
}
