/*
 * A dock manager whose factory overrides make the tab groups and floating windows it creates use
 * TabGroupPaneEx and PaneToolWindowEx.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.DockManager;

namespace SelCommon.Views
{
    public class XamDockManagerEx : XamDockManager
    {
        protected override TabGroupPane CreateTabGroupPane()
        {
            return new TabGroupPaneEx();
        }

        protected override PaneToolWindow CreatePaneToolWindow()
        {
            return new PaneToolWindowEx();
        }
    }
}
