// Stands in for Infragistics.Undo.ObservableCollectionExtendedWithUndo<T>: an observable collection whose
// inserts, removals, replacements and moves are recorded in its UndoManager, plus the range methods callers use.
// Changes are undone last-first, so each is undone at the position it was made (an item may stand twice meanwhile).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Infragistics.Undo
{
    [Serializable]
    public class ObservableCollectionExtendedWithUndo<T> : ObservableCollection<T>
    {
        private UndoManager _undoManager;

        public ObservableCollectionExtendedWithUndo() { }

        public ObservableCollectionExtendedWithUndo(UndoManager undoManager) { _undoManager = undoManager; }

        public ObservableCollectionExtendedWithUndo(IEnumerable<T> items, UndoManager undoManager) : this(undoManager)
        {
            foreach (var item in items) Items.Add(item);
        }

        public UndoManager UndoManager
        {
            get { return _undoManager; }
            set { _undoManager = value; }
        }

        public void AddRange(IEnumerable<T> items) => InsertRange(Count, items);

        public void InsertRange(int index, IEnumerable<T> items)
        {
            foreach (var item in items.ToList()) Insert(index++, item);
        }

        public void RemoveRange(int index, int count)
        {
            for (int i = 0; i < count; i++) RemoveAt(index + count - 1 - i);
        }

        private void Record(Func<bool> undo, Func<bool> redo)
        {
            if (_undoManager == null || _undoManager.IsSuspended) return;
            _undoManager.AddChange(null, null, undo, redo);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Record(() => { RemoveAt(index); return true; }, () => { Insert(index, item); return true; });
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            Record(() => { Insert(index, item); return true; }, () => { RemoveAt(index); return true; });
        }

        protected override void SetItem(int index, T item)
        {
            var old = this[index];
            base.SetItem(index, item);
            Record(() => { this[index] = old; return true; }, () => { this[index] = item; return true; });
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            base.MoveItem(oldIndex, newIndex);
            Record(() => { Move(newIndex, oldIndex); return true; }, () => { Move(oldIndex, newIndex); return true; });
        }

        protected override void ClearItems()
        {
            var old = this.ToList();
            base.ClearItems();
            if (old.Count > 0) Record(() => { AddRange(old); return true; }, () => { Clear(); return true; });
        }
    }
}
