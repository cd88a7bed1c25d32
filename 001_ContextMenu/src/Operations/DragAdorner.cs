/*
 * Draws translucent snapshots of one or more elements, painted with VisualBrush rectangles, as an
 * adorner that follows the pointer during a drag. The constructors derive XCenter and YCenter from
 * the drag position and the element size. Setting LeftOffset or TopOffset subtracts those centres,
 * stores the translation and asks the AdornerLayer to update, and GetDesiredTransform then appends
 * that translation. The rectangle or canvas held in child is the adorner's single visual child.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Common.Operations
{
    public class DragAdorner : Adorner
    {
        protected UIElement child;
        protected double XCenter;
        protected double YCenter;
        /// <summary>
        /// Per-element step, scaled by zoom, used to fan out stacked copies up and to the left.
        /// </summary>
        private static readonly int offsetTop = 30;
        private static readonly int offsetLeft = 15;
        public DragAdorner(UIElement owner) : base(owner)
        {
        }

        /// <summary>
        /// The size is padded before zooming. For example, 100x40 bounds at zoom 1.5 give a 162x84
        /// rectangle.
        /// </summary>
        public DragAdorner(UIElement owner, UIElement adornElement, double opacity, Point dragPos, double zoom) : base(owner)
        {
            var visualBrush = new VisualBrush(adornElement)
            {
                Opacity = opacity
            };
            var desBounds = VisualTreeHelper.GetDescendantBounds(adornElement);

            var adorner = new Rectangle()
            {
                Width = (desBounds.Width + 8) * zoom,
                Height = (desBounds.Height + 16) * zoom
            };


            double centreOffsetY = 22.5;
            var adornerWidthHalf = (desBounds.Width * zoom) / 2;
            var adornerHeightHalf = (desBounds.Height * zoom) / 2;
            // The centre uses the unpadded size plus a fixed 22.5 vertical shift. For example,
            // dragPos (10,5) with 100x40 bounds at zoom 1 gives XCenter 60 and YCenter 47.5.
            XCenter = dragPos.X + adornerWidthHalf;
            YCenter = dragPos.Y + adornerHeightHalf + centreOffsetY;

            adorner.Fill = visualBrush;
            child = adorner;
        }

        public DragAdorner(UIElement owner, Collection<UIElement> adornElements, double opacity, Point dragPos, double zoom) : base(owner)
        {
            // An empty canvas keeps child non-null, so the measure and arrange overrides still
            // work.
            if (adornElements == null || adornElements.Count == 0) { child = new System.Windows.Controls.Canvas(); return; }

            var canvas = new System.Windows.Controls.Canvas();
            for (var i = 0; i < adornElements.Count; i++)
            {
                // At most eight elements are drawn.
                if (i == 8) break;
                var visualBrush = new VisualBrush(adornElements[i])
                {
                    Opacity = opacity
                };
                var desBounds = VisualTreeHelper.GetDescendantBounds(adornElements[i]);
                // An element with no rendered descendants falls back to its DesiredSize.
                if (desBounds.IsEmpty)
                {
                    desBounds = new Rect(adornElements[i].DesiredSize);
                }

                var adorner = new Rectangle()
                {
                    Width = (desBounds.Width + 8) * zoom,
                    Height = (desBounds.Height + 16) * zoom
                };


                double centreOffsetY = 22.5;
                var adornerWidthHalf = (desBounds.Width * zoom) / 2;
                var adornerHeightHalf = (desBounds.Height * zoom) / 2;
                // These are overwritten on each pass, so the last drawn element sets the centre.
                XCenter = dragPos.X + adornerWidthHalf;
                YCenter = dragPos.Y + adornerHeightHalf + centreOffsetY;

                adorner.Fill = visualBrush;

                canvas.Children.Add(adorner);
                // For example, with 3 elements at zoom 1, tops are -60, -30 and 0 and lefts are
                // -30, -15 and 0: the last element sits at the origin and earlier ones step up and
                // left.
                System.Windows.Controls.Canvas.SetTop(adorner, i * offsetTop * zoom - offsetTop * zoom * (adornElements.Count - 1));
                System.Windows.Controls.Canvas.SetLeft(adorner, i * offsetLeft * zoom - offsetLeft * zoom * (adornElements.Count - 1));
            }

            child = canvas;
        }

        private double _leftOffset;
        public double LeftOffset
        {
            get { return _leftOffset; }
            set
            {
                // Stores the value minus XCenter, so the getter returns the shifted value. For
                // example, setting 200 with XCenter 60 reads back 140.
                _leftOffset = value - XCenter;
                UpdatePosition();
            }
        }

        private double _topOffset;

        public double TopOffset
        {
            get { return _topOffset; }
            set
            {
                _topOffset = value - YCenter;
                UpdatePosition();
            }
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            var result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            // The translation is applied after the transform the layer supplies.
            result.Children.Add(new TranslateTransform(_leftOffset, _topOffset));
            return result;
        }

        protected override Visual GetVisualChild(int index)
        {
            return child;
        }

        /// <summary>
        /// Exactly one child exists, so the index is never checked.
        /// </summary>
        protected override int VisualChildrenCount => 1;

        protected override Size MeasureOverride(Size finalSize)
        {
            child.Measure(finalSize);
            return child.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The child is arranged at its own desired size at the origin, whatever size is
            // offered.
            child.Arrange(new Rect(child.DesiredSize));
            return finalSize;
        }

        private void UpdatePosition()
        {
            // Nothing is refreshed until the adorner has been added to an AdornerLayer.
            if (Parent is AdornerLayer adorner)
            {
                adorner.Update(AdornedElement);
            }
        }
    }
}
