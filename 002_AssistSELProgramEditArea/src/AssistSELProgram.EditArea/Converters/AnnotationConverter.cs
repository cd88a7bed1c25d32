using EditArea.Models;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;


namespace EditArea.Converters
{
    /// <summary>
    /// Multi-value converter that returns the connector annotation's margin. It expects exactly
    /// three values, in order: the connector type, its subtype, and the ConnectorModel itself.
    /// </summary>
    internal class AnnotationConverter:IMultiValueConverter
    {
        // Convert the connector annotation coordinates
        // Annotation position has been set to not depend on the x axis, but
        // putting some negative adjustment is required if the connector starts/ends on an item or
        // block edge item, otherwise the connector positioning does not work well
        // Connectors for iteration and leave structures need to be handled in a special manner to make
        // a "upside-down C" structure
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A missing or wrong-length array yields null. The type checks below yield a zero
            // Thickness instead.
            if (values == null || values.Count() != 3)
            {
                return null;
            }

            // A wrong-typed value, such as an unset value while the binding is being set up, gives
            // a zero margin instead of an invalid cast.
            if (!(values[0] is ConnectorModel.ConnectorTypes))
            {
                return new Thickness();
            }

            if (!(values[1] is ConnectorModel.ConnectorSubTypes))
            {
                return new Thickness();
            }

            if (!(values[2] is ConnectorModel))
            {
                return new Thickness();
            }

            ConnectorModel.ConnectorTypes type = (ConnectorModel.ConnectorTypes)values[0];
            ConnectorModel.ConnectorSubTypes subtype = (ConnectorModel.ConnectorSubTypes)values[1];
            // The downward-subtype test runs before the jump test. So a jump connector whose
            // subtype is IfDownward or SelectDownward gets the downward offsets, not the raised
            // one.
            ConnectorModel c = (ConnectorModel)values[2];

            // Connectors pointing down must be handled in a special manner
            if (subtype == ConnectorModel.ConnectorSubTypes.IfDownward || subtype == ConnectorModel.ConnectorSubTypes.SelectDownward)
            {
                // Since the x-axis is being ignored, we just put the text in the middle of the picture vertically
                // If the connector is divided, any edge item in the temp parts should not be adjusted.
                if (!(c is DividedConnectorModel) &&
                    (type == ConnectorModel.ConnectorTypes.IfStart ||
                     type == ConnectorModel.ConnectorTypes.IfCrank ||
                     type == ConnectorModel.ConnectorTypes.SelectCrank ||
                     type == ConnectorModel.ConnectorTypes.SelectStart))
                {
                    // A start or crank of a non-divided connector keeps the 5 top offset. A
                    // divided connector is excluded, so its temporary segments fall to the 28
                    // offset below.
                    return new Thickness(7, (5.0), 0, 0);
                }
                else
                {
                    // Every other downward connector, including all divided ones, gets a top
                    // offset of 28.
                    return new Thickness(7, (28.0), 0, 0);
                }
            }

            // Iter and Leav jumps ("upside-down C" shaped connectors) must be handled in a special manner
            if (type == ConnectorModel.ConnectorTypes.IterJump || 
                type == ConnectorModel.ConnectorTypes.LeavJump || 
                subtype == ConnectorModel.ConnectorSubTypes.IfHorizontalOutward ||
                subtype == ConnectorModel.ConnectorSubTypes.SelectHorizontalOutward)
            {
                // A top offset of -20 lifts the text above the line, with a left offset of 6
                // instead of 7. AnnotationWidthConverter narrows the box for this same set of
                // types and subtypes, so keep both conditions in step.
                return new Thickness(6, (-20.0), 0, 0);
            }

            // The annotation is positioned vertically in the middle
            return new Thickness(7, (5.0), 0, 0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw (new NotSupportedException());
        }
    }
}
