/*
 * Multi-binding converter that yields true only when every bound value has a non-empty string
 * form, and false otherwise. ConvertBack throws, so the binding must be one-way.
 */
using System;
using System.Windows.Data;

namespace Fenrorex.Sel.Property.Converter
{
    /// <summary>
    /// xaml上で文字列かどうか判定する
    /// StringNullOrEmptyToBooleanConverterと違うのは複数のObjectでtrueのなるかどうかを判定する点が違う
    /// </summary>
    class MutilAndStringNullOrEmptyToBooleanConverter : IMultiValueConverter
    {
        /// <summary>
        /// XAML上で何も文字列持ってない時と引数のObjectが0のとき
        /// falseを返す。それ以外はtrue
        /// </summary>
        /// <param name="values">ナニモノかの奴</param>
        /// <returns>true OR false</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object convertValue = true;
            // A null or zero-length value array gives false rather than the vacuous true.
            if (values == null)
            {
                return false;
            }
            if (values.Length < 1)
            {
                return false;
            }
            // Checks every value without stopping early; any null or empty entry makes the result
            // false, e.g. {"A", "", 3} gives false while {"A", 0} gives true.
            foreach (var item in values)
            {
                if (string.IsNullOrEmpty(System.Convert.ToString(item)))
                {
                    convertValue = false;
                }
            }
            return convertValue;
        }

        /// <summary>
        /// 逆変換は使わない
        /// </summary>
        /// <returns>NotImplementedException</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
