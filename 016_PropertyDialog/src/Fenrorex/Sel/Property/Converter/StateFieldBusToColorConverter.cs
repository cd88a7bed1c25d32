/*
 * Chooses a cell brush for a state field bus entry from its int value. 0xFFFF and non-int values
 * give Black. Otherwise the low byte selects a pale color for codes 0x01, 0x02, 0x10, 0x11 and
 * 0x12. Every other low byte gives White when a bit above the low byte is set, or LightGray when
 * none is.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace Fenrorex.Sel.Property.Converter
{
    /// <summary>
    /// ステートフィールドバスの値から値の該当項目に色をつけるコンバーター
    /// </summary>
    public class StateFieldBusToColorConverter : IValueConverter
    {
        /// <summary>
        /// 固定値のものにのみ色を付ける
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>色</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or any non-int value, including a long or short, gets Black.
            if (!(value is int))
            {
                return Brushes.Black;
            }
            else
            {
                // 0xFFFF is the padding value StateFieldBus adds for new rows; it is tested before
                // masking, because its low byte 0xFF would otherwise fall through to the default
                // branch and give White.
                if ((int)value == 0xFFFF)
                {
                    return Brushes.Black;
                }
                // Only the low byte picks the color, e.g. 0x0101 and 0x01 both give PaleGreen, and
                // 0x0212 gives PeachPuff.
                switch ((int)value & 0xFF)
                {
                    case 0x01:
                        return Brushes.PaleGreen;
                    case 0x02:
                        return Brushes.PaleVioletRed;
                    case 0x10:
                        return Brushes.PaleTurquoise;
                    case 0x11:
                    case 0x12:
                        return Brushes.PeachPuff;
                    case 0x00:
                    default:
                        // Examples: 0x0100 or 0x0305 gives White, while 0x00 or 0x05 gives
                        // LightGray.
                        if ((int)value >= 0x100)
                        {
                            return Brushes.White;
                        }
                        return Brushes.LightGray;
                }
            }
        }

        /// <summary>
        /// 使わない
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>NotImplementedException</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
