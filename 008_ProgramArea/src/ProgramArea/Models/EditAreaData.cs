namespace ProgramArea.Models
{
    /// <summary>
    /// エディットエリアの中身（プログラム名＋バイナリぶち込み）情報
    /// </summary>
    public class EditAreaData
    {
        /// <summary>
        /// エディットエリア名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// ファイル内容
        /// </summary>
        public string Value { get; set; }
    }
}
