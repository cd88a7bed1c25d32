/*
 * Payload with one IsSave flag, which stays false until something sets it.
 */
namespace EventAggregator
{
    public class SaveAsValue
    {
        public bool IsSave { get; set; }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SaveAsValue()
        {
        }
    }
}
