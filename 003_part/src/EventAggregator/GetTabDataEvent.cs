/*
 * Prism pub/sub event carrying a GetTabDataValue that wraps a list of tabs.
 */
using Prism.Events;

namespace EventAggregator
{
    public class GetTabDataEvent : PubSubEvent<GetTabDataValue> { }
}
