// Stand-in for Infragistics.Windows.DockManager.PaneLocation (where a ContentPane currently is), used by part 008's
// TabMoveBehavior through ContentPane.PaneLocation.
namespace Infragistics.Windows.DockManager
{
    public enum PaneLocation { Unknown, DockedLeft, DockedTop, DockedRight, DockedBottom, Floating, Document }
}
