namespace ProgramArea.Models
{
    /// <summary>
    /// エディットエリアのタブの付加情報（実行モードへ切り替えたときに開き直すタブ）
    /// </summary>
    public class TabTag
    {
        /// <summary>
        /// 前面に表示するタブか
        /// </summary>
        public bool IsForeground { get; set; }

        /// <summary>
        /// 前面表示の要求順
        /// </summary>
        public int ForegroundFileOpenRequestOrder { get; set; }
    }
}
