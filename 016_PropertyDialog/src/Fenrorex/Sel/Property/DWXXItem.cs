/*
 * Forwards supplement-data requests for the DWXX block to DWXXPropertyDataManagement by casting
 * the shared m_propertyDataManagement. A management object of another type makes each call throw
 * InvalidCastException. GetSupplementData returns whatever that object holds at the given index,
 * so GenerateSupplementData has to run first.
 */
namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// DWXX制御装置用プロパティデータ
    /// </summary>
    public sealed class DWXXItem : BasePropertyItem
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dataManagement">SELファンクションブロック管理情報</param>
        /// <param name="propertyDataManagement">DWXX制御装置用プロパティデータ管理情報</param>
        /// <param name="itemName">アイテム名</param>
        public DWXXItem(Fenrorex.Common.SelFunctionBlock.DataManagement dataManagement, BasePropertyDataManagement propertyDataManagement, string itemName) : base(dataManagement, propertyDataManagement, itemName)
        {
        }

        /// <summary>
        /// 補足データを生成
        /// </summary>
        public void GenerateSupplementData()
        {
            ((DWXXPropertyDataManagement)m_propertyDataManagement).GenerateSupplementData();
        }

        /// <summary>
        /// 補足データを取得
        /// </summary>
        /// <param name="index">index</param>
        public string GetSupplementData(int index)
        {
            string variableName = "";

            try
            {
                // Exceptions from the lookup, such as an out-of-range index, reach the caller
                // unchanged.
                variableName = ((DWXXPropertyDataManagement)m_propertyDataManagement).GetSupplementData(index);
            }
            catch
            {
                throw;
            }

            return variableName;
        }
    }
}
