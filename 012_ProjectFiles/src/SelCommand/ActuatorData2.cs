namespace SelCommand
{
    /// <summary>
    /// ユニットペア情報タイプ
    /// </summary>
    public enum UnitPairType
    {
        /// <summary>
        /// なし
        /// </summary>
        None,
        /// <summary>
        /// リストユニット
        /// </summary>
        WristUnit,
        /// <summary>
        /// ZRユニット
        /// </summary>
        ZrUnit
    }

    /// <summary>
    /// 複合ロボットタイプ
    /// </summary>
    public enum CombiRobotType
    {
        /// <summary>
        /// なし
        /// </summary>
        None,
        /// <summary>
        /// XYB垂直
        /// </summary>
        XYBVertical,
        /// <summary>
        /// HZB水平
        /// </summary>
        HZBHorizontal,
        /// <summary>
        /// HZB垂直
        /// </summary>
        HZBVertical
    }

    /// <summary>
    /// 同期軸タイプ
    /// </summary>
    public enum SynchroAxisType
    {
        /// <summary>
        /// なし
        /// </summary>
        None,
        /// <summary>
        /// マスタ軸
        /// </summary>
        Master,
        /// <summary>
        /// スレーブ軸
        /// </summary>
        Slave
    }
    /// <summary>
    /// アクチュエータデータクラス(パラメータ)
    /// </summary>
    public class ActuatorData2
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
        /// 製造番号
        /// </summary>
        public string ActuatorSerial { get; set; } = string.Empty;

        /// <summary>
        /// ユニットペア情報タイプ
        /// </summary>
        public UnitPairType UnitType { get; set; }

        /// <summary>
        /// 接続先軸番号
        /// </summary>
        public int UnitAxisNo { get; set; }

        /// <summary>
        /// 複合ロボットタイプ
        /// </summary>
        public CombiRobotType RobotType { get; set; }

        /// <summary>
        /// 複合ロボットを構成する軸番号
        /// </summary>
        public int RobotAxisNo { get; set; }

        /// <summary>
        /// タイプの判定
        /// </summary>
        public SynchroAxisType SyncroAxisType { get; set; }

        /// <summary>
        /// マルチスライダの軸数
        /// </summary>
        public int MultiSliderTotal { get; set; }

        /// <summary>
        /// マルチスライダユニットの軸No
        /// </summary>
        public int MultiSliderNo { get; set; }

        /// <summary>
        /// マルチスライダユニットのオーバーアプローチ＋側距離[mm]
        /// </summary>
        public int MSOverApproachPlus { get; set; }

        /// <summary>
        /// マルチスライダユニットのオーバーアプローチ－側距離[mm]
        /// </summary>
        public int MSOverApproachMinus { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="slaveNo">スレーブ番号</param>
        public ActuatorData2(int slaveNo)
        {
            // Only the unit number is set here, and every other member keeps its default. The
            // strings are empty and the ints are 0. The three enum properties are None, because
            // None is the first member of each enum and so has the value 0. A 0 in SlaveAxisNo,
            // UnitAxisNo, RobotAxisNo or MultiSliderTotal therefore cannot be told apart from a
            // value not yet read, so callers must assign these members before relying on them.
            SlaveUnitNo = slaveNo;
        }
    }
}
