/*
 * Prism pub/sub event carrying a program number and an optional selected item index.
 */
using Prism.Events;

namespace EventAggregator
{
    public class SelectItemChangedEvent : PubSubEvent<SelectItemIndexValue> { }
}
