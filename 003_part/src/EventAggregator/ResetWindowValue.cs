/*
 * Payload holding an initial layout string; the constructor sets it, and its public setter leaves
 * it changeable afterwards.
 */
namespace EventAggregator
{
    public class ResetWindowValue
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ResetWindowValue(string initValue)
        {
            InitValue = initValue;
        }

        /// <summary>
        /// 初期レイアウト
        /// </summary>
        public string InitValue { get; set; }
    }
}
