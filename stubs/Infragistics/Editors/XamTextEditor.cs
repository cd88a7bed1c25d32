// Stand-in for Infragistics WPF XamTextEditor and the edit-mode members of ValueEditor (Infragistics.Windows.Editors):
// StartEditMode keeps the text, EndEditMode(accept, force) keeps or restores it (as the owner decides, keeping a binding
// of the text) and raises EditModeEnded.
using System;

namespace Infragistics.Windows.Editors
{
    public partial class XamTextEditor : ValueEditor
    {
    }

    public partial class ValueEditor
    {
        private string textBeforeEdit;

        public bool IsInEditMode { get; private set; }

        /// <summary>Asked before edit mode starts; returning false cancels it (the grid's EditModeStarting).</summary>
        internal Func<ValueEditor, bool> CanStartEditMode;

        /// <summary>Asked before edit mode ends, with whether the changes are accepted; answers whether they are kept
        /// (the grid's EditModeEnding).</summary>
        internal Func<bool, bool> EndingEditMode;

        public event EventHandler<Events.EditModeStartedEventArgs> EditModeStarted;

        public event EventHandler<Events.EditModeEndedEventArgs> EditModeEnded;

        public bool StartEditMode()
        {
            if (IsInEditMode) return true;
            if (CanStartEditMode != null && !CanStartEditMode(this)) return false;
            textBeforeEdit = Text;
            IsInEditMode = true;
            Focus();
            EditModeStarted?.Invoke(this, new Events.EditModeStartedEventArgs());
            return true;
        }

        public void EndEditMode(bool acceptChanges, bool force)
        {
            if (!IsInEditMode) return;
            IsInEditMode = false;
            if (EndingEditMode != null) acceptChanges = EndingEditMode(acceptChanges);
            if (!acceptChanges) SetCurrentValue(TextProperty, textBeforeEdit);
            EditModeEnded?.Invoke(this, new Events.EditModeEndedEventArgs(acceptChanges));
        }
    }
}

namespace Infragistics.Windows.Editors.Events
{
    public partial class EditModeStartedEventArgs : EventArgs { }

    public partial class EditModeEndedEventArgs : EventArgs
    {
        public EditModeEndedEventArgs(bool changesAccepted) { ChangesAccepted = changesAccepted; }

        public bool ChangesAccepted { get; }
    }
}
