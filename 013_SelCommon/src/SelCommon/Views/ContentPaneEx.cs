/*
 * Extends a docking content pane so that its title bar, the template part named "contentControl",
 * is hidden when the pane sits in a tab group that shows tabs, and shown otherwise. The check runs
 * on each visibility change and when a TabGroupPaneEx's items change. If the template part is not
 * yet in the visual tree, the pane subscribes to LayoutUpdated and retries after each layout pass
 * until the part appears.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Windows.DockManager;

namespace SelCommon.Views
{
    public class ContentPaneEx : ContentPane
    {
        public ContentPaneEx()
            : base()
        {
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(OnIsVisibleChanged);
        }

        public void UpdateHeaderVisibility()
        {
            //Remove layout event; it is registered again if the header is not found yet
            LayoutUpdated -= new System.EventHandler(OnLayoutUpdated);
            // Removing the handler first keeps at most one LayoutUpdated subscription, since each
            // pass that still misses the part subscribes again. A hidden pane stops here
            // unsubscribed, and becoming visible triggers the check again.
            if (!IsVisible)
            {
                return;
            }

            ContentControl control = FindChildByName(this, "contentControl") as ContentControl;
            if (control != null)
            {
                //Check if docked in a tab group
                if (Parent is TabGroupPane)
                {
                    //If the tab items are shown
                    if (((TabGroupPane)Parent).IsTabItemAreaVisible)
                    {
                        //Hide title bar
                        control.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        //Show title bar
                        control.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    //If has only one window, always show title bar
                    control.Visibility = Visibility.Visible;
                }
            }
            else
            {
                //regist events to detect init completed
                LayoutUpdated += new System.EventHandler(OnLayoutUpdated);
            }
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateHeaderVisibility();
        }

        private void OnLayoutUpdated(object sender, System.EventArgs e)
        {
            UpdateHeaderVisibility();
        }

        private DependencyObject FindChildByName(DependencyObject reference, string name)
        {
            // Searches depth-first: each child is tested by Name before its own children are
            // searched, so the first match in visual order wins. A child that is not a
            // FrameworkElement becomes null, so its subtree is not searched, because the recursive
            // call stops at once on a null reference.
            for (int int_CurrentChild = 0; reference != null && int_CurrentChild < VisualTreeHelper.GetChildrenCount(reference); int_CurrentChild++)
            {
                FrameworkElement child = VisualTreeHelper.GetChild(reference, int_CurrentChild) as FrameworkElement;
                if (child != null && child.Name == name)
                {
                    return child;
                }
                else
                {
                    DependencyObject foundChild = FindChildByName(child, name);
                    if (foundChild != null)
                    {
                        return foundChild;
                    }
                }
            }

            return null;
        }
    }
}
