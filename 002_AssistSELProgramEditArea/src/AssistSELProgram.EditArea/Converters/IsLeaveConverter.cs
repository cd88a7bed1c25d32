/*
 * Tells whether a connector is a LeavJump; AnnotationWidthConverter also gives this type its
 * narrow annotation box. Any other connector type, or a value that is not that enum, gives false.
 */
using System;
using System.Windows.Data;

namespace EditArea.Converters
{
    public class IsLeaveConverter : IValueConverter
    {
        // Convert from connector type to bool
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is Models.ConnectorModel.ConnectorTypes))
            {
                return false;
            }

            // ConvertBack throws, so a binding that uses this converter must be one-way.
            var connectorType = (Models.ConnectorModel.ConnectorTypes)value;
            return connectorType == Models.ConnectorModel.ConnectorTypes.LeavJump;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw (new NotSupportedException());
        }
    }
}
