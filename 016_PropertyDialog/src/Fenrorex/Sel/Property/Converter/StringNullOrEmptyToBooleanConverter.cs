/*
 * Returns true when a bound value has a non-empty string form, and false for null or an empty
 * string.
 */
using System;
using System.Windows.Data;

namespace Fenrorex.Sel.Property.Converter
{
    /// <summary>
    /// xaml上で文字列かどうか判定する。
    /// </summary>
    public class StringNullOrEmptyToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// XAML上で何も文字列持ってないときfalseを返す。それ以外はtrue
        /// </summary>
        /// <param name="value">ナニモノかの奴</param>
        /// <returns>true OR false</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object convertValue = false;
            // Any non-null object counts unless its string form is empty, e.g. the int 0 becomes
            // "0" and gives true.
            if (!string.IsNullOrEmpty(System.Convert.ToString(value)))
            {
                convertValue = true;
            }
            return convertValue;
        }

        /// <summary>
        /// 逆変換は使わない
        /// </summary>
        /// <returns>string.Empty</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns an empty string whatever the input, instead of throwing, so a two-way
            // binding writes "" back to its source.
            return string.Empty;
        }
    }
}
