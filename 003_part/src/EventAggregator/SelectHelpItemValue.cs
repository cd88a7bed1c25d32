namespace EventAggregator
{
    /// <summary>
    /// Immutable pair: both properties are get-only and are assigned solely in the constructor.
    /// </summary>
    public class SelectHelpItemValue
    {
        /// <summary>
        /// Help対象EditType
        /// </summary>
        public string EditType { get; }
        /// <summary>
        /// 要求アイテム
        /// </summary>
        public string SelectedItemKey { get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="selectedItemKey">IDキー</param>
        /// <param name="editType">EditType</param>
        public SelectHelpItemValue(string editType, string selectedItemKey)
        {
            // Argument order is editType, then selectedItemKey, and swapping the two strings still
            // compiles.
            this.EditType = editType;
            this.SelectedItemKey = selectedItemKey;
        }
    }
}
