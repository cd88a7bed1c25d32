/*
 * Prism pub/sub event carrying a SelectHelpItemValue: an edit type and item key.
 */
using Prism.Events;

namespace EventAggregator
{
    public class SelectHelpItemEvent : PubSubEvent<SelectHelpItemValue> { }
}
