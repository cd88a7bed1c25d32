/*
 * Prism pub/sub event carrying a MonitorVisibilityChangeValue pairing a monitor kind with
 * visibility.
 */
using Prism.Events;

namespace EventAggregator
{
    public class MonitorVisibilityChangeEvent : PubSubEvent<MonitorVisibilityChangeValue> { }
}
