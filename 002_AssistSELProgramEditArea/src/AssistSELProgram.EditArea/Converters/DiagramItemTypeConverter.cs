/*
 * Chooses the drawn shape for a diagram item from its type. The six plain action types become
 * rectangles, If becomes a diamond, Select becomes a hexagon, and any other type becomes Invalid.
 * A value that is not a DiagramItemType yields null.
 */
using SelCommon.Views;
using System;
using System.Globalization;
using System.Windows.Data;


namespace EditArea.Converters
{
    internal class DiagramItemTypeConverter:IValueConverter
    {
        // Diagram item type to diagram shape
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DiagramItemType))
            {
                return null;
            }

            // A DiagramItemType added later needs its own case here; otherwise it falls to
            // Invalid.
            switch ((DiagramItemType)value)
            {
                case DiagramItemType.Registration:
                case DiagramItemType.Change:
                case DiagramItemType.Compare:
                case DiagramItemType.Add:
                case DiagramItemType.Edit:
                case DiagramItemType.LocalRegistration:
                    return DiagramShapeType.Rectangle;
                case DiagramItemType.If:
                    return DiagramShapeType.Diamond;
                case DiagramItemType.Select:
                    return DiagramShapeType.Hexagon;
                default:
                    return DiagramShapeType.Invalid;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw (new NotSupportedException());
        }
    }
}
