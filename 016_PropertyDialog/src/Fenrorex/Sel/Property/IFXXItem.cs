/*
 * Forwards supplement-data calls and step lookups for the IFXX block to
 * IFXXPropertyDataManagement, casting the shared m_propertyDataManagement each time.
 * GenerateSupplementData has to run before GetSupplementData returns current text. The indexer
 * exposes the management object's steps by position.
 */
using Fenrorex.Sel.SelFunctionBlock;



namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// IFXX制御装置用プロパティデータ
    /// </summary>
    public sealed class IFXXItem : BasePropertyItem
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dataManagement">SELファンクションブロック管理情報</param>
        /// <param name="propertyDataManagement">IFXX制御装置用プロパティデータ管理情報</param>
        /// <param name="itemName">アイテム名</param>
        public IFXXItem(Fenrorex.Common.SelFunctionBlock.DataManagement dataManagement, BasePropertyDataManagement propertyDataManagement, string itemName) : base(dataManagement, propertyDataManagement, itemName)
        {
        }

        /// <summary>
        /// 補足データを生成
        /// </summary>
        public void GenerateSupplementData()
        {
            ((IFXXPropertyDataManagement)m_propertyDataManagement).GenerateSupplementData();
        }

        /// <summary>
        /// 補足データを取得
        /// </summary>
        /// <param name="index">index</param>
        public string GetSupplementData(int index)
        {
            string conditionalExpression = "";

            try
            {
                // Exceptions such as an out-of-range index propagate unchanged to the caller.
                conditionalExpression = ((IFXXPropertyDataManagement)m_propertyDataManagement).GetSupplementData(index);
            }
            catch
            {
                throw;
            }

            return conditionalExpression;
        }

        /// <summary>
        /// インデクサ
        /// </summary>
        public StepData this[int index]
        {
            get
            {
                // Only the indexer checks for a missing management object: with none, it returns a
                // new default StepData instead of throwing. The supplement methods would throw
                // NullReferenceException in that case.
                if (m_propertyDataManagement != null)
                {
                    return ((IFXXPropertyDataManagement)m_propertyDataManagement)[index];
                }
                else
                {
                    return new StepData();
                }
            }
        }
    }
}
