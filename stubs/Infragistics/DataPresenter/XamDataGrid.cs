// Stand-in for Infragistics WPF XamDataGrid (Infragistics.Windows.DataPresenter): a control holding one record per
// item of DataSource (rebuilt when that collection changes); its fields are those of the first of FieldLayouts (index =
// position), then, unless FieldLayoutSettings.AutoGenerateFields is false, one per other public property of the items;
// with an active cell, selected cells/fields/records and the events the project handles. Its template shows a row of
// the field labels (a label that is an element is shown itself) over a scrolling GridViewPanelFlat of one
// DataRecordPresenter per record, one CellValuePresenter per cell (columns share their widths); a click on a cell makes
// it the active and only selected cell and starts its edit mode where the field's path names a property with a public
// setter. All records count as in view. Partial, so other files can add the members their callers use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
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
            typeof(XamDataGrid), new PropertyMetadata((d, e) => ((XamDataGrid)d).OnDataSourceChanged(e)));

        private readonly List<DataRecord> records = new List<DataRecord>();
        private Cell activeCell;
        private GridViewPanelFlat panel;
        private Grid labels;
        private bool drawPending;

        static XamDataGrid()
        {
            var labels = new FrameworkElementFactory(typeof(ScrollViewer), "PART_LabelScroll");
            labels.SetValue(DockPanel.DockProperty, Dock.Top);
            labels.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
            labels.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
            labels.AppendChild(new FrameworkElementFactory(typeof(Grid), "PART_Labels"));
            var rows = new FrameworkElementFactory(typeof(GridViewPanelFlat), "PART_Records");
            var scroll = new FrameworkElementFactory(typeof(ScrollViewer), "PART_Scroll");
            scroll.SetValue(ScrollViewer.CanContentScrollProperty, true);
            scroll.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            scroll.AppendChild(rows);
            var root = new FrameworkElementFactory(typeof(DockPanel));
            root.SetValue(Grid.IsSharedSizeScopeProperty, true);
            root.AppendChild(labels);
            root.AppendChild(scroll);
            TemplateProperty.OverrideMetadata(typeof(XamDataGrid),
                new FrameworkPropertyMetadata(new ControlTemplate(typeof(XamDataGrid)) { VisualTree = root }));
        }

        public XamDataGrid()
        {
            SelectedItems = new SelectedItemsCollection(this);
            Loaded += (s, e) => CellsInViewChanged?.Invoke(this, new CellsInViewChangedEventArgs());
        }

        public IEnumerable DataSource { get => (IEnumerable)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }

        public ObservableCollection<FieldLayout> FieldLayouts { get; } = new ObservableCollection<FieldLayout>();

        public FieldLayoutSettings FieldLayoutSettings { get; set; } = new FieldLayoutSettings();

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

        /// <summary>The scrolling panel of the records.</summary>
        public IScrollInfo ScrollInfo => panel;

        public IList<DataRecord> ViewableRecords => records;

        public Record[] GetRecordsInView(bool includeNestedRecords) => records.ToArray<Record>();

        public bool BringCellIntoView(Cell cell) => cell != null;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            panel = GetTemplateChild("PART_Records") as GridViewPanelFlat;
            labels = GetTemplateChild("PART_Labels") as Grid;
            if (GetTemplateChild("PART_Scroll") is ScrollViewer scroll && GetTemplateChild("PART_LabelScroll") is ScrollViewer labelScroll)
                scroll.ScrollChanged += (s, e) => { if (e.OriginalSource == scroll) labelScroll.ScrollToHorizontalOffset(e.HorizontalOffset); };
            Draw();
        }

        internal void OnSelectionChanged()
        {
            foreach (var presenter in presenters.Values)
            {
                if (presenter.IsSelected) presenter.Editor.Background = presenter.Background = SystemColors.HighlightBrush;
                else { presenter.Editor.ClearValue(BackgroundProperty); presenter.ClearValue(BackgroundProperty); }
            }
            SelectedItemsChanged?.Invoke(this, new SelectedItemsChangedEventArgs());
        }

        /// <summary>A click on a cell: it becomes the active and only selected cell, then edits where it may.</summary>
        internal void OnCellClicked(Cell cell)
        {
            foreach (var other in SelectedItems.Cells.Where(c => c != cell)) other.IsSelected = false;
            foreach (var record in SelectedItems.Records) record.IsSelected = false;
            cell.IsActive = true;
            if (!cell.IsActive) return;
            cell.IsSelected = true;
            if (cell.Field.AllowEdit(cell.Record.DataItem)) CellValuePresenter.FromCell(cell).Editor.StartEditMode();
        }

        private void OnDataSourceChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is INotifyCollectionChanged oldSource) CollectionChangedEventManager.RemoveHandler(oldSource, OnDataSourceCollectionChanged);
            if (e.NewValue is INotifyCollectionChanged newSource) CollectionChangedEventManager.AddHandler(newSource, OnDataSourceCollectionChanged);
            OnDataSourceChanged();
        }

        private void OnDataSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => OnDataSourceChanged();

        private void OnDataSourceChanged()
        {
            records.Clear();
            presenters.Clear();
            activeCell = null;
            List<Field> fields = null;
            var index = 0;
            foreach (var item in DataSource ?? new object[0])
            {
                fields = fields ?? CreateFields(item);
                records.Add(new DataRecord(this, item, index++, fields));
            }
            Draw();
            CellsInViewChanged?.Invoke(this, new CellsInViewChangedEventArgs());
        }

        /// <summary>The fields of the records: those of the declared field layout, then one per other public property of
        /// the first item unless AutoGenerateFields is false; the index of each is its position.</summary>
        private List<Field> CreateFields(object item)
        {
            var fields = FieldLayouts.FirstOrDefault()?.Fields.ToList() ?? new List<Field>();
            if (FieldLayoutSettings.AutoGenerateFields)
            {
                fields.AddRange(item.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0 && fields.All(f => f.Name != p.Name))
                    .Select(p => new Field(p)).ToList());
            }
            for (var i = 0; i < fields.Count; i++) fields[i].Attach(this, i);
            return fields;
        }

        /// <summary>Draws the records once the current changes are done (a refilled collection is drawn once).</summary>
        private void Draw()
        {
            if (panel == null || drawPending) return;
            drawPending = true;
            Dispatcher.BeginInvoke((Action)(() =>
            {
                drawPending = false;
                panel.Children.Clear();
                labels.Children.Clear();
                labels.ColumnDefinitions.Clear();
                foreach (var field in records.FirstOrDefault()?.Cells.Select(c => c.Field) ?? Enumerable.Empty<Field>())
                {
                    var label = field.Label as UIElement ?? new TextBlock { Text = Convert.ToString(field.Label ?? field.Name) };
                    if (LogicalTreeHelper.GetParent(label) is Border drawn) drawn.Child = null;
                    DataRecordPresenter.AddToColumn(labels, field, new Border
                        { Child = label, Padding = new Thickness(2, 1, 2, 1), BorderThickness = new Thickness(0, 0, 1, 1),
                          BorderBrush = SystemColors.ControlDarkBrush });
                }
                foreach (var record in records) panel.Children.Add(new DataRecordPresenter(record));
            }));
        }
    }

    public class FieldLayoutSettings
    {
        /// <summary>Whether the grid adds a field for each public property no declared field names.</summary>
        public bool AutoGenerateFields { get; set; } = true;
    }
}
