using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Monitor.Views.Base
{
    /// <summary>
    /// 変数番号をフォーマットして文字列に変換するコンバーター
    /// Converter to format variable numbers and convert to strings
    /// </summary>
    public class VariableNoConverter : IMultiValueConverter
    {
        #region Methods
        /// <summary>
        /// 変数番号をフォーマットして文字列に変換する。(バインディング ソース => ターゲット)
        /// Format variable number and convert to string (Binding source => target)
        /// </summary>
        /// <param name="values">入力値のリスト (0:変数番号 1:添字(モデルが未確定の場合は、nullも有り得る))/ List of input values (0: variable number 1: subscript (if the model is not fixed, null may be present))</param>
        /// <param name="targetType">バインディング先ターゲットプロパティの型 (未使用)/ Type of binding destination target property (not used)</param>
        /// <param name="parameter">コンバーターに渡すパラメータ (未使用)/ Parameters passed to the converter (not used)</param>
        /// <param name="culture">culture情報 (未使用)/Culture information (not used)</param>
        /// <returns>変換後のオブジェクト/ Converted object</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string outputValue = string.Empty;

            // Any input other than exactly two values with a boxed int first yields an empty
            // string.
            if (values.Count() == 2 && values[0] is int)
            {
                var no = (int)values[0];
                var suffix = values[1]?.ToString();

                // The number is zero-padded to at least four digits: 7 gives "0007", 12345 stays
                // "12345", and -5 gives "-0005".
                outputValue = no.ToString("D4");

                if (!string.IsNullOrEmpty(suffix))
                {
                    // For example, number 7 with suffix "3" becomes "0007[3]"; a null or empty
                    // suffix leaves no brackets.
                    outputValue = string.Format($"{outputValue}[{suffix}]");
                }
            }

            return outputValue;
        }

        /// <summary>
        /// サポートされていません。
        /// Not supported.
        /// </summary>
        /// <param name="value">値</param>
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
