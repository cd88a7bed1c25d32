using ProgramArea.Interfaces;
using System.Collections.ObjectModel;

namespace ProgramArea.Models
{
    /// <summary>
    /// 表示順序情報格納リスト
    /// </summary>
    internal class TabListData
    {
        /// <summary>
        /// 表示順序情報格納リスト
        /// </summary>
        public ObservableCollection<ITabList> TabList { get; private set; }

        /// <summary>
        /// 表示順序情報格納リストを更新
        /// </summary>
        public void SetTabList()
        {
        }
    }
}
