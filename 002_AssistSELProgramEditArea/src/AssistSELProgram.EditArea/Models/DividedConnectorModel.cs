/*
 * Connector variant that adds logical from and to items alongside the drawn endpoints inherited
 * from ConnectorModel. It keeps its own UndoManager reference and its own SetField because the
 * base's are private, so changes to LogicalFrom and LogicalTo are recorded for undo in the same
 * way as the base's endpoints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xaml;
using Prism.Mvvm;
using Infragistics.Undo;
using System.Runtime.CompilerServices;

namespace EditArea.Models
{
    public class DividedConnectorModel: ConnectorModel
    {
        private ItemModelBase _logicalFrom;
        private ItemModelBase _logicalTo;
        private UndoManager _undoManager;
        public ItemModelBase LogicalFrom
        {
            get { return _logicalFrom; }
            // Only code in the same assembly can set it; the constructor does not, so it starts
            // null.
            internal set { this.SetField(ref _logicalFrom, value); }
        }

        public ItemModelBase LogicalTo
        {
            get { return _logicalTo; }
            internal set { this.SetField(ref _logicalTo, value); }
        }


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
        public DividedConnectorModel(ItemModelBase from, ItemModelBase to,
            ConnectorTypes type, UndoManager undoManager, ConnectorSubTypes subtype = ConnectorSubTypes.None, int offset = 0, int branchNumber = 0)
            : base(from,to,type,undoManager, subtype, offset, branchNumber)
        {
            // Set after the base constructor, whose own setters ran with a null manager and so
            // recorded nothing; LogicalFrom and LogicalTo changes are recorded from here on.
            _undoManager = undoManager;
        }

        private bool SetField<T>(ref T member, T newValue,
        [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(member, newValue)) return false;
            if (_undoManager != null)
            {
                //Undo：プロパティ変更
                _undoManager.AddPropertyChange(this, propertyName, member, newValue);
            }
            return SetProperty(ref member, newValue, propertyName);
        }
    }
}
