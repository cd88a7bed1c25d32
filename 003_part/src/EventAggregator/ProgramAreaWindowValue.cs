namespace EventAggregator
{
    /// <summary>
    /// プログラムエリアのウィンドウ（ペイン）を開く/閉じる対象
    /// </summary>
    public class ProgramAreaWindowValue
    {
        /// <summary>
        /// ウィンドウ名（"PropertyWindow", "ProgramList" など）
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The name is stored as given and matched to a pane by the receiver.
        /// </summary>
        public ProgramAreaWindowValue(string name)
        {
            this.Name = name;
        }
    }
}
