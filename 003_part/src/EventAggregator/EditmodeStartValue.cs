namespace EventAggregator
{
    /// <summary>
    /// Holds arguments whose layout depends on the handling subscriber.
    /// </summary>
    public class EditmodeStartValue
    {
        /// <summary>
        /// 処理依存引数
        /// </summary>
        public object[] Param { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="param">処理依存引数</param>
        public EditmodeStartValue(object[] param)
        {
            // The array is kept by reference, not copied, and null is stored as given.
            Param = param;
        }
    }
}
