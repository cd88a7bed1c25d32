/*
 * Holds one parameter selection (category, device number, parameter number and the value to set)
 * as a mutable struct that is copied on assignment.
 */
namespace Fenrorex.Common.WizPara
{
    using System;

    public struct ParameterSel
    {
        private TypePara type;
        /// <summary>
        /// Byte limits the device number to 0 to 255, and the setter does not enforce
        /// CommonDefine.MaxQntAxis (8).
        /// </summary>
        private Byte noDevice;
        private UInt16 noPara;
        /// <summary>
        /// Signed 32-bit, so negative set values can be held.
        /// </summary>
        private Int32 valuePara;

        /// <summary>
        /// パラメータコード
        /// </summary>
        public TypePara Category
        {
            get { return this.type; }
            set { this.type = value; }
        }

        /// <summary>
        /// デバイス番号
        /// </summary>
        public Byte NoDevice
        {
            get { return this.noDevice; }
            set { this.noDevice = value; }
        }

        /// <summary>
        /// パラメータ番号
        /// </summary>
        public UInt16 NoPara
        {
            get { return this.noPara; }
            set { this.noPara = value; }
        }

        /// <summary>
        /// パラメータ設定値
        /// </summary>
        public Int32 Value
        {
            get { return this.valuePara; }
            set { this.valuePara = value; }
        }
    }
}
