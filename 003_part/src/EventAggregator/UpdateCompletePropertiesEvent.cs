/*
 * Reuses the ShowPropertyWindowValue payload: items plus an UndoManager that may be null.
 */
using Prism.Events;

namespace EventAggregator
{
    public class UpdateCompletePropertiesEvent : PubSubEvent<ShowPropertyWindowValue> { }
}
