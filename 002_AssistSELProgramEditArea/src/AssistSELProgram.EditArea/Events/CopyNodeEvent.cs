using Prism.Events;

namespace EditArea.Events
{
    /// <summary>
    /// User defined item Copy Event
    /// </summary>
    public class CopyNodeEvent : PubSubEvent<object>
    {
    }
}
