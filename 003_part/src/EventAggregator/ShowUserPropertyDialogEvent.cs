/*
 * Reuses the ShowPropertyDialogValue payload: a list of items plus an UndoManager.
 */
using Prism.Events;

namespace EventAggregator
{
    public class ShowUserPropertyDialogEvent : PubSubEvent<ShowPropertyDialogValue> { }
}
