/*
 * Prism pub/sub event carrying a ShowNavigationValue with an activate/deactivate flag.
 */
using Prism.Events;

namespace EventAggregator
{
    public class ShowNavigationEvent : PubSubEvent<ShowNavigationValue> { }
}
