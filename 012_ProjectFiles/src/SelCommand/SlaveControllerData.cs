namespace SelCommand
{
    /// <summary>
    /// スレーブコントローラコード/型データクラス
    /// </summary>
    public class SlaveControllerData
    {
        /// <summary>
        /// ユニット番号
        /// </summary>
        public int SlaveUnitNo { get; set; }

        /// <summary>
        /// スレーブコントローラコード
        /// </summary>
        public int ControllerCode { get; set; }

        /// <summary>
        /// スレーブコントローラ型
        /// </summary>
        public string ControllerType { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="slaveNo">スレーブ番号</param>
        public SlaveControllerData(int slaveNo)
        {
            // Only the unit number is set. ControllerCode stays 0, and ControllerType, which has
            // no initializer, stays null until assigned.
            SlaveUnitNo = slaveNo;
        }
    }
}
