/*
 * Maps a bool to the end cap of a diagram connection from Infragistics charts. True gives an arrow
 * head and false a flat end; only this one-way conversion is supported.
 */
using System;
using System.Windows.Data;
using Infragistics.Controls.Charts;

namespace EditArea.Converters
{
    public class ConnectorCapConverter : IValueConverter
    {
        // Convert from bool to arrow cap type
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a bool makes this cast throw.
            if ((bool)value)
            {
                return DiagramConnectionCapType.Arrow;
            }
            else
            {
                return DiagramConnectionCapType.Flat;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw (new NotSupportedException());
        }
    }
}
