using Prism.Events;

namespace EditArea.Events
{
    /// <summary>
    /// User defined item Paste Event
    /// </summary>
    public class PasteNodeEvent : PubSubEvent<object>
    {
    }
}
