// Stand-in for Infragistics WPF XamDockManager: ContentPane, TabGroupPane, SplitPane, DocumentContentHost and
// ContentPanePlaceholder as plain WPF controls (a pane shows its header on top and its content filling the rest; split
// panes stack their panes; a tab group shows one tab per pane). Only the members the project calls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Infragistics.Windows.DockManager.Events;

namespace Infragistics.Windows.DockManager
{
    /// <summary>A dockable pane with a header.</summary>
    public class ContentPane : HeaderedContentControl
    {
        static long activationCounter;

        static ContentPane()
        {
            // header (contentControl, which ContentPaneEx shows or hides) on top, the content filling the rest
            var root = new FrameworkElementFactory(typeof(DockPanel));
            var header = new FrameworkElementFactory(typeof(ContentControl), "contentControl");
            header.SetValue(DockPanel.DockProperty, Dock.Top);
            header.SetBinding(ContentProperty, new Binding("Header") { RelativeSource = RelativeSource.TemplatedParent });
            root.AppendChild(header);
            root.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            // own style key: no theme style replaces this default template
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ContentPane), new FrameworkPropertyMetadata(typeof(ContentPane)));
            TemplateProperty.OverrideMetadata(typeof(ContentPane),
                new FrameworkPropertyMetadata(new ControlTemplate(typeof(ContentPane)) { VisualTree = root }));
        }

        internal long ActivationStamp { get; private set; }

        public bool SaveInLayout { get; set; } = true;

        public bool AllowInDocumentHost { get; set; } = true;

        public PaneCloseAction CloseAction { get; set; } = PaneCloseAction.HidePane;

        public event EventHandler<PaneClosedEventArgs> Closed;

        /// <summary>Where the pane is: the InitialLocation of the split pane holding it, Document inside the document host.</summary>
        public PaneLocation PaneLocation
        {
            get
            {
                for (var d = Parent; d != null; d = LogicalTreeHelper.GetParent(d))
                {
                    if (d is DocumentContentHost) return PaneLocation.Document;
                    if (d is SplitPane && d.ReadLocalValue(XamDockManager.InitialLocationProperty) != DependencyProperty.UnsetValue)
                    {
                        var location = XamDockManager.GetInitialLocation(d);
                        return location == InitialPaneLocation.DockedLeft ? PaneLocation.DockedLeft
                            : location == InitialPaneLocation.DockedTop ? PaneLocation.DockedTop
                            : location == InitialPaneLocation.DockedRight ? PaneLocation.DockedRight
                            : location == InitialPaneLocation.DockedBottom ? PaneLocation.DockedBottom : PaneLocation.Floating;
                    }
                }
                return PaneLocation.Unknown;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // a factory-built part has no Name of its own; ContentPaneEx looks the header up by Name
            if (GetTemplateChild("contentControl") is FrameworkElement header)
            {
                header.Name = "contentControl";
            }
        }

        /// <summary>Shows the pane, selects its tab and gives it the focus.</summary>
        public bool Activate()
        {
            Visibility = Visibility.Visible;
            if (Parent is TabGroupPane tabGroup)
            {
                tabGroup.SelectedItem = this;
            }
            ActivationStamp = ++activationCounter;
            return Focus();
        }

        /// <summary>Closes the pane as CloseAction says and raises Closed.</summary>
        internal void Close()
        {
            if (CloseAction == PaneCloseAction.RemovePane && Parent is ItemsControl owner)
            {
                owner.Items.Remove(this);
            }
            else
            {
                Visibility = Visibility.Collapsed;
            }
            Closed?.Invoke(this, new PaneClosedEventArgs());
        }
    }

    /// <summary>Panes laid out one below the other.</summary>
    public class SplitPane : ItemsControl
    {
        static SplitPane()
        {
            var panel = new FrameworkElementFactory(typeof(UniformGrid));
            panel.SetValue(UniformGrid.ColumnsProperty, 1);
            ItemsPanelProperty.OverrideMetadata(typeof(SplitPane), new FrameworkPropertyMetadata(new ItemsPanelTemplate(panel)));
        }

        public ItemCollection Panes => Items;
    }

    /// <summary>The document area in the middle of a XamDockManager.</summary>
    public class DocumentContentHost : SplitPane
    {
    }

    /// <summary>Panes shown as tabs.</summary>
    public class TabGroupPane : TabControl
    {
        public TabGroupPane()
        {
            ContextMenu = new ContextMenu();
        }

        /// <summary>Whether the tab strip shows the panes.</summary>
        public bool IsTabItemAreaVisible => HasItems;

        /// <summary>Raised when the files menu (the tab group's context menu) opens; the handlers' items are shown.</summary>
        public event EventHandler<FilesMenuOpeningEventArgs> FilesMenuOpening;

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            var args = new FilesMenuOpeningEventArgs();
            FilesMenuOpening?.Invoke(this, args);
            ContextMenu.Items.Clear();
            foreach (var item in args.Items)
            {
                ContextMenu.Items.Add(item);
            }
            e.Handled = ContextMenu.Items.Count == 0;
            base.OnContextMenuOpening(e);
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (item is ContentPane pane && element is TabItem tab)
            {
                tab.SetBinding(HeaderedContentControl.HeaderProperty, new Binding("Header") { Source = pane });
            }
        }
    }

    /// <summary>Marks the place a pane had before it moved elsewhere.</summary>
    public class ContentPanePlaceholder : FrameworkElement
    {
        public ContentPane Pane { get; internal set; }
    }
}
