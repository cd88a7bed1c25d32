/*
 * Defines the Mode enum, where Edit/EDIT and Run/RUN alias EditMode and RunMode, plus a Prism
 * event carrying a bool.
 */
using Prism.Events;

namespace EventAggregator
{
    public enum Mode
    {
        Initialize,
        EditMode,
        RunMode,
        Edit = EditMode,
        Run = RunMode,
        EDIT = EditMode,
        RUN = RunMode,
    }
    public class ChangeIsModifiedEvent : PubSubEvent<bool> { }
}
