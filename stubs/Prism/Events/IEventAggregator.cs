// Replaces Prism.Events.IEventAggregator of the Prism.Core library, which no package registry here serves.
namespace Prism.Events
{
    /// <summary>
    /// Hands out one shared instance of each event type, through which loosely coupled parts publish
    /// and subscribe.
    /// </summary>
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }
}
