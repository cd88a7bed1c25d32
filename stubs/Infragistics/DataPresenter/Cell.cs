// Stand-in for Infragistics WPF DataPresenter Cell and Field: a cell is one field (property) of a record's data item.
// Partial, so other files can add the members their callers use.
using System.Reflection;

namespace Infragistics.Windows.DataPresenter
{
    public partial class Field
    {
        private readonly XamDataGrid grid;
        private readonly PropertyInfo property;
        private bool isSelected;

        internal Field(XamDataGrid grid, PropertyInfo property, int index) { this.grid = grid; this.property = property; Index = index; }

        public int Index { get; }

        public string Name => property.Name;

        public bool IsSelected
        {
            get => isSelected;
            set { if (isSelected != value) { isSelected = value; grid.SelectedItems.Update(this, value); } }
        }

        internal object GetValue(object dataItem) => property.GetValue(dataItem);
    }

    public partial class Cell
    {
        private readonly XamDataGrid grid;
        private bool isSelected;

        internal Cell(XamDataGrid grid, DataRecord record, Field field) { this.grid = grid; Record = record; Field = field; }

        public DataRecord Record { get; }

        public Field Field { get; }

        public object Value => Field.GetValue(Record.DataItem);

        public bool IsSelected
        {
            get => isSelected;
            set { if (isSelected != value) { isSelected = value; grid.SelectedItems.Update(this, value); } }
        }

        public bool IsActive
        {
            get => grid.ActiveCell == this;
            set
            {
                if (value) grid.ActiveCell = this;
                else if (grid.ActiveCell == this) grid.ActiveCell = null;
            }
        }
    }
}
