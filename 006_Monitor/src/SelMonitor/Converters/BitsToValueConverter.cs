/*
 * Multi-value converter that packs up to sixteen bound bit values into one number shown as text.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Monitor.Converters
{
    public class BitsToValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var bitsValues = values.Take(16).ToArray();

            // An empty string is returned when none of the first sixteen values is an int.
            if (bitsValues.Any(b => b?.GetType() == typeof(int)))
            {
                short value = 0;
                for (int i = 0; i < bitsValues.Length; i++)
                {
                    if (bitsValues[i]?.GetType() == typeof(int))
                    {
                        // Non-int entries count as zero but keep their bit position. Bit 15 makes
                        // the short negative.
                        value += (short)(((int)bitsValues[i]) << i);
                    }
                }

                // Decimal is used only when exactly seventeen values arrive and the last is 0;
                // otherwise four hex digits are shown. With bits 0 and 15 set this gives -32767 or
                // "8001".
                return (values.Length == 17) && ((int)values.Last() == 0) ? value.ToString() : value.ToString("X4");
            }
            else
            {
                return string.Empty;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
