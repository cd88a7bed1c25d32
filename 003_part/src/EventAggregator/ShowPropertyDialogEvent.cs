/*
 * Prism pub/sub event carrying a ShowPropertyDialogValue: items plus an UndoManager.
 */
using Prism.Events;

namespace EventAggregator
{
    public class ShowPropertyDialogEvent : PubSubEvent<ShowPropertyDialogValue> { }
}
