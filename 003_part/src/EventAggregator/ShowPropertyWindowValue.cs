/*
 * Same shape as ShowPropertyDialogValue, but undoManager is optional and defaults to null, so
 * UndoManager is null whenever only items are passed. Items stays publicly settable; UndoManager
 * is fixed after construction.
 */
using Infragistics.Undo;
using System.Collections.Generic;

namespace EventAggregator
{
    public class ShowPropertyWindowValue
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
        public ShowPropertyWindowValue(List<object> items, UndoManager undoManager = null)
        {
            Items = items;
            UndoManager = undoManager;
        }
    }
}
