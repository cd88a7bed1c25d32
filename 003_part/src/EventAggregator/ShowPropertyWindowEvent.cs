/*
 * Prism pub/sub event carrying a ShowPropertyWindowValue: items plus an optional UndoManager.
 */
using Prism.Events;

namespace EventAggregator
{
    public class ShowPropertyWindowEvent : PubSubEvent<ShowPropertyWindowValue> { }
}
