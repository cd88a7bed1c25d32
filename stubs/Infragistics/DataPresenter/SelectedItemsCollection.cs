// Stand-in for Infragistics WPF DataPresenter SelectedItemsCollection: the selected cells, fields and records of a grid
// (enumerating it gives all of them). Partial, so other files can add the members their callers use.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Windows.DataPresenter
{
    public partial class SelectedItemsCollection : IEnumerable
    {
        private readonly XamDataGrid grid;
        private readonly List<Cell> cells = new List<Cell>();
        private readonly List<Field> fields = new List<Field>();
        private readonly List<Record> records = new List<Record>();

        internal SelectedItemsCollection(XamDataGrid grid) { this.grid = grid; }

        public IList<Cell> Cells => cells.ToList();

        public IList<Field> Fields => fields.ToList();

        public IList<Record> Records => records.ToList();

        internal void Update<T>(T item, bool selected)
        {
            var list = item is Cell ? (IList)cells : item is Field ? (IList)fields : records;
            if (selected) list.Add(item); else list.Remove(item);
            grid.OnSelectionChanged();
        }

        public IEnumerator GetEnumerator() => cells.Cast<object>().Concat(fields).Concat(records).ToList().GetEnumerator();
    }
}
