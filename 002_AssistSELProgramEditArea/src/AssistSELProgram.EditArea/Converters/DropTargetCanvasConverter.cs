/*
 * Passes a positive double through as a border width. Null stays null, and a value that is not a
 * double or is at or below zero becomes 0.0, so a negative or missing size never becomes a width.
 */
using System;
using System.Windows.Data;

namespace EditArea.Converters
{
    internal class DropTargetCanvasConverter : IValueConverter
    {
        // Adapt border width when the scroll bar appears/disappears
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            var val = value;
            if (!(val is double) || (double)val <= 0)
	        {
                return 0.0;
	        }

            return (double)val;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw (new NotSupportedException());
        }
    }
}
