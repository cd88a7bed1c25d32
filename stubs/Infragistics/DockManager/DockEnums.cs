// Stand-in for Infragistics WPF XamDockManager (Infragistics.Windows.DockManager): the enums the project names.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://infragistics.com/DockManager", "Infragistics.Windows.DockManager")]

namespace Infragistics.Windows.DockManager
{
    /// <summary>Order of XamDockManager.GetPanes.</summary>
    public enum PaneNavigationOrder { ActivationOrder, VisibleOrder }

    /// <summary>Where a root SplitPane is shown first.</summary>
    public enum InitialPaneLocation { DockedLeft, DockedTop, DockedRight, DockedBottom, DockableFloating, FloatingOnly }

    /// <summary>What closing a ContentPane does.</summary>
    public enum PaneCloseAction { HidePane, RemovePane }

    /// <summary>Where a floating window takes its caption from.</summary>
    public enum FloatingWindowCaptionSource { UseToolWindowTitle, UseContentPaneCaption }
}
