/*
 * Prism pub/sub event whose published payload is a single bool flag.
 */
using Prism.Events;

namespace EventAggregator
{
    public class ProgramListSymbolEditEvent : PubSubEvent<bool> { }
}
