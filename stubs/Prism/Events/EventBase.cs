// Replaces Prism.Events.EventBase of the Prism.Core library, which no package registry here serves.
namespace Prism.Events
{
    /// <summary>
    /// Base of the events that the event aggregator hands out.
    /// </summary>
    public abstract class EventBase
    {
    }
}
