namespace EventAggregator
{
    /// <summary>
    /// Same shape as SelectHelpItemValue, but a separate type, so instances are not
    /// interchangeable.
    /// </summary>
    public class ShowDetailHelpValue
    {
        /// <summary>
        /// Help対象EditType
        /// </summary>
        public string EditType { get; }
        /// <summary>
        /// 要求アイテム
        /// </summary>
        public string ItemKey { get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="itemKey">IDキー</param>
        /// <param name="editType">EditType</param>
        public ShowDetailHelpValue(string editType, string itemKey)
        {
            // Order is editType, then itemKey, and both become read-only once the constructor sets
            // them.
            this.EditType = editType;
            this.ItemKey = itemKey;
        }
    }
}
