// Stands in for the Infragistics.Undo UndoManager.AddChange overload taking Action delegates (part 010's property
// dialog records its re-selection steps with it): the same unit as the Func<bool> form, each action counting as done.
using System;

namespace Infragistics.Undo
{
    public static class UndoManagerActionChanges
    {
        public static UndoUnit AddChange(this UndoManager manager, string description, string detailedDescription, Action undoMethod, Action redoMethod, object target = null)
        {
            return manager.AddChange(description, detailedDescription,
                () => { undoMethod?.Invoke(); return true; }, () => { redoMethod?.Invoke(); return true; }, target);
        }
    }
}
