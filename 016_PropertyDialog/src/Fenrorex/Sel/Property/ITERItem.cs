/*
 * Forwards supplement-data requests for the ITER block to ITERPropertyDataManagement by casting
 * the shared m_propertyDataManagement, so a different management type throws InvalidCastException.
 * Call GenerateSupplementData before reading entries so they reflect current settings.
 */
namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// ITER制御装置用プロパティデータ
    /// </summary>
    public sealed class ITERItem : BasePropertyItem
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dataManagement">SELファンクションブロック管理情報</param>
        /// <param name="propertyDataManagement">ITER制御装置用プロパティデータ管理情報</param>
        /// <param name="itemName">アイテム名</param>
        public ITERItem(Fenrorex.Common.SelFunctionBlock.DataManagement dataManagement, BasePropertyDataManagement propertyDataManagement, string itemName) : base(dataManagement, propertyDataManagement, itemName)
        {
        }

        /// <summary>
        /// 補足データを生成
        /// </summary>
        public void GenerateSupplementData()
        {
            ((ITERPropertyDataManagement)m_propertyDataManagement).GenerateSupplementData();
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
                // A bad index or any other lookup failure is passed to the caller unchanged.
                variableName = ((ITERPropertyDataManagement)m_propertyDataManagement).GetSupplementData(index);
            }
            catch
            {
                throw;
            }

            return variableName;
        }
    }
}
