/*
 * Multi-binding converter that sizes a connector's annotation box from the connector's type and
 * subtype. It returns 100 for IterJump, LeavJump and horizontal-outward connectors, 190 for all
 * others, and 0.0 when either input is not the expected enum.
 */
using EditArea.Models;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;


namespace EditArea.Converters
{
    internal class AnnotationWidthConverter:IMultiValueConverter
    {
        // Adapts the width of the connector annotation box associated with Iter and Leav connectors
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both values are type-checked before the casts below, so an unset binding gives a
            // zero width instead of a cast error. The values array must not be null and must hold
            // at least two entries.
            if (!(values[0] is ConnectorModel.ConnectorTypes) || !(values[1] is ConnectorModel.ConnectorSubTypes))
            {
                return 0.0;
            }

            ConnectorModel.ConnectorTypes type = (ConnectorModel.ConnectorTypes)values[0];
            ConnectorModel.ConnectorSubTypes subtype = (ConnectorModel.ConnectorSubTypes)values[1];

            if (type == ConnectorModel.ConnectorTypes.IterJump || 
                type == ConnectorModel.ConnectorTypes.LeavJump ||
                subtype == ConnectorModel.ConnectorSubTypes.IfHorizontalOutward ||
                subtype == ConnectorModel.ConnectorSubTypes.SelectHorizontalOutward)
            {
                return 100.0;
            }

            return 190.0;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw (new NotSupportedException());
        }
    }
}
