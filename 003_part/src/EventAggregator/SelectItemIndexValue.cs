namespace EventAggregator
{
    public class SelectItemIndexValue
    {
        /// <summary>
        /// 対象となるプログラム番号
        /// </summary>
        public int ProgramNo { get; set; }
        /// <summary>
        /// 選択アイテムのIndex Noneの場合は、ないという意味
        /// </summary>
        public int? SelectItemIDIndex { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="progNo">プログラム番号</param>
        /// <param name="itemID">アイテムのID(TagDataプロパティのItemDataプロパティのID番号)</param>
        public SelectItemIndexValue(int progNo, int? itemID)
        {
            this.ProgramNo = progNo;
            // Holds the item ID passed in, not a list position.
            this.SelectItemIDIndex = itemID;
        }

        /// <summary>
        /// Shorthand for a selection with no item, leaving SelectItemIDIndex null.
        /// </summary>
        public SelectItemIndexValue(int progNo) : this(progNo, null) { }
    }
}
