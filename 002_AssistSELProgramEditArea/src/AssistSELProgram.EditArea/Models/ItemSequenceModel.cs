/*
 * Holds an ordered, undo-aware collection of diagram items that serves as one branch sequence of a
 * block, and implements ISerializable. GetObjectData stores the whole item list under one name,
 * and also stores each item under a name built from its Id. The deserialization constructor
 * rebuilds the collection from the list entry alone. Both nest-level properties read their level
 * from the block start reached through the first item, so the first element is expected to be an
 * edge item pointing at a BlockStartModel.
 */
using Infragistics.Undo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace EditArea.Models
{
    [Serializable]
    public class ItemSequenceModel : ObservableCollectionExtendedWithUndo<ItemModelBase>, ISerializable
    {

        public ItemSequenceModel() : base() { }
        public ItemSequenceModel(UndoManager undoManager) : base(undoManager) { }

        /// <summary>
        /// The getter returns a new List snapshot on each call, so changes to the returned list do
        /// not affect the collection.
        /// </summary>
        public List<ItemModelBase> SerializeItemList
        {
            get
            {
                return this.ToList<ItemModelBase>();
            }
            set
            {
                // Appends without clearing, so assigning to a non-empty sequence keeps the
                // existing items ahead of the new ones.
                foreach (var i in value)
                {
                    this.Add(i);
                }
            }
        }

        /// <summary>
        /// Uses the parameterless base constructor, so no UndoManager is passed to a deserialized
        /// sequence; items are re-added in their stored order.
        /// </summary>
        public ItemSequenceModel(SerializationInfo info, StreamingContext context) : base()
        {
            List<ItemModelBase> _items = (List<ItemModelBase>)info.GetValue("SerializeItemList", typeof(List<ItemModelBase>));
            foreach (var i in _items)
            {
                this.Add(i);
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("SerializeItemList", this.SerializeItemList, typeof(List<ItemModelBase>));
            if (this.SerializeItemList != null && this.SerializeItemList.Count > 0)
            {
                foreach (var i in this.SerializeItemList)
                {
                    // Each entry name is "SerializeItem" followed by the item's Id, so Id 7 gives
                    // "SerializeItem7"; two items sharing an Id make AddValue throw a
                    // SerializationException.
                    info.AddValue(string.Format("SerializeItem{0}", i.Id), i, typeof(ItemModelBase));
                }
            }
        }

        /// <summary>
        /// 先頭要素から、公開に出ているEdgeItemを探して、BlockEdgeItemプロパティにアクセスして、BlockStartModelに到達。
        /// 存在しなければEXCEPTIONが出る
        /// </summary>
        public int IfAndLoopNestLV
        {
            get
            {
                // An empty sequence makes ElementAt throw ArgumentOutOfRangeException. A first
                // element that is not an ItemSequenceEdgeItemModel, or whose BlockEdgeItem is not
                // a BlockStartModel, causes a NullReferenceException.
                return ((this.ElementAt(0) as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel).IfAndLoopNestLevel;
            }
        }

        /// <summary>
        /// 先頭要素から、公開に出ているEdgeItemを探して、BlockEdgeItemプロパティにアクセスして、BlockStartModelに到達。
        /// 存在しなければEXCEPTIONが出る
        /// </summary>
        public int SelectNestLV
        {
            get
            {
                // Follows the same lookup path and throws the same exceptions as IfAndLoopNestLV,
                // but reads SelectNestLevel.
                return ((this.ElementAt(0) as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel).SelectNestLevel;

            }
        }
    }
}
