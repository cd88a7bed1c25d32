namespace EventAggregator
{
    /// <summary>
    /// 開くプログラム
    /// </summary>
    public class OpenProgramValue
    {
        /// <summary>
        /// プログラム番号（タブ名）
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Stored unchecked; the same string serves as the tab name.
        /// </summary>
        public OpenProgramValue(string progNo)
        {
            this.Name = progNo;
        }
    }
}
