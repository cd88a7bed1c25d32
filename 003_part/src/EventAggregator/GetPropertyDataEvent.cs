/*
 * Prism pub/sub event carrying a GetPropertyDataValue, a payload that declares no members.
 */
using Prism.Events;

namespace EventAggregator
{
    public class GetPropertyDataEvent : PubSubEvent<GetPropertyDataValue> { }
}
