/*
 * Prism pub/sub event carrying a ShowDetailHelpValue: an edit type and item key.
 */
using Prism.Events;

namespace EventAggregator
{
    public class ShowDetailHelpEvent : PubSubEvent<ShowDetailHelpValue> { }
}
