/*
 * Decodes an output setting from two packed table values into a bit width and a first port number.
 * It then expands those two values into the list of output port numbers they cover.
 * RequestRangeOfOutPort returns ports only after SaveToIoOutSettingData has run or the properties
 * have been set. With both fields at zero, the range is empty.
 */
using System.Collections.ObjectModel;

namespace Fenrorex.Common.SelFunctionBlock.Management
{
    /// <summary>
    /// IO出力設定項目というテーブルの内容記憶するデータクラス
    /// </summary>
    public class IoOutSetting
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ1
        /// </summary>
        public IoOutSetting()
        { }

        /// <summary>
        /// コンストラクタ2. コピーコンストラクタ
        /// </summary>
        /// <param name="ioOutSetting"></param>
        public IoOutSetting(IoOutSetting ioOutSetting)
        {
            // When the source is null, the width and first port stay at 0, so
            // RequestRangeOfOutPort returns an empty collection.
            if (ioOutSetting != null)
            {
                m_sizeOfData = ioOutSetting.SizeOfData;
                m_topOfNoOutPort = ioOutSetting.TopOfNoOutPort;
            }
        }
        #endregion
        #region 定数
        /// <summary>
        /// データサイズ指定値 1バイト
        /// </summary>
        private const int OneByteData = 0;

        /// <summary>
        /// データサイズ指定値 2バイト
        /// </summary>
        private const int TwoByteData = 1;

        /// <summary>
        /// データサイズ指定値 4バイト
        /// </summary>
        private const int FourByteData = 2;

        /// <summary>
        /// 1バイトのビット数
        /// </summary>
        private const int OneByteBits = 8;
        #endregion

        #region フィールド
        /// <summary>
        /// プロパティ
        /// 出力ポート最小単位(ビット)
        /// </summary>
        private byte m_sizeOfData;

        /// <summary>
        /// プロパティ
        /// ポート数・先頭ポート
        /// </summary>
        private int m_topOfNoOutPort;
        #endregion
        #region メソッド
        /// <summary>
        /// テーブル項目をソートデータの形に直す
        /// </summary>
        /// <param name="specificationOfData">設定項目ﾃｰﾌﾞﾙ番号2の値</param>
        /// <param name="specificationOfUnit">設定項目ﾃｰﾌﾞﾙ番号3の値</param>
        public void SaveToIoOutSettingData(
            ulong specificationOfData, ulong specificationOfUnit)
        {
            // Bits 28 to 31 of the data value select the width: code 0 gives 8 bits, 1 gives 16
            // and 2 gives 32. For example, 0x20000000 gives code 2 and so a width of 32. Any other
            // code matches no case and leaves the previous width in place.
            switch ((int)((specificationOfData >> 28) & 0xF))
            {
                case OneByteData:
                    m_sizeOfData = OneByteBits;
                    break;
                case TwoByteData:
                    m_sizeOfData = OneByteBits * 2;
                    break;
                case FourByteData:
                    m_sizeOfData = OneByteBits * 4;
                    break;
            }
            // Bits 16 to 31 of the unit value give the first port number. For 0x00100000 that is
            // 0x10, which is 16.
            m_topOfNoOutPort = (int)((specificationOfUnit >> 16) & 0xFFFF);
        }

        /// <summary>
        /// 出力ポートのポート割り当て範囲を取得する
        /// </summary>
        /// <returns>取得したポート割り当て範囲</returns>
        public Collection<int> RequestRangeOfOutPort()
        {
            var port = new Collection<int>();

            // The loop adds one port per bit of width, counting up from the first port. With first
            // port 16 and width 32, the result is ports 16 through 47.
            for (int i = m_topOfNoOutPort; i < m_topOfNoOutPort + m_sizeOfData; i++)
            {
                port.Add(i);
            }

            return port;
        }    
        #endregion
        #region プロパティ
        /// <summary>
        /// 出力ポートの最小単位(ビット)
        /// </summary>
        public byte SizeOfData
        {
            get { return m_sizeOfData; }
            set { m_sizeOfData = value; }
        }

        /// <summary>
        /// ポート数の先頭ポート
        /// </summary>
        public int TopOfNoOutPort
        {
            get { return m_topOfNoOutPort; }
            set { m_topOfNoOutPort = value; }
        }
        #endregion

    }
}
