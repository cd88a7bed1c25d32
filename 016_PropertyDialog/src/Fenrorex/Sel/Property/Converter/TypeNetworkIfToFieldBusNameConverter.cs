/*
 * Turns a TypeNetworkIf value into a localized display name taken from the Resources strings, with
 * one resource for each listed enum member. Values that the enum does not define give an empty
 * string. Defined members without a case of their own fall back to the UnDefine name. ConvertBack
 * throws, so the binding must be one-way.
 */
using Fenrorex.Common.SelFunctionBlock.Management.CommonDefine;
using Fenrorex.Sel.Property.Properties;
using System;
using System.Windows.Data;

namespace Fenrorex.Sel.Property.Converter
{
    /// <summary>
    /// 外部通信の種類から外部通信の表示名へ変換するコンバーター
    /// </summary>
    public class TypeNetworkIfToFieldBusNameConverter : IValueConverter
    {
        /// <summary>
        /// 外部通信の種類から外部通信の表示名を返すメソッド
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="targetType">ターゲット型</param>
        /// <param name="parameter">引数</param>
        /// <param name="culture">文化</param>
        /// <returns>表示名</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The empty string is what the caller sees for any value outside the enum.
            string fieldBusName = string.Empty;
            // An integer of the enum's underlying type passes this check only if it equals a
            // member, and then unboxes to that member; for example, an integer matching no member
            // returns "". A null value makes Enum.IsDefined throw ArgumentNullException.
            if (!Enum.IsDefined(typeof(TypeNetworkIf), value))
            {
                return fieldBusName;
            }
            // Each listed member maps to its own resource string, so adding an enum member needs a
            // new case and a new resource entry, or it shows the UnDefine name.
            switch ((TypeNetworkIf)value)
            {
                case TypeNetworkIf.eTypeNetworkIfUnDefine:
                    fieldBusName = Resources.CommonStrings_TypeNetworkIfUnDefine;
                    break;
                case TypeNetworkIf.eTypeNetworkIfReserved1:
                    fieldBusName = Resources.CommonStrings_TypeNetworkIfReserved1;
                    break;
                case TypeNetworkIf.eTypeNetworkIfReserved2:
                    fieldBusName = Resources.CommonStrings_TypeNetworkIfReserved2;
                    break;
                case TypeNetworkIf.eTypeNetworkIfReserved3:
                    fieldBusName = Resources.CommonStrings_TypeNetworkIfReserved3;
                    break;
                case TypeNetworkIf.eTypeNetworkIfCcLink:
                    fieldBusName = Resources.CommonStrings_TypeNetworkIfCcLink;
                    break;
                case TypeNetworkIf.eTypeNetworkIfDeviceNet:
                    fieldBusName = Resources.CommonStrings_TypeNetworkIfDeviceNet;
                    break;
                case TypeNetworkIf.eTypeNetworkIfEtherCat:
                    fieldBusName = Resources.CommonStrings_TypeNetworkIfEtherCat;
                    break;
                case TypeNetworkIf.eTypeNetworkIfEtherNetIp:
                    fieldBusName = Resources.CommonStrings_TypeNetworkIfEtherNetIp;
                    break;
                case TypeNetworkIf.eTypeNetworkIfExtendedSio:
                    fieldBusName = Resources.CommonStrings_TypeNetworkIfExtendedSio;
                    break;
                case TypeNetworkIf.eTypeNetworkIfIaNet:
                    fieldBusName = Resources.CommonStrings_TypeNetworkIfIaNet;
                    break;
                case TypeNetworkIf.eTypeNetworkIfPio:
                    fieldBusName = Resources.CommonStrings_TypeNetworkIfPio;
                    break;
                case TypeNetworkIf.eTypeNetworkIfProfibus:
                    fieldBusName = Resources.CommonStrings_TypeNetworkIfProfibus;
                    break;
                case TypeNetworkIf.eTypeNetworkIfProfinetIo:
                    fieldBusName = Resources.CommonStrings_TypeNetworkIfProfinetIo;
                    break;
                // Reached only by a defined member that has no case above; it shows the same text
                // as eTypeNetworkIfUnDefine.
                default:
                    fieldBusName = Resources.CommonStrings_TypeNetworkIfUnDefine;
                    break;
            }
            return fieldBusName;
        }

        /// <summary>
        /// 使わない
        /// </summary>
        /// <returns>NotImplementedException</returns>
        public object ConvertBack(object value, Type target, object parameter, System.Globalization.CultureInfo culture)
        {
            // Always throws, so no binding may write a display name back to the enum.
            throw new NotImplementedException("Not Implemented");
        }
    }
}
