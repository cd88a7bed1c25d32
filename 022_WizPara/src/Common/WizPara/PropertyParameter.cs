/*
 * Describes how one parameter is shown and bounded: the same category, device and parameter
 * numbers as ParameterSel, plus a display mode, a maximum digit count and a minimum and maximum
 * value. Every property is a plain field accessor without validation, so a Min above Max or a
 * MaxLength of zero is stored as given.
 */
namespace Fenrorex.Common.WizPara
{
    using System;

    public struct PropertyParameter
    {
        private TypePara type;
        private byte noDevice;
        private ushort noPara;
        private TypeDisplayPara display;
        /// <summary>
        /// Byte caps the digit count at 255.
        /// </summary>
        private byte maxLength;
        /// <summary>
        /// Min and Max are not checked against each other or against MaxLength here; for example
        /// Max 99999 has five digits, which a MaxLength of 4 would not cover.
        /// </summary>
        private Int32 min;
        private Int32 max;

        /// <summary>
        /// パラメータコードを取得・設定します、
        /// </summary>
        public TypePara Category
        {
            get { return this.type; }
            set { this.type = value; }
        }

        /// <summary>
        /// デバイス番号を取得・設定します、
        /// </summary>
        public byte NoDevice
        {
            get { return this.noDevice; }
            set { this.noDevice = value; }
        }

        /// <summary>
        /// パラメータ番号を取得・設定します、
        /// </summary>
        public ushort NoPara
        {
            get { return this.noPara; }
            set { this.noPara = value; }
        }

        /// <summary>
        /// 表示制御を取得・設定します、
        /// </summary>
        public TypeDisplayPara Display
        {
            get { return this.display; }
            set { this.display = value; }
        }

        /// <summary>
        /// 最大桁数を取得・設定します、
        /// </summary>
        public byte MaxLength
        {
            get { return this.maxLength; }
            set { this.maxLength = value; }
        }

        /// <summary>
        /// 最小値を取得・設定します、
        /// </summary>
        public Int32 Min
        {
            get { return this.min; }
            set { this.min = value; }
        }

        /// <summary>
        /// 最大値を取得・設定します、
        /// </summary>
        public Int32 Max
        {
            get { return this.max; }
            set { this.max = value; }
        }
    }
}
