/*
 * Turns a bool into the brush of a breakpoint arrow. True gives opaque red. False gives fully
 * transparent white, so the arrow is drawn but not seen.
 */
using System;
using System.Windows.Media;
using System.Windows.Data;

namespace EditArea.Converters
{
    internal class BreakPointConverter:IValueConverter
    {
        // Convert from bool to arrow color
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is unboxed directly, so it must be a bool.
            if ((bool)value)
            {
                return new SolidColorBrush(Color.FromRgb(255, 0, 0));
            }
            else
            {
                return new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw (new NotSupportedException());
        }
    }
}
