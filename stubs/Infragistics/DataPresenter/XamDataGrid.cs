// Stand-in for Infragistics WPF XamDataGrid (Infragistics.Windows.DataPresenter): a plain control holding one record per
// item of DataSource and one field per public property of the items (as with AutoGenerateFields), with an active cell,
// selected cells/fields/records and the events the project handles. It draws no grid; all records count as in view.
// Partial, so other files can add the members their callers use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using Infragistics.Windows.DataPresenter.Events;

[assembly: XmlnsDefinition("http://infragistics.com/DataPresenter", "Infragistics.Windows.DataPresenter")]

namespace Infragistics.Windows.DataPresenter
{
    public partial class XamDataGrid : Control
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource", typeof(IEnumerable),
            typeof(XamDataGrid), new PropertyMetadata((d, e) => ((XamDataGrid)d).OnDataSourceChanged()));

        private readonly List<DataRecord> records = new List<DataRecord>();
        private Cell activeCell;

        public XamDataGrid()
        {
            SelectedItems = new SelectedItemsCollection(this);
            Loaded += (s, e) => CellsInViewChanged?.Invoke(this, new CellsInViewChangedEventArgs());
        }

        public IEnumerable DataSource { get => (IEnumerable)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }

        public event EventHandler<SelectedItemsChangedEventArgs> SelectedItemsChanged;
        public event EventHandler<CellActivatingEventArgs> CellActivating;
        public event EventHandler<CellsInViewChangedEventArgs> CellsInViewChanged;

        public SelectedItemsCollection SelectedItems { get; }

        /// <summary>The data items of the selected records, or of the records holding selected cells.</summary>
        public object[] SelectedDataItems => SelectedItems.Records.Concat(SelectedItems.Cells.Select(c => c.Record))
            .Distinct().OfType<DataRecord>().Select(r => r.DataItem).ToArray();

        /// <summary>The cell with the focus; setting it raises CellActivating (which may cancel).</summary>
        public Cell ActiveCell
        {
            get => activeCell;
            set
            {
                if (value != null)
                {
                    var args = new CellActivatingEventArgs(value);
                    CellActivating?.Invoke(this, args);
                    if (args.Cancel) return;
                }
                activeCell = value;
            }
        }

        /// <summary>The scrolling panel (none in this stand-in).</summary>
        public IScrollInfo ScrollInfo => null;

        public IList<DataRecord> ViewableRecords => records;

        public Record[] GetRecordsInView(bool includeNestedRecords) => records.ToArray<Record>();

        public bool BringCellIntoView(Cell cell) => cell != null;

        internal void OnSelectionChanged() => SelectedItemsChanged?.Invoke(this, new SelectedItemsChangedEventArgs());

        private void OnDataSourceChanged()
        {
            records.Clear();
            activeCell = null;
            var fields = new List<Field>();
            var index = 0;
            foreach (var item in DataSource ?? new object[0])
            {
                if (fields.Count == 0)
                {
                    fields.AddRange(item.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0)
                        .Select((p, i) => new Field(this, p, i)));
                }
                records.Add(new DataRecord(this, item, index++, fields));
            }
            CellsInViewChanged?.Invoke(this, new CellsInViewChangedEventArgs());
        }
    }
}
