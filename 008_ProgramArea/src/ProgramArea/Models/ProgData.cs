using System.Xml.Serialization;
using static IFRegProtocol.FENROREXProtocol;
using ProgramArea.Interfaces;
using ProgramList.Interface;

namespace ProgramArea.Models
{
    /// <summary>
    /// プログラムを特定する構造体
    /// </summary>
    /// <remarks>
    /// プログラムを特定するための　
    /// プログラム番号　と　コマンド一覧　を
    /// もつ
    ///
    /// 表示の対象かを判断するために
    /// IsSelectedプロパティを持つ
    /// </remarks>
    public class ProgData: IProgList, ITabList
    {
        /// <summary>
        /// 表示順序
        /// </summary>
        private int tabOrder = -1;

        /// <summary>
        /// プログラム番号
        /// </summary>
        private string progNo;

        /// <summary>
        /// プログラムの中身
        /// </summary>
        private string itemData;

        /// <summary>
        /// 読み込まれたプログラムかどうか
        /// </summary>
        private bool isRead;

        /// <summary>
        /// シンボル
        /// </summary>
        private string symbol;

        /// <summary>
        /// 選択されているかどうか
        /// </summary>
        private bool isSelected;

        /// <summary>
        /// プログラムの新規作成がされたかどうか
        /// </summary>
        /// <remarks>
        /// 未使用
        /// </remarks>
        private bool isCreated;

        /// <summary>
        /// 保存する必要がある変更が行われたかどうか
        /// </summary>
        private bool isModified;

        /// <summary>
        /// プログラム番号
        /// </summary>
        public string PrgNo 
        {
            // Used as the key when matching tabs and program-list entries.
            get { return progNo; }
            set { progNo = value; }
        }

        /// <summary>
        /// プログラムの中身
        /// </summary>
        public string ItemData
        {
            get { return itemData; }
            set { itemData = value; }
        }
        
        /// <summary>
        /// 読み込まれたプログラムかどうか
        /// </summary>
        public bool IsRead
        {
            get { return isRead; }
            set { isRead = value; }
        }

        /// <summary>
        /// シンボル
        /// </summary>
        public string Symbol
        {
            get { return symbol; }
            set { symbol = value; }
        }

        /// <summary>
        /// 表示順序
        /// </summary>
        public int TabOrder
        {
            // Starts at -1 until an order is assigned.
            get{ return tabOrder; }
            set{ tabOrder = value; }
        }
    
        /// <summary>
        /// 選択されているかどうか
        /// </summary>
        public bool IsSelected
        {
            // Decides whether this program is the one to display.
            get { return isSelected; }
            set { isSelected = value; }
        }

        /// <summary>
        /// プログラムの新規作成がされたかどうか
        /// </summary>
        public bool IsCreated
        {
            get { return isCreated; }
            set { isCreated = value; }
        }

        /// <summary>
        /// 保存する必要がある変更が行われたかどうか
        /// </summary>
        [XmlIgnore()]
        public bool IsModified
        {
            // XmlIgnore keeps this out of the serialized XML, so an instance read back from XML
            // always starts with IsModified false.
            get { return isModified; }
            set { isModified = value; }
        }
    }
}
