// Stand-in for Infragistics WPF DataPresenter records: Record (index, selection, activation) and DataRecord (a data item
// with one cell per field). Partial, so other files can add the members their callers use.
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Windows.DataPresenter
{
    public partial class Record
    {
        protected readonly XamDataGrid grid;
        private bool isSelected;

        internal Record(XamDataGrid grid, int index) { this.grid = grid; Index = index; }

        public int Index { get; }

        public bool IsSelected
        {
            get => isSelected;
            set { if (isSelected != value) { isSelected = value; grid.SelectedItems.Update(this, value); } }
        }

        public bool IsActive { get; set; }
    }

    public partial class DataRecord : Record
    {
        internal DataRecord(XamDataGrid grid, object dataItem, int index, IEnumerable<Field> fields) : base(grid, index)
        {
            DataItem = dataItem;
            Cells = fields.Select(f => new Cell(grid, this, f)).ToList();
        }

        public object DataItem { get; }

        public IList<Cell> Cells { get; }
    }
}
