/*
 * Payload for a property dialog: a list of items to show plus an Infragistics UndoManager. Both
 * are stored as the passed references; Items can be replaced later, while UndoManager is fixed
 * after construction.
 */
using Infragistics.Undo;
using System.Collections.Generic;

namespace EventAggregator
{
    public class ShowPropertyDialogValue
    {
        /// <summary>
        /// 表示する項目リスト
        /// </summary>
        public List<object> Items { get; set; }
        /// <summary>
        /// Undoマネージャ
        /// </summary>
        public UndoManager UndoManager { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ShowPropertyDialogValue(List<object> items, UndoManager undoManager)
        {
            Items = items;
            UndoManager = undoManager;
        }
    }
}
