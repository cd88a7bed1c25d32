/*
 * Builds the polyline for the proportional characteristic from a bound percentage. The path has
 * three segments: from (70,180) up to a plateau, across it, and back down to (470,180). The value
 * sets how far the two corners move inward and how high the plateau rises. ConvertBack throws.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Fenrorex.Sel.Property.Converter
{
    /// <summary>
    /// xaml上で比例特性-VLMXのパスを変更するコンバーター
    /// </summary>
    internal class ProportionVlmxConverter : IValueConverter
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
            double inX, inY;
            // A non-double value, including a boxed int or null, gives inX = inY = 0, so the path
            // is a flat line along y = 180.
            if (!(value is double))
            {
                inX = inY = 0;
            }
            else
            {
                // The value is read as a percent: 100 gives corners at (120,45) and (420,45), and
                // 50 gives inX 25 and inY 67.5, i.e. corners at (95,112.5) and (445,112.5).
                inX = 50.0f * ((double)value / 100.0f);
                inY = 135.0f * ((double)value / 100.0f);
            }
            PathGeometry pg = new PathGeometry();
            PathFigure pf = new PathFigure();
            // WPF y grows downward, so subtracting inY from 180 raises the plateau on screen.
            pf.StartPoint = new Point(70, 180);
            pf.Segments.Add(new LineSegment(new Point(70 + inX, 180 - inY), true));
            pf.Segments.Add(new LineSegment(new Point(470 - inX, 180 - inY), true));
            pf.Segments.Add(new LineSegment(new Point(470, 180), true));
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
