/*
 * Maps a bound bool to a Visibility for WPF bindings, and maps a Visibility back to a bool in the
 * reverse direction. true becomes Visible and false becomes Hidden, so a hidden element keeps its
 * layout space. In the reverse direction only Visible counts as true.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Fenrorex.Sel.Property.Converter
{
    /// <summary>
    /// BooleanからVisibillityへ変換します
    /// 保存する場合もVisibillity→Booleanへ手動で変更します
    /// </summary>
    public class BooleanToVisibillyConverter : IValueConverter
    {
        /// <summary>
        /// XAML上でBoolean→Visibillityの変換時
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Visibillity</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Hidden is the starting value, so null or any non-bool value hides the element
            // instead of throwing.
            object convertValue = Visibility.Hidden;
            if (value is bool)
            {
                if ((bool)value == true)
                {
                    convertValue = Visibility.Visible;
                }
                else
                {
                    convertValue = Visibility.Hidden;
                }
            }
            return convertValue;
        }

        /// <summary>
        /// XAML上でVisibillity→Booleanの変換時
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>boolean</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Starts as false, so Collapsed and any non-Visibility value both come back as false;
            // only Visible yields true.
            object convertValue = false;
            if (value is Visibility)
            {
                if ((Visibility)value == Visibility.Visible)
                {
                    convertValue = true;
                }
                else if ((Visibility)value == Visibility.Hidden)
                {
                    convertValue = false;
                }
            }
            return convertValue;
        }
    }
}
