/*
 * Prism pub/sub event carrying a ProgramAreaWindowValue payload to its subscribers.
 */
using Prism.Events;

namespace EventAggregator
{
    public class CloseProgramAreaWindowEvent : PubSubEvent<ProgramAreaWindowValue> { }
}
