/*
 * Prism pub/sub event carrying a LoadLayoutValue, which holds a layout path string.
 */
using Prism.Events;

namespace EventAggregator
{
    public class LoadLayoutEvent : PubSubEvent<LoadLayoutValue> { }
}
