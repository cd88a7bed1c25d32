using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Monitor.Views.Base
{
    /// <summary>
    /// アドレスまたは、ビット番号の一致し文字色を変更するコンバーター
    /// Converter for changing the matching character color of the address or bit number
    /// </summary>
    public class DebugFilterToDecHexForegroundConverter : IMultiValueConverter
    {
        #region Methods
        /// <summary>
        /// アドレスまたは、ビット番号の一致し文字色を変更する。
        /// Change the matching character color of the address or bit number
        /// </summary>
        /// <param name="values">入力値のリスト (アドレスまたはビット番号)/List of input values (address / bit number)</param>
        /// <param name="targetType">バインディング先ターゲットプロパティの型 (未使用)/ Type of binding destination target property (not used)</param>
        /// <param name="parameter">コンバーターに渡すパラメータ (未使用)/ Parameters passed to the converter (not used)</param>
        /// <param name="culture">culture情報 (未使用)/Culture information (not used)</param>
        /// <returns>アドレスまたは、ビット番号文字色/ Address or bit number character color</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A single value that is non-null and not UnsetValue is enough to turn the text red.
            // An empty array, or one holding only null and unset values, falls through to dark
            // gray.
            if (values.Any(value => value != null && !value.Equals(DependencyProperty.UnsetValue)))
            {
                // A new brush is created on every call; none is shared between bindings.
                return new SolidColorBrush(Color.FromRgb(255, 0, 0));
            }

            return new SolidColorBrush(Color.FromRgb(64, 64, 64));
        }

        /// <summary>
        /// サポートされていません。
        /// Not supported.
        /// </summary>
        /// <param name="value">値/value</param>
        /// <param name="targetTypes">戻り値の型配列 (未使用)/ An array of return type (unused)</param>
        /// <param name="parameter">コンバーターに渡すパラメータ (未使用)/ Parameters passed to the converter (not used)</param>
        /// <param name="culture">culture情報 (未使用)/Culture information (not used)</param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // This converter supports only one-way bindings; any write back throws.
            throw new NotSupportedException();
        }
        #endregion
    }
}
