/*
 * One category of the item list: a category name plus the item names under it, filled by
 * XmlSerializer in GenerateItemData.GetItemContentsData.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;


namespace Fenrorex.Sel.Property
{
    [DataContract]
    public class ItemContentsData
    {
        #region プライベート変数
        /// <summary>
        /// Starts as an empty string rather than null, so a category whose XML has no CategoryName
        /// element reads back as empty.
        /// </summary>
        private string m_categoryName = string.Empty;
        private Collection<string> m_itemNameList;
        #endregion

        #region Xmlプロパティ
        /// <summary>
        /// 項目分類
        /// </summary>
        [DataMember(Name = "CategoryName")]
        public string CategoryName
        {
            get
            {
                return m_categoryName;
            }
            set
            {
                m_categoryName = value;
            }
        }
        /// <summary>
        /// 項目一覧
        /// </summary>
        [DataMember(Name = "ItemNameList")]
        public Collection<string> ItemNameList
        {
            get
            {
                return m_itemNameList;
            }
            set
            {
                m_itemNameList = value;
            }
        }
        #endregion
    }
}
