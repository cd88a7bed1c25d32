/*
 * Turns a DirectionEnums value into the arrow text shown for a merge row. ProjectToController
 * gives ">>", ControllerToProject gives "<<", and None or any other value gives "-". The
 * conversion runs one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ProgramArea.Models;

namespace ProgramArea.Converters
{
    internal class SymbolDirectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-DirectionEnums value yields null rather than "-", so the bound target
            // gets no text.
            if (value == null || !(value is DirectionEnums))
            {
                return null;
            }

            switch ((DirectionEnums)value)
            {
                case DirectionEnums.None:
                    return "-";
                case DirectionEnums.ProjectToController:
                    return ">>";
                case DirectionEnums.ControllerToProject:
                    return "<<";
                default:
                    return "-";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
