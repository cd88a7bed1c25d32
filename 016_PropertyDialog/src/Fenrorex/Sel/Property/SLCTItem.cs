/*
 * Wraps SLCTPropertyDataManagement for the SLCT block by casting the shared
 * m_propertyDataManagement. It forwards supplement-data calls, step lookup by index and the branch
 * count, and it opens the property dialog for the block's user items. A successful dialog writes
 * the edited data back into the management object and marks its setting complete.
 */
using System.Collections.ObjectModel;

using Fenrorex.Sel.SelFunctionBlock;



namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// SLCT処理装置用プロパティデータ
    /// </summary>
    public sealed class SLCTItem : BasePropertyItem
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dataManagement">SELファンクションブロック管理情報</param>
        /// <param name="propertyDataManagement">SLCT処理装置用プロパティデータ管理情報</param>
        /// <param name="itemName">アイテム名</param>
        public SLCTItem(Fenrorex.Common.SelFunctionBlock.DataManagement dataManagement, BasePropertyDataManagement propertyDataManagement, string itemName) : base(dataManagement, propertyDataManagement, itemName)
        {
        }

        /// <summary>
        /// 補足データを生成
        /// </summary>
        public void GenerateSupplementData()
        {
            ((SLCTPropertyDataManagement)m_propertyDataManagement).GenerateSupplementData();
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
                // A bad index or other failure in the lookup reaches the caller unchanged.
                conditionalExpression = ((SLCTPropertyDataManagement)m_propertyDataManagement).GetSupplementData(index);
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
                // With no management object, a new default StepData is returned instead of
                // throwing.
                if (m_propertyDataManagement != null)
                {
                    return ((SLCTPropertyDataManagement)m_propertyDataManagement)[index];
                }
                else
                {
                    return new StepData();
                }
            }
        }

        /// <summary>
        /// ダイアログ（ユーザー項目）を表示
        /// </summary>
        /// <returns>true…完了、false…未完了</returns>
        public bool DisplayDialogUserItem()
        {
            bool result = false;
            Collection<PropertyData> propertyData = new Collection<PropertyData>();

            // プロパティダイアログ表示
            propertyData = DisplayPropertyDialog.DisplayDialog("SLTU", m_propertyDataManagement.GetPropertyData(), m_propertyDataManagement.TypeController, m_dataManagement);

            if (propertyData != null)
            {
                // プロパティデータとプロパティダイアログで編集したデータを格納
                m_propertyDataManagement.SetPropertyData(propertyData);
                // 設定完了
                m_propertyDataManagement.IsConpletedSetting = true;

                // 終了
                result = true;
            }

            return result;
        }

        /// <summary>
        /// 条件式の数
        /// </summary>
        public int QuantityBranches
        {
            // The count is held by the management object, and both accessors forward to
            // GetQuantityBranches and SetQuantityBranches without any check of their own.
            get { return ((SLCTPropertyDataManagement)m_propertyDataManagement).GetQuantityBranches(); }
            set { ((SLCTPropertyDataManagement)m_propertyDataManagement).SetQuantityBranches(value); }
        }
    }
}
