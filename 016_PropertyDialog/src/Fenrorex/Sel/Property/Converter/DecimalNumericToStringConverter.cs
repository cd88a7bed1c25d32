/*
 * Turns a bound value into its string form for display; only one-way binding works, because
 * ConvertBack throws.
 */
using System;
using System.Windows.Data;

namespace Fenrorex.Sel.Property.Converter
{
    /// <summary>
    /// XAML上でdecimal型とString型を変換する
    /// </summary>
    class DecimalNumericToStringConverte : IValueConverter
    {
        /// <summary>
        /// 小数から文字列
        /// </summary>
        /// <param name="value">decimalのナニモノか</param>
        /// <returns>String</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Convert.ToString(object) formats with the current thread culture rather than the
            // culture argument, and gives an empty string for null.
            return System.Convert.ToString(value);
        }

        /// <summary>
        /// 逆変換は使わない
        /// </summary>
        /// <returns>NotImplementedException</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
