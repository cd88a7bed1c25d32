/*
 * Prism pub/sub event carrying an EditmodeStartValue, whose Param array holds call-specific
 * arguments.
 */
using Prism.Events;

namespace EventAggregator
{
    public class EditmodeStartEvent : PubSubEvent<EditmodeStartValue> { }
}
