using Prism.Events;

namespace EventAggregator
{
    public enum Mode
    {
        EditMode,
        RunMode,
    }
    public class ChangeIsModifiedEvent : PubSubEvent<bool> { }
}
