/*
 * Gives callers access to the subroutine-call settings by casting the shared
 * m_propertyDataManagement to BGSRPropertyDataManagement and forwarding each call. The cast throws
 * InvalidCastException if the constructor was given a different management type.
 * GenerateSupplementData must run before GetSupplementData for the text to show the current
 * subroutine number.
 */
namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// BGSR処理装置用プロパティデータ
    /// </summary>
    public sealed class BGSRItem : BasePropertyItem
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dataManagement">SELファンクションブロック管理情報</param>
        /// <param name="propertyDataManagement">BGSR処理装置用プロパティデータ管理情報</param>
        /// <param name="itemName">アイテム名</param>
        public BGSRItem(Fenrorex.Common.SelFunctionBlock.DataManagement dataManagement, BasePropertyDataManagement propertyDataManagement, string itemName) : base(dataManagement, propertyDataManagement, itemName)
        {
        }

        /// <summary>
        /// 補足データを生成
        /// </summary>
        public void GenerateSupplementData()
        {
            ((BGSRPropertyDataManagement)m_propertyDataManagement).GenerateSupplementData();
        }

        /// <summary>
        /// 補足データを取得
        /// </summary>
        /// <param name="index">index</param>
        public string GetSupplementData(int index)
        {
            string noSubRoutine = "";

            try
            {
                // Index 0 is the only entry the management object creates. Any other index throws
                // from the list, and that exception reaches the caller unchanged.
                noSubRoutine = ((BGSRPropertyDataManagement)m_propertyDataManagement).GetSupplementData(index);
            }
            catch
            {
                throw;
            }

            return noSubRoutine;
        }

        /// <summary>
        /// サブルーチン番号
        /// </summary>
        public int NoSubRoutine
        {
            get { return ((BGSRPropertyDataManagement)m_propertyDataManagement).NoSubRoutine; }
            set { ((BGSRPropertyDataManagement)m_propertyDataManagement).NoSubRoutine = value; }
        }
    }
}
