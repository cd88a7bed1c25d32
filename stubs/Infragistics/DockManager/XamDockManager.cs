// Stand-in for Infragistics WPF XamDockManager and its PaneToolWindow: root SplitPanes in Panes are docked around the
// content (DocumentContentHost) by XamDockManager.InitialLocation, or shown floating in a PaneToolWindow of
// FloatingSize; closing that window closes its panes. No dragging. Only the members the project calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Infragistics.Windows.DockManager.Events;

namespace Infragistics.Windows.DockManager
{
    /// <summary>Floating window holding a SplitPane.</summary>
    public class PaneToolWindow : Window
    {
        public static readonly DependencyProperty FloatingWindowCaptionSourceProperty = DependencyProperty.Register(
            "FloatingWindowCaptionSource", typeof(FloatingWindowCaptionSource), typeof(PaneToolWindow),
            new FrameworkPropertyMetadata(FloatingWindowCaptionSource.UseToolWindowTitle));

        public FloatingWindowCaptionSource FloatingWindowCaptionSource
        {
            get { return (FloatingWindowCaptionSource)GetValue(FloatingWindowCaptionSourceProperty); }
            set { SetValue(FloatingWindowCaptionSourceProperty, value); }
        }

        internal void Host(SplitPane pane)
        {
            Content = pane;
            var first = XamDockManager.Collect(pane).FirstOrDefault();
            if (first != null && FloatingWindowCaptionSource == FloatingWindowCaptionSource.UseContentPaneCaption)
            {
                SetBinding(TitleProperty, new Binding("Header") { Source = first });
            }
        }
    }

    /// <summary>Hosts docked and floating panes around its content.</summary>
    public class XamDockManager : ContentControl
    {
        public static readonly DependencyProperty InitialLocationProperty = DependencyProperty.RegisterAttached(
            "InitialLocation", typeof(InitialPaneLocation), typeof(XamDockManager), new FrameworkPropertyMetadata(InitialPaneLocation.DockedLeft));

        public static readonly DependencyProperty FloatingSizeProperty = DependencyProperty.RegisterAttached(
            "FloatingSize", typeof(Size), typeof(XamDockManager), new FrameworkPropertyMetadata(Size.Empty));

        public static InitialPaneLocation GetInitialLocation(DependencyObject d) => (InitialPaneLocation)d.GetValue(InitialLocationProperty);

        public static void SetInitialLocation(DependencyObject d, InitialPaneLocation value) => d.SetValue(InitialLocationProperty, value);

        public static Size GetFloatingSize(DependencyObject d) => (Size)d.GetValue(FloatingSizeProperty);

        public static void SetFloatingSize(DependencyObject d, Size value) => d.SetValue(FloatingSizeProperty, value);

        readonly Dictionary<SplitPane, PaneToolWindow> floating = new Dictionary<SplitPane, PaneToolWindow>();
        DockPanel host;

        static XamDockManager()
        {
            var root = new FrameworkElementFactory(typeof(DockPanel), "PART_Host");
            root.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            // own style key: no theme style replaces this default template
            DefaultStyleKeyProperty.OverrideMetadata(typeof(XamDockManager), new FrameworkPropertyMetadata(typeof(XamDockManager)));
            TemplateProperty.OverrideMetadata(typeof(XamDockManager),
                new FrameworkPropertyMetadata(new ControlTemplate(typeof(XamDockManager)) { VisualTree = root }));
        }

        public XamDockManager()
        {
            Panes.CollectionChanged += (s, e) => ArrangePanes();
        }

        /// <summary>Root split panes (docked or floating).</summary>
        public ObservableCollection<SplitPane> Panes { get; } = new ObservableCollection<SplitPane>();

        /// <summary>
        /// These drag events are declared but never raised in this stub, because it offers no pane
        /// dragging; the Infragistics control raises them while the user drags a pane.
        /// </summary>
        public event System.EventHandler<PaneDragStartingEventArgs> PaneDragStarting;
        public event System.EventHandler<PaneDragOverEventArgs> PaneDragOver;
        public event System.EventHandler<PaneDragEndedEventArgs> PaneDragEnded;

        /// <summary>The content panes of all split panes, docked, floating and in the document host.</summary>
        public IEnumerable<ContentPane> GetPanes(PaneNavigationOrder order)
        {
            var panes = Panes.SelectMany(Collect).Concat(Collect(Content)).ToList();
            return order == PaneNavigationOrder.ActivationOrder
                ? panes.OrderByDescending(p => p.ActivationStamp)
                : panes.Where(p => p.Visibility == Visibility.Visible);
        }

        protected virtual TabGroupPane CreateTabGroupPane()
        {
            return new TabGroupPane();
        }

        protected virtual PaneToolWindow CreatePaneToolWindow()
        {
            return new PaneToolWindow();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            host = GetTemplateChild("PART_Host") as DockPanel;
            ArrangePanes();
        }

        internal static IEnumerable<ContentPane> Collect(object element)
        {
            if (element is ContentPane pane)
            {
                return new[] { pane };
            }
            if (element is ItemsControl items)
            {
                return items.Items.Cast<object>().SelectMany(Collect).ToList();
            }
            return Enumerable.Empty<ContentPane>();
        }

        void ArrangePanes()
        {
            if (host == null)
            {
                return;
            }
            // docked panes go before the content presenter, which fills the rest
            foreach (var old in host.Children.OfType<SplitPane>().Where(p => !Panes.Contains(p)).ToList())
            {
                host.Children.Remove(old);
            }
            foreach (var old in floating.Keys.Where(p => !Panes.Contains(p)).ToList())
            {
                var window = floating[old];
                floating.Remove(old);
                window.Close();
            }
            foreach (var pane in Panes)
            {
                var location = GetInitialLocation(pane);
                if (location == InitialPaneLocation.DockableFloating || location == InitialPaneLocation.FloatingOnly)
                {
                    if (!floating.ContainsKey(pane))
                    {
                        ShowFloating(pane);
                    }
                }
                else if (!host.Children.Contains(pane))
                {
                    DockPanel.SetDock(pane, location == InitialPaneLocation.DockedTop ? Dock.Top
                        : location == InitialPaneLocation.DockedRight ? Dock.Right
                        : location == InitialPaneLocation.DockedBottom ? Dock.Bottom : Dock.Left);
                    host.Children.Insert(host.Children.Count - 1, pane);
                }
            }
        }

        void ShowFloating(SplitPane pane)
        {
            var window = CreatePaneToolWindow();
            floating[pane] = window;
            window.Host(pane);
            var size = GetFloatingSize(pane);
            if (!size.IsEmpty)
            {
                window.Width = size.Width;
                window.Height = size.Height;
            }
            window.Owner = Window.GetWindow(this);
            window.Closed += (s, e) =>
            {
                window.Content = null;
                foreach (var contentPane in Collect(pane))
                {
                    contentPane.Close();
                }
                if (floating.Remove(pane) && !pane.HasItems)
                {
                    Panes.Remove(pane);
                }
            };
            window.Show();
        }
    }
}
