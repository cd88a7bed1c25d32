// Stand-in for the Infragistics WPF diagram control (InfragisticsWPF.Controls.Charts.XamDiagram: XamDiagram, DiagramNode,
// DiagramConnection, SelectedDiagramItemCollection, DiagramConnectionCapType, DiagramDragInteraction, Primitives.DrawingPanel)
// and the Infragistics.Windows Utilities.GetDescendantFromName helper. The diagram draws its items on a canvas named
// "DrawingPanel"; WindowRect is the part of the world shown (at ZoomLevel), WorldRect the bounds of all items; the
// background drag pans and the wheel zooms as DefaultDragInteraction allows; a small overview (navigation pane) of the
// whole drawing shows while NavigationPaneVisibility is Visible.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using Infragistics.Controls.Charts.Primitives;

[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Charts")]

namespace Infragistics.Controls.Charts
{
    /// <summary>What a drag on the empty diagram does.</summary>
    public enum DiagramDragInteraction { None, Pan, Select, Zoom, ZoomAndPan }

    /// <summary>Shape of a connection's end.</summary>
    public enum DiagramConnectionCapType { None, Arrow, Flat, Circle, Diamond }

    /// <summary>An item of the diagram (node or connection).</summary>
    public abstract class DiagramItem : ContentControl { }

    /// <summary>A node placed at Position on the diagram's drawing panel.</summary>
    public class DiagramNode : DiagramItem
    {
        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(
            "Position", typeof(Point), typeof(DiagramNode), new FrameworkPropertyMetadata(new Point(), (d, e) =>
            {
                Canvas.SetLeft((UIElement)d, ((Point)e.NewValue).X);
                Canvas.SetTop((UIElement)d, ((Point)e.NewValue).Y);
            }));

        public Point Position
        {
            get { return (Point)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }
    }

    /// <summary>A connection between two nodes.</summary>
    public class DiagramConnection : DiagramItem
    {
        /// <summary>
        /// This stub only stores StartNode, EndNode and EndCapType: it draws no line between the
        /// nodes and never uses the cap, unlike the Infragistics control, which renders each
        /// connection between its nodes.
        /// </summary>
        public DiagramNode StartNode { get; set; }
        public DiagramNode EndNode { get; set; }
        public DiagramConnectionCapType EndCapType { get; set; } = DiagramConnectionCapType.Arrow;
    }

    /// <summary>The selected items of a diagram.</summary>
    public class SelectedDiagramItemCollection : ObservableCollection<DiagramItem> { }

    /// <summary>Diagram surface: items on a drawing panel, a movable/zoomable window on it and a navigation pane.</summary>
    public class XamDiagram : Control
    {
        public static readonly DependencyProperty NavigationPaneVisibilityProperty = DependencyProperty.Register(
            "NavigationPaneVisibility", typeof(Visibility), typeof(XamDiagram), new FrameworkPropertyMetadata(Visibility.Visible,
                (d, e) => ((XamDiagram)d)._navigationPane.Visibility = (Visibility)e.NewValue));

        public static readonly DependencyProperty WindowRectProperty = DependencyProperty.Register(
            "WindowRect", typeof(Rect), typeof(XamDiagram), new FrameworkPropertyMetadata(Rect.Empty, (d, e) => ((XamDiagram)d).ApplyWindow()));

        public static readonly DependencyProperty ZoomLevelProperty = DependencyProperty.Register(
            "ZoomLevel", typeof(double), typeof(XamDiagram), new FrameworkPropertyMetadata(1.0, (d, e) => ((XamDiagram)d).ApplyWindow()));

        public static readonly DependencyProperty DefaultDragInteractionProperty = DependencyProperty.Register(
            "DefaultDragInteraction", typeof(DiagramDragInteraction), typeof(XamDiagram), new FrameworkPropertyMetadata(DiagramDragInteraction.ZoomAndPan));

        private readonly Grid _root = new Grid { ClipToBounds = true, Background = Brushes.White };
        private readonly DrawingPanel _drawingPanel = new DrawingPanel { Name = "DrawingPanel" };
        private readonly Border _navigationPane;
        private Point? _dragStart;

        public XamDiagram()
        {
            _root.Children.Add(_drawingPanel);
            // The pane here is only a scaled picture of the drawing panel, with no mark of
            // WindowRect and no way to click or drag it, unlike the Infragistics navigation pane,
            // which shows the visible window and lets the user move it.
            _navigationPane = new Border
            {
                Width = 160, Height = 120, Margin = new Thickness(8), BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1),
                HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Bottom, Background = Brushes.White,
                Child = new Rectangle { Fill = new VisualBrush(_drawingPanel) { Stretch = Stretch.Uniform } },
            };
            _root.Children.Add(_navigationPane);
            AddVisualChild(_root);
            Items.CollectionChanged += Items_CollectionChanged;
        }

        /// <summary>Nodes and connections of the diagram.</summary>
        public ObservableCollection<DiagramItem> Items { get; } = new ObservableCollection<DiagramItem>();

        /// <summary>
        /// Nothing in this stub adds to or removes from SelectedItems, so clicking items selects
        /// nothing, unlike the Infragistics control, where user clicks change the selection.
        /// </summary>
        public SelectedDiagramItemCollection SelectedItems { get; } = new SelectedDiagramItemCollection();

        public Visibility NavigationPaneVisibility
        {
            get { return (Visibility)GetValue(NavigationPaneVisibilityProperty); }
            set { SetValue(NavigationPaneVisibilityProperty, value); }
        }

        /// <summary>The part of the world shown, in world coordinates.</summary>
        public Rect WindowRect
        {
            get
            {
                var r = (Rect)GetValue(WindowRectProperty);
                return r.IsEmpty ? new Rect(0, 0, ActualWidth / ZoomLevel, ActualHeight / ZoomLevel) : r;
            }
            set { SetValue(WindowRectProperty, value); }
        }

        public double ZoomLevel
        {
            get { return (double)GetValue(ZoomLevelProperty); }
            set { SetValue(ZoomLevelProperty, value); }
        }

        public DiagramDragInteraction DefaultDragInteraction
        {
            get { return (DiagramDragInteraction)GetValue(DefaultDragInteractionProperty); }
            set { SetValue(DefaultDragInteractionProperty, value); }
        }

        /// <summary>Bounds of all items of the drawing panel, from the origin.</summary>
        public Rect WorldRect
        {
            get
            {
                var world = new Rect(0, 0, 0, 0);
                foreach (UIElement child in _drawingPanel.Children)
                {
                    var x = Canvas.GetLeft(child);
                    var y = Canvas.GetTop(child);
                    world.Union(new Rect(double.IsNaN(x) ? 0 : x, double.IsNaN(y) ? 0 : y, child.RenderSize.Width, child.RenderSize.Height));
                }
                return world;
            }
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => _root;

        protected override Size MeasureOverride(Size constraint)
        {
            _root.Measure(constraint);
            return _root.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            _root.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null) foreach (UIElement item in e.OldItems) _drawingPanel.Children.Remove(item);
            if (e.NewItems != null) foreach (UIElement item in e.NewItems) _drawingPanel.Children.Add(item);
            if (e.Action == NotifyCollectionChangedAction.Reset) _drawingPanel.Children.Clear();
        }

        // shows WindowRect: its top-left at the control's top-left, scaled by ZoomLevel
        private void ApplyWindow()
        {
            var window = (Rect)GetValue(WindowRectProperty);
            var transform = new TransformGroup();
            transform.Children.Add(new ScaleTransform(ZoomLevel, ZoomLevel));
            if (!window.IsEmpty) transform.Children.Add(new TranslateTransform(-window.X * ZoomLevel, -window.Y * ZoomLevel));
            _drawingPanel.RenderTransform = transform;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Only Pan and ZoomAndPan start a drag here, and only a pan. A Select or Zoom drag on
            // the background does nothing in this stub, unlike the Infragistics control, where
            // Select draws a selection rectangle.
            var pan = DefaultDragInteraction == DiagramDragInteraction.Pan || DefaultDragInteraction == DiagramDragInteraction.ZoomAndPan;
            if (pan && !e.Handled && e.OriginalSource == _root)
            {
                _dragStart = e.GetPosition(this);
                CaptureMouse();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragStart == null) return;
            var now = e.GetPosition(this);
            var window = WindowRect;
            window.Offset((_dragStart.Value.X - now.X) / ZoomLevel, (_dragStart.Value.Y - now.Y) / ZoomLevel);
            WindowRect = window;
            _dragStart = now;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            _dragStart = null;
            ReleaseMouseCapture();
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            if (DefaultDragInteraction != DiagramDragInteraction.Zoom && DefaultDragInteraction != DiagramDragInteraction.ZoomAndPan) return;
            ZoomLevel = Math.Max(0.1, Math.Min(4.0, ZoomLevel * (e.Delta > 0 ? 1.1 : 1 / 1.1)));
            e.Handled = true;
        }
    }
}

namespace Infragistics.Controls.Charts.Primitives
{
    /// <summary>The canvas on which a diagram draws its items.</summary>
    public class DrawingPanel : Canvas { }
}

namespace Infragistics.Windows.Utilities
{
    /// <summary>Visual tree helpers.</summary>
    public static class Utilities
    {
        /// <summary>The first descendant (depth first) whose Name is the given name, or null.</summary>
        public static DependencyObject GetDescendantFromName(DependencyObject parent, string name)
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if ((child as FrameworkElement)?.Name == name) return child;
                var found = GetDescendantFromName(child, name);
                if (found != null) return found;
            }
            return null;
        }
    }
}
