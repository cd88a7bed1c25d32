// Stand-in for Infragistics WPF XamDockManager: the event argument types (Infragistics.Windows.DockManager.Events)
// and drag actions (Infragistics.Windows.DockManager.Dragging) the project's handlers take.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Infragistics.Windows.DockManager.Dragging;

namespace Infragistics.Windows.DockManager.Events
{
    /// <summary>A ContentPane was closed.</summary>
    public class PaneClosedEventArgs : EventArgs { }

    /// <summary>The files menu of a TabGroupPane opens; handlers fill Items.</summary>
    public class FilesMenuOpeningEventArgs : EventArgs
    {
        public ObservableCollection<object> Items { get; } = new ObservableCollection<object>();
    }

    /// <summary>Panes start being dragged.</summary>
    public class PaneDragStartingEventArgs : EventArgs
    {
        public PaneDragStartingEventArgs(IList<ContentPane> panes) { Panes = new ReadOnlyCollection<ContentPane>(panes); }
        public ReadOnlyCollection<ContentPane> Panes { get; }
        public bool Cancel { get; set; }
    }

    /// <summary>Panes are dragged over a drop target.</summary>
    public class PaneDragOverEventArgs : EventArgs
    {
        public PaneDragOverEventArgs(IList<ContentPane> panes, PaneDragAction dragAction)
        {
            Panes = new ReadOnlyCollection<ContentPane>(panes);
            DragAction = dragAction;
        }
        public ReadOnlyCollection<ContentPane> Panes { get; }
        public PaneDragAction DragAction { get; }
        public bool IsValidDragAction { get; set; } = true;
        public Cursor Cursor { get; set; }
    }

    /// <summary>A pane drag ended.</summary>
    public class PaneDragEndedEventArgs : EventArgs
    {
        public PaneDragEndedEventArgs(IList<ContentPane> panes) { Panes = new ReadOnlyCollection<ContentPane>(panes); }
        public ReadOnlyCollection<ContentPane> Panes { get; }
    }
}

namespace Infragistics.Windows.DockManager.Dragging
{
    /// <summary>What a drop of dragged panes would do.</summary>
    public abstract class PaneDragAction { }

    /// <summary>Drop adds the panes to a tab group.</summary>
    public class AddToGroupAction : PaneDragAction { }

    /// <summary>Drop creates a new split pane.</summary>
    public class NewSplitPaneAction : PaneDragAction { }
}
