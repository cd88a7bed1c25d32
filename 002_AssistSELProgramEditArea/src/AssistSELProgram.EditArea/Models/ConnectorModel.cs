/*
 * Model of one connector between two flowchart items, carrying its type, an optional routing
 * sub-type, an offset column, a branch number and an annotation. The from and to items and the
 * branch number go through SetField, which records each real change on the Infragistics
 * UndoManager before raising PropertyChanged. The annotation raises change notification without an
 * undo record, and type, sub-type and offset are plain properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xaml;
using System.Runtime.CompilerServices;
using Prism.Mvvm;
using Infragistics.Undo;

namespace EditArea.Models
{
    /// <summary>
    /// コネクタを保持するクラス
    /// </summary>
    public class ConnectorModel : BindableBase
    {
        /// <summary>
        /// コネクタの接続種別
        /// </summary>
        public enum ConnectorTypes
        {
            /// <summary>通常モード</summary>
            Ordinary,
            /// <summary>IFブロック開始</summary>
            IfStart,
            /// <summary>IFブロック終了</summary>
            IfEnd,
            /// <summary>IFブロッククランク</summary>
            IfCrank,
            /// <summary>選択ブロック開始</summary>
            SelectStart,
            /// <summary>選択ブロック終了</summary>
            SelectEnd,
            /// <summary>選択ブロッククランク</summary>
            SelectCrank,
            /// <summary>繰り返しジャンプ命令</summary>
            IterJump,
            /// <summary>繰り返し抜ける命令</summary>
            LeavJump
        }

        /// <summary>
        /// コネクタ接続サブモード
        /// Ordinary/IterJump以外のコネクタを
        /// 結線側のアイテムからパスを探索するのに使用するフラグ
        /// アイテム表示パーツからコネクタを引くときにも利用
        /// Auto利用の直線部分や矢印先端部分は以下として取り扱う
        /// IfXXXX/SelejtXXXX/LeavXXXXが該当
        /// </summary>
        public enum ConnectorSubTypes
        {
            /// <summary> サブモードなし</summary>
            None,
            IfDownward,
            IfHorizontalOutward,
            IfHorizontalInward,
            SelectDownward,
            SelectHorizontalOutward,
            SelectHorizontalInward,
            IterHorizontalOutward,
            IterUpward,
            IterHorizontalInward,
            LeavHorizontalOutward,
            LeavDownward,
            LeavHorizontalInward
        }

        /// <summary>接続元アイテム</summary>
        public ItemModelBase fromItem { get { return _fromItem; } set { this.SetField(ref _fromItem, value); } }

        private ItemModelBase _fromItem;

        /// <summary>接続先アイテム</summary>
        public ItemModelBase toItem { get { return _toItem; } set { this.SetField(ref _toItem, value); } }

        private ItemModelBase _toItem;

        /// <summary>接続種別</summary>
        public ConnectorTypes ConnectorType { get; private set; }

        /// <summary>コネクタ接続サブモード“IterJump”以外はNoneで構わない</summary>
        public ConnectorSubTypes ConnectorSubType { get; private set; }

        /// <summary>
        /// オフセット列
        /// グリッド単位の相対的位置でIFブロックなどの描画情報を同じにするため
        /// 内部に持っておく。0~3の間
        /// </summary>
        public int Offset { get; set; }

        private int _branchNumber;

        /// <summary>分岐番号</summary>
        public int BranchNumber { get { return _branchNumber; } set { this.SetField(ref _branchNumber, value); } }


        /// <summary>
        /// Annotation uses SetProperty directly, so changing it is not added to the undo history.
        /// </summary>
        private string _annotation;
        /// <summary>コネクタ上に表示するアノテーション文字列</summary>
        public string Annotation { get { return _annotation; } set { this.SetProperty(ref _annotation, value); } }

        /// <summary>
        /// Null is allowed; SetField then skips undo recording and only updates the value and
        /// notifies.
        /// </summary>
        private UndoManager _undoManager;

        /// <summary>
        /// PUBLIC
        /// コンストラクタ
        /// 引数必須にすることでnewで作るときに接続種別を指定しなければならない
        /// もし省略する場合、プロパティ情報の初期値を用意する必要がある
        /// </summary>
        /// <param name="from">接続元</param>
        /// <param name="to">接続先</param>
        /// <param name="type">コネクタ種別</param>
        /// <param name="subtype">コネクタサブ種別</param>
        /// <param name="offset">オフセット列</param>
        /// <param name="branchNumber">分岐番号</param>
        public ConnectorModel(ItemModelBase from, ItemModelBase to,
            ConnectorTypes type, UndoManager undoManager, ConnectorSubTypes subtype = ConnectorSubTypes.None, int offset = 0, int branchNumber = 0)
        {
            // These setters run while _undoManager is still null, so the constructor's initial
            // values never appear as undoable changes.
            this.fromItem = from;
            this.toItem = to;
            this.ConnectorType = type;
            this.ConnectorSubType = subtype;
            this.Offset = offset;
            this.BranchNumber = branchNumber;
            // Assigned last for that reason; moving it above the setters would put the
            // construction itself into the undo history.
            _undoManager = undoManager;
        }

        private bool SetField<T>(ref T member, T newValue,
            [CallerMemberName] string propertyName = null)
        {
            // Equal values return false with no undo entry and no notification; for example,
            // setting BranchNumber to its current value of 2 changes nothing.
            if (EqualityComparer<T>.Default.Equals(member, newValue)) return false;
            // The undo record captures the member's old value before SetProperty overwrites it, so
            // this step must come first.
            if (_undoManager != null)
            {
                //Undo：プロパティ変更
                _undoManager.AddPropertyChange(this, propertyName, member, newValue);
            }
            // The property name comes from CallerMemberName, so it is the name of the calling
            // property, matching the name the undo entry recorded.
            return SetProperty(ref member, newValue, propertyName);
        }

    }
}
