/*
 * Keeps the enabled flags for a list of axis groups so they can be bound to a view, and pads the
 * list with false entries until it holds at least eight, the number of groups one tab page shows.
 */
using System.Collections.ObjectModel;
using Prism.Mvvm;

namespace Fenrorex.Sel.Property.SubDialog
{
    /// <summary>
    /// タブページ毎の軸グループの表示使用状態を保持するクラス
    /// </summary>
    public class EnableAxisGroupPerTab : BindableBase
    {
        /// <summary>
        /// 軸グループの表示・使用状態を保持するコレクション
        /// </summary>
        Collection<bool> m_isEnabledAxisGroup;

        /// <summary>
        /// タブページ毎に表示する軸グループ数
        /// </summary>
        private readonly int DisplayAxisGroupPerTabPage = 8;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="isEnabledAxisGroup">I/O割付け機能で存在している軸グループ数を表示使用状態用データの要素数とする</param>
        public EnableAxisGroupPerTab(Collection<bool> isEnabledAxisGroup)
        {
            // The caller's collection is kept by reference, so the padding below also appears in
            // the collection that was passed in. A null argument fails on Count.
            m_isEnabledAxisGroup = isEnabledAxisGroup;
            
            // 軸グループ数が8個に満たない場合は、足りない分は未使用として補完する。
            for (int i = m_isEnabledAxisGroup.Count; i < DisplayAxisGroupPerTabPage; i++)
            {
                // Example: 5 flags in means 3 false entries are appended, giving 8; with 8 or more
                // flags nothing is added.
                m_isEnabledAxisGroup.Add(false);
            }

        }

        /// <summary>
        /// 軸グループの表示・使用状態を保持するコレクションを取得する。  
        /// </summary>
        public Collection<bool> IsEnabledAxisGroup
        {
            // Returns the padded collection itself, so a change made through it is seen by every
            // holder of that collection.
            get { return m_isEnabledAxisGroup; }
        }
    }
}
