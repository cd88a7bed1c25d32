/*
 * Prism pub/sub event whose published payload is a single string.
 */
using Prism.Events;

namespace EventAggregator
{
    public class ChangeOpenedProjectEvent : PubSubEvent<string> { }
}
