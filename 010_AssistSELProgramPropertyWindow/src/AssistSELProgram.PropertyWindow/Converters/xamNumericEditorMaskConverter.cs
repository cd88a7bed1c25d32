/*
 * Builds a mask string for a numeric editor from a property's format, and returns null when the
 * value is not a PropertyDataFormat with the number edit type. Convert takes the integer width
 * from the wider of the maximum and minimum bounds. When either bound has a fraction, it appends
 * the decimal symbol and the larger fractional width. It adds a leading minus sign when the
 * minimum is negative.
 */
using Fenrorex.Sel.Property;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace PropertyWindow.Converters
{
    [ValueConversion(typeof(Object), typeof(String))]
    public class xamNumericEditorMaskConverter : MarkupExtension, IValueConverter
    {
        // プロパティの書式情報を数値エディタのマスク文字列に変換する
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            PropertyDataFormat cPropertyDataFormat = value as PropertyDataFormat;
            if (cPropertyDataFormat == null)
            {
                return null;
            }
            if (cPropertyDataFormat.PropertyEditType != PropertyDataFormat.EditType.ET_NUMBER)
            {
                return null;
            }

            //最大値に対する整数部の桁数
            int integerMax = GetInteger(cPropertyDataFormat.PropertyMaxValue);

            //最小値に対する整数部の桁数
            int integerMin = GetInteger(cPropertyDataFormat.PropertyMinValue);

            //整数部の桁数を決定する
            string ret = String.Empty;
            // Integer digits are counted on the absolute truncated value, so max 1234.5 and min
            // -10 compare 4 with 2 and give "nnnn".
            if (integerMax < integerMin)
            {
                ret = new string('n', integerMin);
            }
            else
            {
                ret = new string('n', integerMax);
            }

            //最大値に対する小数部の桁数
            int digitMax = GetDigit(cPropertyDataFormat.PropertyMaxValue);

            //最小値に対する小数部の桁数
            int digitMin = GetDigit(cPropertyDataFormat.PropertyMinValue);

            //小数部の表現を決定する
            if (digitMax != 0 || digitMin != 0)
            {
                // For max 1234.5, GetDigit returns 1, and for min -10 it returns 0, so "nnnn"
                // becomes "nnnn.n".
                if (digitMax < digitMin)
                {
                    ret = string.Format("{0}{1}{2}", ret, GetDecimalSymbol(), new string('n', digitMin));
                }
                else
                {
                    ret = string.Format("{0}{1}{2}", ret, GetDecimalSymbol(), new string('n', digitMax));
                }
            }

            //符号
            if (cPropertyDataFormat.PropertyMinValue < 0)
            {
                // Only the minimum's sign decides this, so min -10 turns the mask into "-nnnn.n"
                // and a negative maximum alone adds no sign.
                ret = string.Format("{0}{1}", "-", ret);
            }

            return ret;
        }

        // 逆変換はサポートしない
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Returning the instance lets XAML use the converter directly as a markup extension,
        /// without declaring it as a resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        /// <summary>
        /// 数値より整数部の桁数を求める
        /// </summary>
        /// <param name="cNum">対象となる数値</param>
        /// <returns></returns>
        private int GetInteger(double cNum)
        {
            //double値を切り捨て、int型に変換
            int cInt = (int)Math.Truncate(cNum);

            //整数桁数の取得
            int cIntLength = Math.Abs(cInt).ToString().Length;

            return cIntLength;
        }

        /// <summary>
        /// 数値より小数部の桁数を求める
        /// </summary>
        /// <param name="cNum">対象の数値</param>
        /// <returns></returns>
        public int GetDigit(double cNum)
        {
            //指定値を文字列化し、末尾の０を削除
            string cStr = cNum.ToString().TrimEnd('0');

            //文字列内に、小数点が存在するか判定
            int index = cStr.IndexOf(GetDecimalSymbol());
            // The value is formatted by ToString with the current culture and trailing zeros are
            // trimmed, so 2.50 counts 1 digit, while 100 trims to "1", has no symbol and gives 0.
            if (index == -1)
            {
                return 0;
            }

            //小数桁数を算出し返却
            return cStr.Substring(index + 1).Length;
        }

        /// <summary>
        /// 小数値記号を取得する
        /// </summary>
        /// <returns>記号</returns>
        private char GetDecimalSymbol()
        {
            // Only "de" gives a comma, and every other language value, listed or not, falls
            // through to the period.
            switch (SelCommon.Models.StartupData.LanguageType)
            {
                case "de":
                    return ',';
                case "en":
                case "ja":
                case "zh":
                default:
                    return '.';
            }
        }
    }
}
