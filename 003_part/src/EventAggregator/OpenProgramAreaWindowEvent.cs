/*
 * Uses the same ProgramAreaWindowValue payload type as CloseProgramAreaWindowEvent, its
 * counterpart.
 */
using Prism.Events;

namespace EventAggregator
{
    public class OpenProgramAreaWindowEvent : PubSubEvent<ProgramAreaWindowValue> { }
}
