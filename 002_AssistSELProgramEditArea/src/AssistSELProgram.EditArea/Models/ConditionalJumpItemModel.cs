/*
 * Model for a conditional jump item in the flowchart, either an iterate jump back to a label or a
 * leave that exits the loop. The jump type is stored with the base item data through
 * ISerializable. Every change of JumpType, and each constructor, regenerates the annotation by
 * asking the attached ITER or LEAV property instance to rebuild its supplement data.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Fenrorex.Sel.Property;
using Infragistics.Undo;

namespace EditArea.Models
{
    /// <summary>
    /// 条件付きジャンプアイテムのモデル
    /// </summary>
    /// 

    [Serializable]
    public class ConditionalJumpItemModel : ItemModelBase, ISerializable
    {
        public enum JumpItemTypes
        {
            /// <summary> 繰り返し命令(ラベル位置へジャンプ) </summary>
            Iterate,
            /// <summary> 繰り返しを抜ける(次ステップへ) </summary>
            Leave
        }
        /// <summary>現在設定されているジャンプアイテムの種類</summary>
        public JumpItemTypes JumpType { get { return _jumpType; } set { _jumpType = value; GenerateAnnotation(); } }
        /// <summary>
        /// Backing field for JumpType; because the enum's first member is Iterate, an item built by
        /// the private constructor starts as Iterate.
        /// </summary>
        private JumpItemTypes _jumpType;

        /// <summary>
        /// シリアライズ用のデフォルトコンストラクタ
        /// </summary>
        private ConditionalJumpItemModel()
        {
            // Nameの置き換え有効化（名称に%PROC%を置換する）
            GenerateAnnotation();
        }

        /// <summary>
        /// PUBLIC
        /// コンストラクタ
        /// </summary>
        public ConditionalJumpItemModel(JumpItemTypes type, string itemType, UndoManager undoManager)
            : base(itemType, undoManager)
        {
            this.Height = 1;
            this.ItemCategory = ItemCategories.ConditionalJump;
            // Goes through the setter, so the annotation is already generated here, before
            // ItemGUID is assigned.
            this.JumpType = type;
            this.ItemGUID = System.Guid.NewGuid();

            // Nameの置き換え有効化（名称に%PROC%を置換する）
            GenerateAnnotation();
        }

        /// <summary>
        /// PUBLIC
        /// シリアライズ用メソッド
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Stored under the key "_jumpType", which the deserialization constructor reads back
            // with the same enum type.
            info.AddValue("_jumpType", JumpType, typeof(ConditionalJumpItemModel.JumpItemTypes));
        }

        /// <summary>
        /// PUBLIC
        /// デシリアライズ用メソッド
        /// </summary>
        public ConditionalJumpItemModel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Height and category are set here rather than read from info.
            this.Height = 1;
            this.ItemCategory = ItemCategories.ConditionalJump;
            this.JumpType = (JumpItemTypes)info.GetValue("_jumpType",typeof(ConditionalJumpItemModel.JumpItemTypes));
            // Nameの置き換え有効化（名称に%PROC%を置換する）
            this.GenerateAnnotation();
        }

        /// <summary>
        /// アイテム情報にアノテーションを付加する
        /// 条件付きジャンプ命令アイテムは%INSTRP%
        /// </summary>
        protected override void GenerateAnnotation()
        {
            // Each case acts only when ItemInstance already has the matching property type; a null
            // instance or a mismatched type leaves the item unchanged.
            switch (this.JumpType)
            {
                case JumpItemTypes.Iterate:
                    // アイテム生成直後そもそもアイテムインスタンスがなければ処理しない
                    if (this.ItemInstance is ITERItem)
                    {
                        (this.ItemInstance as ITERItem).GenerateSupplementData();
                    }
                    break;
                case JumpItemTypes.Leave:
                    if (this.ItemInstance is LEAVItem)
                    {
                        (this.ItemInstance as LEAVItem).GenerateSupplementData();
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
