/*
 * Instance of a user-defined item placed in a program, holding a Definition whose block contains
 * the items the instance expands to. Its completeness combines the base flag, whether it is shown
 * in the definition view, and the completeness of every item in that definition. Definition and
 * IsDefinition are serialized alongside the base data, while category and height are restored by
 * the constructors.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Serialization;
using EditArea.Models.InfomationType;
using Infragistics.Undo;

namespace EditArea.Models
{
    /// <summary>
    /// ユーザー定義アイテムインスタンスのモデル
    /// </summary>
    /// 
    
    [Serializable]
    public class UserDefinedItemInstanceModel : OrdinaryItemModel, ISerializable
    {
        protected UserDefinedItemInstanceModel() {
            // シリアライズ用で使用しない

            //ユーザ定義アイテムをインスタンスを生成インタンスを生成
            ItemType = "UDEF";
        }

        public UserDefinedItemInstanceModel(UserDefinedItemModel definition, UndoManager undoManager):
            base("UDEF",undoManager)
        {
            // Used for placed instances: sets the user-defined category, the given definition and
            // a fresh GUID.
            this.ItemCategory = ItemCategories.UserDefinedItem;
            this.Definition = definition;
            this.Height = 1;
            this.ItemGUID = Guid.NewGuid();
        }

        /// <summary>
        /// 定義ビュー専用コンストラクタ
        /// </summary>
        public UserDefinedItemInstanceModel(UndoManager undoManager):
            base("UDEF",undoManager)
        {
            // Unlike the constructor above, this one sets neither ItemCategory nor Definition, so
            // Definition stays null until assigned.
            this.Height = 1;
            this.ItemGUID = Guid.NewGuid();
        }


        /// <summary>
        /// シリアライズ用メソッド
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Definition", Definition);
            info.AddValue("IsDefinition", IsDefinition);
        }
        
        /// <summary>
        /// シリアライズ用コンストラクタ
        /// </summary>
        public UserDefinedItemInstanceModel(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            this.ItemCategory = ItemCategories.UserDefinedItem;
            this.Definition = (UserDefinedItemModel)info.GetValue("Definition", typeof(UserDefinedItemModel));
            // The keys "Definition" and "IsDefinition" must match those written in GetObjectData.
            this.IsDefinition = (bool)info.GetValue("IsDefinition", typeof(bool));
            this.Height = 1;
        }

        /// <summary>
        /// 定義モード時に使われる
        /// 右パネルの表示がユーザ定義アイテムの表示では想定されていない。
        /// 
        /// やっぱりisDefinitionが定義ビューで特別な必要な判定だったら
        /// 上でのユーザー定義アイテムの設定が壊れてしまうのでここにつける。
        /// </summary>
        public bool IsDefinition { get; set; }

        /// <summary>
        /// ユーザー定義アイテムの定義ビュー(ブロック部分の中身)
        /// </summary>
        public UserDefinedItemModel Definition { get; set; }

        [XmlIgnore]
        public Guid ImportExportItemGuid
        {
            get
            {
                // Reads through Definition without a null check, as UserItemId does.
                return this.Definition.DefinitionID;
            }
        }

        /// <summary>
        /// ユーザーアイテム定義番号
        /// </summary>
        [XmlIgnore]
        public int UserItemId
        {
            get
            {
                return Definition.ProgramId;
            }
        }

        //以下ユーザ定義独自定義
        //DefタブでIsDefinition=true
        public override bool IsItemPropertyCompleted
        {
            get{
                // Example: with the base flag true and all items complete, this still gives false
                // while IsDefinition is true, so an instance in the definition view never reports
                // complete.
                return base.IsItemPropertyCompleted && !IsDefinition && IsAllItemCompleted;
            }
            set
            {
                // The setter only stores the base flag; the getter still combines it with the
                // other two conditions, so reading it back may give false.
                base.IsItemPropertyCompleted = value;
                RaisePropertyChanged("IsItemPropertyCompleted");
            }
        }
        
        [XmlIgnore]
        public bool IsAllItemCompleted {
            get {
                // A missing definition counts as incomplete.
                if (Definition != null)
                {
                    return Definition.IsAllItemPropertyCompleted.Value;
                }
                //デバッグ用　アプリで起こりえるのか不明
                return false;
            }
        }
    }
}
