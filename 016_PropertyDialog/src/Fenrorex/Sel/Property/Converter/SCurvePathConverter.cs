/*
 * Builds an S-shaped path from (0,180) to (200,20). It has a flat lead-in, two quadratic Bezier
 * halves meeting at (100,100), and a flat lead-out. The bound percentage moves the two Bezier
 * control points in opposite directions to change how strongly the curve bends. ConvertBack
 * throws.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Fenrorex.Sel.Property.Converter
{
    /// <summary>
    /// xaml上でs字特性のパスを変更するコンバーター
    /// </summary>
    public class SCurvePathConverter : IValueConverter
    {
        /// <summary>
        /// 値を変換
        /// </summary>
        /// <param name="value">曲率</param>
        /// <param name="targetType">対象型</param>
        /// <param name="parameter">引数</param>
        /// <param name="culture">文化</param>
        /// <returns>ジオメトリー</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double inX;
            // A non-double value, including null or a boxed int, is treated as 0 curvature.
            if (!(value is double))
            {
                inX = 0;
            }
            else
            {
                // Value 100 gives inX = 40 × 1 × 1.25 = 50. Value 0 puts the control points at
                // (60,140) and (140,60), which lie on the diagonal, so the middle part is a
                // straight line.
                inX = 40.0f * ((double)value / 100.0f) * 1.25;
            }

            PathGeometry pg = new PathGeometry();
            PathFigure pf = new PathFigure();
            pf.StartPoint = new Point(0, 180);
            pf.Segments.Add(new LineSegment(new Point(20, 180), true));
            // With inX = 50 the control points become (85,190) and (115,10), pulling the first
            // half below the diagonal and the second half above it, mirrored about (100,100).
            pf.Segments.Add(new QuadraticBezierSegment(new Point(60 + (inX / 2), 140 + inX), new Point(100, 100), true));
            pf.Segments.Add(new QuadraticBezierSegment(new Point(140 - (inX / 2), 60 - inX), new Point(180, 20), true));
            pf.Segments.Add(new LineSegment(new Point(200, 20), true));
            pg.Figures.Add(pf);
            return pg;
        }

        /// <summary>
        /// 使わない
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>NotImplementedException</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
