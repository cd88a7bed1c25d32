/*
 * Swaps Visible and Hidden in both binding directions, so one element can be shown exactly when
 * another bound value says hidden. The two methods differ only in their fallback for other input.
 * Convert returns Collapsed for anything that is not Visible or Hidden. ConvertBack passes such a
 * value through unchanged.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Fenrorex.Sel.Property.Converter
{
    /// <summary>
    /// Visibility型を反転する
    /// </summary>
    public class BuutonVisibleToggleConverter : IValueConverter
    {
        /// <summary>
        /// Visibility型を反転
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Visibilityのカウンター</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Collapsed is the fallback, so a Collapsed input or a non-Visibility value gives
            // Collapsed rather than Visible.
            object convertValue = Visibility.Collapsed;
            if (value is Visibility)
            {
                if ((Visibility)value == Visibility.Visible)
                {
                    convertValue = Visibility.Hidden;
                }
                else if ((Visibility)value == Visibility.Hidden)
                {
                    convertValue = Visibility.Visible;
                }
            }
            return convertValue;
        }

        /// <summary>
        /// Visibility型を反転
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Visibilityのカウンター</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The fallback is the input itself, so Collapsed, null or a non-Visibility value is
            // returned as it came in.
            object convertValue = value;
            if (value is Visibility)
            {
                if ((Visibility)value == Visibility.Visible)
                {
                    convertValue = Visibility.Hidden;
                }
                else if ((Visibility)value == Visibility.Hidden)
                {
                    convertValue = Visibility.Visible;
                }
            }
            return convertValue;
        }
    }
}
