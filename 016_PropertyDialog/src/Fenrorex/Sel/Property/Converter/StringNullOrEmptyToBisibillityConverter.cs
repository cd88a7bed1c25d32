using System;
using System.Windows;
using System.Windows.Data;

namespace Fenrorex.Sel.Property.Converter
{
    /// <summary>
    /// Stringの有無でVisibillity型に変換するConverter
    /// </summary>
    public class StringNullOrEmptyToBisibillityConverter : IValueConverter
    {
        /// <summary>
        /// 値がStringでない/Empty/Nullの場合にhiddenに変更する
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="targetType">へんかたい</param>
        /// <param name="parameter">引数</param>
        /// <param name="culture">文化</param>
        /// <returns>表示状態</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object convertValue = Visibility.Hidden;
            // The check uses the string form, so numbers and other values that are not strings
            // give Visible; only null and empty text stay Hidden.
            if (!string.IsNullOrEmpty(System.Convert.ToString(value)))
            {
                convertValue = Visibility.Visible;
            }
            return convertValue;
        }

        /// <summary>
        /// 使わない
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>string.Empty</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Always returns an empty string, whatever value arrives.
            return string.Empty;
        }
    }
}
