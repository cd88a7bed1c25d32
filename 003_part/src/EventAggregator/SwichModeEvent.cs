/*
 * Prism pub/sub event whose payload is a Mode value, aliases included.
 */
using Prism.Events;

namespace EventAggregator
{
    public class SwichModeEvent : PubSubEvent<Mode> { }
}
