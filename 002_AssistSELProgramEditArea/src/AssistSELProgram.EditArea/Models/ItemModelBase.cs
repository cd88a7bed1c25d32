/*
 * Base model for every item placed on a diagram. Setting ItemType creates the item's property
 * instance through GenerateItemData unless the type is listed as having none, and it marks
 * always-complete types as completed. ItemPropertyData and IsItemPropertyCompleted pass through to
 * that instance. Binary serialization goes through GetObjectData and the SerializationInfo
 * constructor, which rebuild the instance from ItemType and then restore its property data;
 * breakpoint, run state and error flags are not written.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using EditArea.Constants;
using EditArea.Interfaces;
using Fenrorex.Sel.Property;
using Infragistics.Undo;
using log4net;
using Prism.Mvvm;
using SelCommon.Models;

namespace EditArea.Models
{
    /// <summary>
    /// ダイアグラムに置かれる全アイテムの基本クラス
    /// アイテムのSEL命令インスタンス（プロパティ）、グリッド座標、入力完了・ブレークポイント・実行状態を保持する
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(UserDefinedItemInstanceModel))]   // user item instances are saved in Prg<n>.xml / .sapa with the other items
    public abstract class ItemModelBase : BindableBase, IDiagramCoordinates, ISerializable
    {
        /// <summary>
        /// Shared by all items; it is the same named logger that Common.Logger hands out.
        /// </summary>
        protected static readonly ILog LOG = Common.Logger.GetLogger();

        /// <summary>アイテムの分類</summary>
        public enum ItemCategories
        {
            Ordinary,
            UserDefinedItem,
            Block,
            ConditionalJump,
            DummyItem,
            SequenceManagement
        }

        /// <summary>実行時のアイテム状態</summary>
        public enum RuntimeState
        {
            NONE,
            EXECUTING,
            PAUSED
        }

        /// <summary>
        /// Neither the deserialization constructor nor the parameterless one sets this, so a copied
        /// or loaded item has no undo manager until SetUndoManager is called.
        /// </summary>
        [NonSerialized]
        protected UndoManager _undoManager;

        private int _id;
        private string _itemType;
        private BasePropertyItem _itemInstance;
        private Guid _itemGUID;
        private int _x, _y, _width, _height;
        private ItemCategories _itemCategory;
        private bool _isItemPropertyCompleted;
        private bool _isBreakPointSet;
        private string _explanation;
        private string _exsrAnnotation;
        private RuntimeState _itemRunState;
        private bool _isProgramError;

        #region コンストラクタ
        protected ItemModelBase() { }

        protected ItemModelBase(UndoManager undoManager)
        {
            _undoManager = undoManager;
        }

        protected ItemModelBase(string itemType, UndoManager undoManager = null) : this(undoManager)
        {
            ItemType = itemType;
        }

        /// <summary>デシリアライズ（深いコピー）用コンストラクタ：SEL命令インスタンスは項目名から作り直してプロパティを戻す</summary>
        protected ItemModelBase(SerializationInfo info, StreamingContext context)
        {
            _id = info.GetInt32("Id");
            // ItemType must be restored before ItemPropertyData, because its setter creates the
            // property instance and the ItemPropertyData setter drops the data when no instance
            // exists.
            ItemType = info.GetString("ItemType");
            _itemGUID = (Guid)info.GetValue("ItemGUID", typeof(Guid));
            _x = info.GetInt32("X");
            _y = info.GetInt32("Y");
            _width = info.GetInt32("Width");
            _height = info.GetInt32("Height");
            _itemCategory = (ItemCategories)info.GetValue("ItemCategory", typeof(ItemCategories));
            _explanation = info.GetString("Explanation");
            _exsrAnnotation = info.GetString("EXSRAnnotation");
            ItemPropertyData = (PropertyData[])info.GetValue("ItemPropertyData", typeof(PropertyData[]));
            // Set after the property data so the completion flag is also pushed into the freshly
            // built property instance.
            IsItemPropertyCompleted = info.GetBoolean("IsItemPropertyCompleted");
        }
        #endregion

        #region プロパティ
        public int Id { get { return _id; } set { SetProperty(ref _id, value); } }

        /// <summary>項目名（BGPD, IFXX, MOVP...）：設定時にSEL命令インスタンスを生成する</summary>
        public string ItemType
        {
            get { return _itemType; }
            // Writes the field directly and raises no PropertyChanged for ItemType. An existing
            // instance is kept when the type changes, so a new ItemType does not replace the
            // property instance.
            set
            {
                _itemType = value;
                if (_itemInstance == null && value != null && !StaticConstants.NoFENROREXInstanceItem.Contains(value))
                {
                    _itemInstance = GenerateItemData.GeneratePropertyItemData(value, StartupData.MasterControllerNumInByte,
                        DataManager.ParameterData.DataManagementInstance);
                }
                // Only ever sets completion to true and never clears a flag that is already set.
                if (value != null && StaticConstants.AlwaysCompletedItem.Contains(value))
                {
                    IsItemPropertyCompleted = true;
                }
            }
        }

        [XmlIgnore]
        public BasePropertyItem ItemInstance { get { return _itemInstance; } set { SetProperty(ref _itemInstance, value); } }

        /// <summary>SEL命令インスタンスのプロパティ（保存・読み込み用）</summary>
        public PropertyData[] ItemPropertyData
        {
            // Null when there is no property instance or it returns no data, and GetObjectData
            // then stores null.
            get { return _itemInstance?.GetPropertyData()?.ToArray(); }
            set
            {
                // With no instance or a null array, the assignment is ignored.
                if (_itemInstance != null && value != null)
                {
                    _itemInstance.SetPropertyData(new Collection<PropertyData>(value.ToList()));
                }
            }
        }

        /// <summary>
        /// Not a notifying property; RenewGUID, and RegisterId with renewGuid true, replace it with
        /// a new random value.
        /// </summary>
        public virtual Guid ItemGUID { get { return _itemGUID; } set { _itemGUID = value; } }

        public virtual void RenewGUID()
        {
            ItemGUID = Guid.NewGuid();
        }

        public int X { get { return _x; } set { SetProperty(ref _x, value); } }
        public int Y { get { return _y; } set { SetProperty(ref _y, value); } }
        public int Width { get { return _width; } set { SetProperty(ref _width, value); } }
        public int Height { get { return _height; } set { SetProperty(ref _height, value); } }

        public ItemCategories ItemCategory { get { return _itemCategory; } set { _itemCategory = value; } }

        /// <summary>プロパティ入力完了（SEL命令インスタンスの設定完了と同期）。SEL命令インスタンスを持たないアイテムは常に完了</summary>
        public virtual bool IsItemPropertyCompleted
        {
            // An item without a property instance reports completed whatever the field holds; for
            // example, field false and instance null gives true.
            get { return _isItemPropertyCompleted || _itemInstance == null; }
            set
            {
                if (_itemInstance != null)
                {
                    // The instance flag is updated before the field, so both agree even when
                    // SetProperty sees no change and raises nothing.
                    _itemInstance.IsConpletedSetting = value;
                }
                SetProperty(ref _isItemPropertyCompleted, value);
            }
        }

        [XmlIgnore]
        public bool IsBreakPointSet { get { return _isBreakPointSet; } set { SetProperty(ref _isBreakPointSet, value); } }

        public string Explanation { get { return _explanation; } set { SetProperty(ref _explanation, value); } }

        public string EXSRAnnotation { get { return _exsrAnnotation; } set { SetProperty(ref _exsrAnnotation, value); } }

        [XmlIgnore]
        public RuntimeState ItemRunState { get { return _itemRunState; } set { SetProperty(ref _itemRunState, value); } }

        /// <summary>実行モードで開き直したタブに実行状態を表示し直す（ItemRunState の変更を通知する）</summary>
        public void InitializeItemRunState() { RaisePropertyChanged(nameof(ItemRunState)); }

        [XmlIgnore]
        public bool IsProgramError { get { return _isProgramError; } set { SetProperty(ref _isProgramError, value); } }
        #endregion

        #region メソッド
        public void SetUndoManager(UndoManager undoManager)
        {
            _undoManager = undoManager;
        }

        /// <summary>IDを採番（辞書の最大ID+1、空なら0）して辞書に登録する</summary>
        public void RegisterId(SortedDictionary<int, ItemModelBase> dict, bool renewGuid = false)
        {
            // SortedDictionary keeps its keys ascending, so Keys.Last() is the largest id: with
            // keys 0, 1 and 4 the new id is 5, and gaps are never reused. Id is set before Add so
            // the key and the item's Id match.
            Id = dict.Count == 0 ? 0 : dict.Keys.Last() + 1;
            dict.Add(Id, this);
            if (renewGuid)
            {
                RenewGUID();
            }
        }

        /// <summary>アイテム情報にアノテーションを付加する（EXSRは呼び出すサブルーチン名）</summary>
        protected virtual void GenerateAnnotation()
        {
            // Only EXSR items get an annotation, and other items keep their EXSRAnnotation.
            // Supplement data is generated before index 0 is read from it.
            if (ItemInstance is EXSRItem)
            {
                (ItemInstance as EXSRItem).GenerateSupplementData();
                EXSRAnnotation = (ItemInstance as EXSRItem).GetSupplementData(0);
            }
        }

        /// <summary>BGSRの補足情報（サブルーチン名）を生成する</summary>
        public void GenerateBgsrSupplementData()
        {
            // ProgramModel.ResizeSubroutine calls this after it sets the subroutine number, so the
            // annotation is built from that number.
            if (ItemInstance is BGSRItem)
            {
                (ItemInstance as BGSRItem).GenerateSupplementData();
                EXSRAnnotation = (ItemInstance as BGSRItem).GetSupplementData(0);
            }
        }

        /// <summary>
        /// An override in a subclass needs to call this base to keep the keys that the
        /// deserialization constructor reads.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Id", _id);
            info.AddValue("ItemType", _itemType);
            info.AddValue("ItemGUID", ItemGUID);
            info.AddValue("X", _x);
            info.AddValue("Y", _y);
            info.AddValue("Width", _width);
            info.AddValue("Height", _height);
            info.AddValue("ItemCategory", _itemCategory);
            info.AddValue("Explanation", _explanation);
            info.AddValue("EXSRAnnotation", _exsrAnnotation);
            info.AddValue("ItemPropertyData", ItemPropertyData);
            // The raw field is saved, not the property, so an item without a property instance
            // keeps its stored flag instead of the getter's forced true.
            info.AddValue("IsItemPropertyCompleted", _isItemPropertyCompleted);
        }
        #endregion
    }
}
