/*
 * Converts between an enum-valued binding source and a bool, so that each bound control can stand
 * for the one enum member named in the converter parameter. Convert returns true when the source
 * equals that member, and ConvertBack returns that member only when the target becomes true.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ProgramArea
{
    /// <summary>
    /// 列挙型-bool値コンバータ
    /// </summary>
    class EnumBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
                              object parameter, CultureInfo culture)
        {
            string targetEnum = parameter as string;
            if (targetEnum == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // A numeric value with no matching member, such as an integer cast to the enum, gives
            // UnsetValue rather than false.
            if (!Enum.IsDefined(value.GetType(), value))
            {
                return DependencyProperty.UnsetValue;
            }

            return Enum.Parse(value.GetType(), targetEnum).Equals(value);
        }

        public object ConvertBack(object value, Type targetType,
                                  object parameter, CultureInfo culture)
        {
            string targetEnum = parameter as string;

            if (targetEnum == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // A false value returns UnsetValue, so unchecking one control leaves the source
            // unchanged and only the newly checked control writes its member.
            if (true.Equals(value))
            {
                return Enum.Parse(targetType, targetEnum);
            }

            return DependencyProperty.UnsetValue;
        }
    }
}     // end of namespace
