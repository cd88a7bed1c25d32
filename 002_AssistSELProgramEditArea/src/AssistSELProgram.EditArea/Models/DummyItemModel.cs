/*
 * Serializable placeholder item sized 1 by 1, flagged when it was made for a leave connector. It
 * replaces the base's GUID property with a plain auto-property and turns RenewGUID into a no-op.
 * It stores the flag alongside the base item data under the key "IsLeavConnectorDummy".
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Infragistics.Undo;

namespace EditArea.Models
{
    /// <summary>
    /// ダミーアイテムのモデル
    /// </summary>
    /// 

    [Serializable]
    public class DummyItemModel : ItemModelBase, ISerializable
    {
        public bool IsLeavConnectorDummy { get; private set; }

        #region オーバーライド(シリアライズ対象外)
        /// <summary>
        /// ダミーアイテムの生成/結果取得に伴ってアイテムのGUID参照が発生しうるが
        /// シリアライズ時に同値性を要求しないように　注意：IgnoreDataMemberは使えない
        /// </summary>
        public override Guid ItemGUID
        {
            get;
            set;
        }

        /// <summary>
        /// Does nothing, so a dummy keeps whatever GUID it was given even when GUIDs are renewed.
        /// </summary>
        public override void RenewGUID()
        {
            /* No Operation */
        }
        #endregion

        /// <summary>
        /// プライベートコンストラクタ
        /// シリアライザ要件判定で必要になるデフォルトのコンストラクタ
        /// </summary>
        private DummyItemModel()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DummyItemModel(bool IsLeavConnectorDummy, UndoManager undoManager)
            :base(undoManager)
        {
            this.ItemCategory = ItemCategories.DummyItem;
            this.Width = 1;
            this.Height = 1;
            // Set only by the constructors, since the setter is private.
            this.IsLeavConnectorDummy = IsLeavConnectorDummy;
        }

        /// <summary>
        /// シリアライズ用メソッド
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("IsLeavConnectorDummy", IsLeavConnectorDummy);
        }

        /// <summary>
        /// シリアライズ用コンストラクタ
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public DummyItemModel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Category and size are set here rather than read from info, matching the regular
            // constructor.
            this.IsLeavConnectorDummy = info.GetBoolean("IsLeavConnectorDummy");
            this.ItemCategory = ItemCategories.DummyItem;
            this.Width = 1;
            this.Height = 1;
        }
    }
}
