/*
 * Forwards supplement-data requests for the LEAV block to LEAVPropertyDataManagement by casting
 * the shared m_propertyDataManagement, so a different management type throws InvalidCastException.
 * Entries come from the last GenerateSupplementData call, which should therefore run first.
 */
namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// LEAV処理装置用プロパティデータ
    /// </summary>
    public sealed class LEAVItem : BasePropertyItem
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dataManagement">SELファンクションブロック管理情報</param>
        /// <param name="propertyDataManagement">LEAV処理装置用プロパティデータ管理情報</param>
        /// <param name="itemName">アイテム名</param>
        public LEAVItem(Fenrorex.Common.SelFunctionBlock.DataManagement dataManagement, BasePropertyDataManagement propertyDataManagement, string itemName) : base(dataManagement, propertyDataManagement, itemName)
        {
        }

        /// <summary>
        /// 補足データを生成
        /// </summary>
        public void GenerateSupplementData()
        {
            ((LEAVPropertyDataManagement)m_propertyDataManagement).GenerateSupplementData();
        }

        /// <summary>
        /// 補足データを取得
        /// </summary>
        /// <param name="index">index</param>
        public string GetSupplementData(int index)
        {
            string positionName = "";

            try
            {
                // An index the management object does not hold makes its lookup throw, and that
                // exception is passed on as is.
                positionName = ((LEAVPropertyDataManagement)m_propertyDataManagement).GetSupplementData(index);
            }
            catch
            {
                throw;
            }

            return positionName;
        }
    }
}
