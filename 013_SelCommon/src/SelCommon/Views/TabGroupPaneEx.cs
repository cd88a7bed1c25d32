/*
 * Defines a tab group that refreshes the title-bar visibility of its content panes whenever its
 * items change. It collects current and removed items, unwraps placeholders to their ContentPaneEx
 * and drops other types and duplicates. It then calls UpdateHeaderVisibility once per pane.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Infragistics.Windows.DockManager;

namespace SelCommon.Views
{
    public class TabGroupPaneEx : TabGroupPane
    {
        #region EventHandler
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            List<object> items = new List<object>();
            items.AddRange(this.Items.Cast<object>());
            // Removed panes are included so they re-evaluate their header against their new parent
            // after leaving this group.
            if (e.OldItems != null)
            {
                items.AddRange(e.OldItems.Cast<object>());
            }
            items.Select(item =>
                {
                    if (item is ContentPaneEx)
                    {
                        return (ContentPaneEx)item;
                    }
                    else if (item is ContentPanePlaceholder && ((ContentPanePlaceholder)item).Pane is ContentPaneEx)
                    {
                        return (ContentPaneEx)((ContentPanePlaceholder)item).Pane;
                    }
                    return null;
                })
            .Where(pane => (pane != null))
            .Distinct().ToList()
            .ForEach(pane => { pane.UpdateHeaderVisibility(); });
        }
        #endregion
    }
}
