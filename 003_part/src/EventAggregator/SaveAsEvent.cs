/*
 * Prism pub/sub event carrying a SaveAsValue with a single IsSave flag.
 */
using Prism.Events;

namespace EventAggregator
{
    public class SaveAsEvent : PubSubEvent<SaveAsValue> { }
}
