using System.Collections.ObjectModel;

namespace SelCommon.Models
{
    /// <summary>
    /// カテゴリ単位のクラス
    /// </summary>
    public class Category
    {
        /// <summary>
        /// カテゴリ名
        /// </summary>
        public string ItemCategory { get; set; }

        /// <summary>
        /// 表示用カテゴリ名(多言語化用)
        /// </summary>
        public string ItemCategoryDisplay { get; set; }

        /// <summary>
        /// グループ一覧
        /// </summary>
        public Collection<string> ItemCollection { get; set; }

        /// <summary>
        /// 関数一覧
        /// </summary>
        public ObservableCollection<ItemData> ItemDataCollection { get; set; }
    }
}
