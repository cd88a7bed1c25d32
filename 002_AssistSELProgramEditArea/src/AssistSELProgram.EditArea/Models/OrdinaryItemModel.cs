/*
 * Defines the ordinary item kind: every constructor sets the category to Ordinary and the size to
 * 1 by 1. The two creating constructors also assign a fresh GUID, while the deserialization
 * constructor assigns none. Items whose ItemType is "EXSR" call GenerateAnnotation when built by
 * the protected constructor, and again each time they are serialized.
 */
using Infragistics.Undo;
using System;
using System.Runtime.Serialization;

namespace EditArea.Models
{
    [Serializable]
    public class OrdinaryItemModel : ItemModelBase, ISerializable
    {
        //アノテーションは通常の図形に付与する
        protected OrdinaryItemModel() : base()
        {
            this.ItemCategory = ItemModelBase.ItemCategories.Ordinary;
            this.Width = 1;
            this.Height = 1;
            this.ItemGUID = System.Guid.NewGuid();
            // ItemType here is whatever the base parameterless constructor left it as, since this
            // constructor sets no type of its own.
            if (this.ItemType == "EXSR")
            {
                this.GenerateAnnotation();
            }

        }
        public OrdinaryItemModel(string itemType, UndoManager undoManager) : base(itemType, undoManager)
        {
            this.ItemCategory = ItemModelBase.ItemCategories.Ordinary;
            this.Width = 1;
            this.Height = 1;
            this.ItemGUID = System.Guid.NewGuid();
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Runs after the base data has been written, so GenerateAnnotation acts on the live
            // object as a side effect of serialization.
            if (this.ItemType == "EXSR")
            {
                this.GenerateAnnotation();
            }
        }

        /// <summary>
        /// Unlike the other constructors, this one does not assign ItemGUID.
        /// </summary>
        public OrdinaryItemModel(SerializationInfo info, StreamingContext context) : base(info, context)
        {


            this.ItemCategory = ItemModelBase.ItemCategories.Ordinary;
            this.Width = 1;
            this.Height = 1;

        }
    }
}
