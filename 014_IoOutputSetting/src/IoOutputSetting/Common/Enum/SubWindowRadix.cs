/*
 * Declares five radix choices, implicitly numbered 0 through 4 in order.
 */
using System;

namespace IoOutputSetting.Common.Enum
{
    public enum SubWindowRadix
    {
        /// <summary>
        /// Later members follow sequentially, so reordering changes their numeric values.
        /// </summary>
        BinaryNumberLeft = 0,
        BinaryNumberRight,
        DecimalNumber,
        DecimalCode,
        Hexadecimal
    }
}
