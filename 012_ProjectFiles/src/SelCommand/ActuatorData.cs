namespace SelCommand
{
    /// <summary>
    /// アクチュエータデータクラス
    /// </summary>
    public class ActuatorData
    {
        /// <summary>
        /// ユニット番号
        /// </summary>
        public int SlaveUnitNo { get; set; }

        /// <summary>
        /// 軸（モータ）番号
        /// </summary>
        public int SlaveAxisNo { get; set; }

        /// <summary>
        /// 型名ver.（アルファベット）
        /// </summary>
        public string ActuatorTypeName { get; set; } = string.Empty;

        /// <summary>
        /// ドライバ
        /// </summary>
        public string DriverType { get; set; } = string.Empty;

        /// <summary>
        /// 構成ビット（ロータリ・リニアエンコーダ）
        /// </summary>
        public ushort std1 { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="slaveNo">スレーブ番号</param>
        public ActuatorData(int slaveNo)
        {
            // Only the unit number is set here. SlaveAxisNo and std1 stay 0, and both strings stay
            // empty until the caller assigns them.
            SlaveUnitNo = slaveNo;
        }
    }
}
