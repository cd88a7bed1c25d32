/*
 * Prism pub/sub event carrying a ResetWindowValue that holds an initial layout string.
 */
using Prism.Events;

namespace EventAggregator
{
    public class ResetWindowEvent : PubSubEvent<ResetWindowValue> { }
}
