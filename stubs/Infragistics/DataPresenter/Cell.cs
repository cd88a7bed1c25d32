// Stand-in for Infragistics WPF DataPresenter Cell, Field and UnboundField: a cell is one field of a record's data item;
// a field shows the item's property named Name (declared in XAML or generated), an unbound field the value at its
// BindingPath (none: no value). Partial, so other files can add the members their callers use.
using System.Reflection;
using System.Windows;
using System.Windows.Data;

namespace Infragistics.Windows.DataPresenter
{
    public partial class Field
    {
        private static readonly DependencyProperty PathValueProperty = DependencyProperty.RegisterAttached("PathValue", typeof(object), typeof(Field));
        private XamDataGrid grid;
        private readonly PropertyInfo property;
        private bool isSelected;

        public Field() { }

        /// <summary>A generated field: one public property of the items.</summary>
        internal Field(PropertyInfo property) { this.property = property; Name = property.Name; }

        public int Index { get; private set; }

        public string Name { get; set; }

        public object Label { get; set; }

        /// <summary>The path of the cell values in a data item: the property named Name.</summary>
        internal virtual PropertyPath Path => new PropertyPath(Name);

        public bool IsSelected
        {
            get => isSelected;
            set { if (isSelected != value) { isSelected = value; grid.SelectedItems.Update(this, value); } }
        }

        /// <summary>Makes the field the one at the index of a grid's records.</summary>
        internal void Attach(XamDataGrid grid, int index) { this.grid = grid; Index = index; }

        /// <summary>The property of a data item that the path names, if it names one (a path through an indexer or
        /// several properties names none).</summary>
        internal PropertyInfo GetProperty(object dataItem) => property ?? (Path == null ? null : dataItem?.GetType().GetProperty(Path.Path));

        internal object GetValue(object dataItem)
        {
            var target = GetProperty(dataItem);
            if (target != null || Path == null) return target?.GetValue(dataItem);
            var probe = new DependencyObject();
            BindingOperations.SetBinding(probe, PathValueProperty, new Binding { Path = Path, Source = dataItem, Mode = BindingMode.OneTime });
            return probe.GetValue(PathValueProperty);
        }
    }

    public class UnboundField : Field
    {
        public PropertyPath BindingPath { get; set; }

        internal override PropertyPath Path => BindingPath;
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
