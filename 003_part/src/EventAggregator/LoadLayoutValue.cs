namespace EventAggregator
{
    public class LoadLayoutValue
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LoadLayoutValue(string path)
        {
            // The path is stored without checks and stays settable afterwards.
            Path = path;
        }

        /// <summary>
        /// パス
        /// </summary>
        public string Path { get; set; }
    }
}
