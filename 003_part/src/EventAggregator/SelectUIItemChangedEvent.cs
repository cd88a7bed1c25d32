/*
 * Uses the same SelectItemIndexValue payload as SelectItemChangedEvent and its sibling events.
 */
using Prism.Events;

namespace EventAggregator
{
    public class SelectUIItemChangedEvent : PubSubEvent<SelectItemIndexValue> { }
}
