/*
 * A marker item placed at the start or end of each branch sequence. It records which block edge it
 * belongs to and its branch number. It is serializable, but only the branch number is added beyond
 * the base data.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Infragistics.Undo;

namespace EditArea.Models
{
    /// <summary>
    /// block情報を保持するアイテムモデルクラス
    /// </summary>
    [System.Serializable()]
    public class ItemSequenceEdgeItemModel : ItemModelBase, ISerializable
    {
        /// <summary>
        /// Branch index in the owning block, starting at 0 as assigned by AddBranches.
        /// </summary>
        private int _myBranchNumber;
        /// <summary>
        /// ブロックの何ブランチ目のものか
        /// </summary>
        public int MyBranchNumber
        {
            get { return _myBranchNumber; }
            set { _myBranchNumber = value; }
        }

        /// <summary>
        /// ブロックの情報
        /// </summary>
        private ItemModelBase _blockEdgeItem;
        /// <summary>
        /// Not written to XML, and also not stored by GetObjectData.
        /// </summary>
        [XmlIgnore]
        public ItemModelBase BlockEdgeItem
        {
            get { return _blockEdgeItem; }
            set { _blockEdgeItem = value; }
        }

        private ItemSequenceEdgeItemModel()
        {
        }
        /// <summary>
        /// Overrides the base GUID with a plain auto-property on this class.
        /// </summary>
        public override System.Guid ItemGUID
        {
            get;
            set;
        }
        /// <summary>
        /// An empty override, so renewing GUIDs leaves edge items unchanged.
        /// </summary>
        public override void RenewGUID() { }
        /// <summary>
        /// ブロックの開始/終了情報を持つシーケンス端のオブジェクトを作る
        /// </summary>
        /// <param name="blockStartItem"></param>
        /// <param name="branchNumber"></param>
        public ItemSequenceEdgeItemModel(BlockStartModel blockStartItem, int branchNumber) : base(null)
        {
            // Passes null to the base constructor and marks the item as sequence management.
            MyBranchNumber = branchNumber;
            _blockEdgeItem = blockStartItem;
            ItemCategory = ItemCategories.SequenceManagement;
        }
        /// <summary>
        /// Same setup as the start overload, but the edge points at the block's end item.
        /// </summary>
        public ItemSequenceEdgeItemModel(BlockEndModel blockEndItem, int branchNumber) : base(null)
        {
            MyBranchNumber = branchNumber;
            _blockEdgeItem = blockEndItem;
            ItemCategory = ItemCategories.SequenceManagement;
        }
        /// <summary>
        /// Declared with new rather than override. Because the class lists ISerializable itself,
        /// serializer calls through the interface reach this method, which adds the branch number.
        /// </summary>
        public new void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("_myBranchNumber", _myBranchNumber, typeof(int));
        }
        /// <summary>
        /// Restores only the branch number. _blockEdgeItem is left null after deserialization.
        /// </summary>
        public ItemSequenceEdgeItemModel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _myBranchNumber = (int)info.GetValue("_myBranchNumber", typeof(int));
        }
    }
}
