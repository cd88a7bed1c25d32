/*
 * Reuses the ShowNavigationValue payload, so IsActivity chooses activation or deactivation.
 */
using Prism.Events;

namespace EventAggregator
{
    public class ShowUdefNavigationEvent : PubSubEvent<ShowNavigationValue> { }
}
