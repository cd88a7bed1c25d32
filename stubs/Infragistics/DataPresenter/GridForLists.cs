// Stand-in for the Infragistics WPF DataPresenter members the program list (009) and the property window (010) use:
// edit mode of a cell through its CellValuePresenter and a XamTextEditor showing the cell's property (bound to it,
// read-only outside edit mode; EditModeStarting may cancel, the editor losing the focus or Enter ends the edit,
// EditModeEnding may refuse the changes; an accepted edit writes the text into the data item and raises
// DataValueChanged; the editor then shows the property again), the
// active record, the records, the default field layout, field layouts declared in XAML (their fields, a field's label and
// settings: the CellValuePresenter style of its cells), field auto-size (extent in characters), StartEditMode as a
// command, and FilterCell.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Editors;

namespace Infragistics.Windows.DataPresenter
{
    public partial class XamDataGrid
    {
        private readonly Dictionary<Cell, CellValuePresenter> presenters = new Dictionary<Cell, CellValuePresenter>();

        public event EventHandler<EditModeStartingEventArgs> EditModeStarting;
        public event EventHandler<EditModeStartedEventArgs> EditModeStarted;
        public event EventHandler<EditModeEndingEventArgs> EditModeEnding;
        public event EventHandler<EditModeEndedEventArgs> EditModeEnded;
        public event EventHandler<DataValueChangedEventArgs> DataValueChanged;

        /// <summary>The record of the active cell, else the record marked active.</summary>
        public Record ActiveRecord => ActiveCell?.Record ?? records.FirstOrDefault(r => r.IsActive);

        public IList<Record> Records => records.ToList<Record>();

        public FieldLayout DefaultFieldLayout => new FieldLayout(records.FirstOrDefault()?.Cells.Select(c => c.Field));

        internal IEnumerable<DataRecord> DataRecords => records;

        public bool ExecuteCommand(RoutedCommand command)
        {
            if (command != DataPresenterCommands.StartEditMode || ActiveCell == null) return false;
            return CellValuePresenter.FromCell(ActiveCell).Editor.StartEditMode();
        }

        internal CellValuePresenter GetPresenter(Cell cell)
        {
            if (!presenters.TryGetValue(cell, out var presenter)) presenters[cell] = presenter = new CellValuePresenter(this, cell);
            return presenter;
        }

        internal bool OnEditModeStarting(Cell cell)
        {
            var args = new EditModeStartingEventArgs(cell);
            EditModeStarting?.Invoke(this, args);
            return !args.Cancel;
        }

        internal void OnEditModeStarted(Cell cell, ValueEditor editor)
        {
            editor.IsReadOnly = false;
            EditModeStarted?.Invoke(this, new EditModeStartedEventArgs(cell, editor));
        }

        internal bool OnEditModeEnding(Cell cell, ValueEditor editor, bool accept)
        {
            var args = new EditModeEndingEventArgs(cell, editor, accept);
            EditModeEnding?.Invoke(this, args);
            return args.AcceptChanges;
        }

        internal void OnEditModeEnded(Cell cell, ValueEditor editor, bool accepted)
        {
            editor.IsReadOnly = true;
            if (accepted && cell.Field.SetValue(cell.Record.DataItem, editor.Text))
                DataValueChanged?.Invoke(this, new DataValueChangedEventArgs(cell));
            editor.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
            EditModeEnded?.Invoke(this, new EditModeEndedEventArgs(cell, editor, accepted));
        }
    }

    public static class DataPresenterCommands
    {
        public static readonly RoutedCommand StartEditMode = new RoutedCommand("StartEditMode", typeof(DataPresenterCommands));
    }

    public partial class CellValuePresenter
    {
        private readonly Cell cell;

        public CellValuePresenter() { }

        internal CellValuePresenter(XamDataGrid grid, Cell cell)
        {
            this.cell = cell;
            var editor = new XamTextEditor { IsReadOnly = true, ContextMenu = null, BorderThickness = new Thickness(0, 0, 1, 1) };
            if (cell.Field.Path != null) editor.SetBinding(TextBox.TextProperty, new Binding { Path = cell.Field.Path, Source = cell.Record.DataItem, Mode = BindingMode.OneWay });
            editor.CanStartEditMode = e => grid.OnEditModeStarting(cell);
            editor.EditModeStarted += (s, e) => grid.OnEditModeStarted(cell, editor);
            editor.EndingEditMode = accept => grid.OnEditModeEnding(cell, editor, accept);
            editor.EditModeEnded += (s, e) => grid.OnEditModeEnded(cell, editor, e.ChangesAccepted);
            editor.LostKeyboardFocus += (s, e) => editor.EndEditMode(true, false);
            editor.KeyDown += (s, e) => { if (e.Key == Key.Enter) grid.Focus(); };
            AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler((s, e) => grid.OnCellClicked(cell)), true);
            Editor = editor;
            Content = editor;
            DataContext = cell.Record;
            if (cell.Field.Settings.CellValuePresenterStyle != null) Style = cell.Field.Settings.CellValuePresenterStyle;
        }

        public static CellValuePresenter FromCell(Cell cell) => cell == null ? null : cell.Grid.GetPresenter(cell);

        public ValueEditor Editor { get; }

        public DataRecord Record => cell?.Record;

        public Field Field => cell?.Field;

        public bool IsActive => cell != null && cell.IsActive;

        public bool IsSelected { get => cell != null && cell.IsSelected; set { if (cell != null) cell.IsSelected = value; } }

        public bool IsInEditMode => Editor != null && Editor.IsInEditMode;
    }

    public partial class Cell
    {
        internal XamDataGrid Grid => grid;
    }

    public class FilterCell : Cell
    {
        internal FilterCell(XamDataGrid grid, DataRecord record, Field field) : base(grid, record, field) { }
    }

    public class FieldLayout
    {
        public FieldLayout() : this(null) { }

        internal FieldLayout(IEnumerable<Field> fields) { Fields = new ObservableCollection<Field>(fields ?? Enumerable.Empty<Field>()); }

        public ObservableCollection<Field> Fields { get; }
    }

    public class FieldSettings
    {
        public bool? DataValueChangedNotificationsActive { get; set; }

        /// <summary>The style of the field's cells.</summary>
        public Style CellValuePresenterStyle { get; set; }
    }

    [Flags]
    public enum FieldAutoSizeOptions { None = 0, Label = 1, DataCells = 2, All = Label | DataCells }

    public enum FieldAutoSizeScope { Default, ViewableRecords, RecordsInView, AllRecords }

    public partial class Field
    {
        public FieldSettings Settings { get; set; } = new FieldSettings();

        /// <summary>The width (in characters) set by PerformAutoSize.</summary>
        public double? Width { get; private set; }

        /// <summary>The widest label or cell text of the field, in characters (every record counts as in view).</summary>
        public double CalculateAutoSizeExtent(FieldAutoSizeOptions options, FieldAutoSizeScope scope)
        {
            var extent = options.HasFlag(FieldAutoSizeOptions.Label) ? Convert.ToString(Label ?? Name).Length : 0;
            if (options.HasFlag(FieldAutoSizeOptions.DataCells))
                extent = grid.DataRecords.Select(r => Convert.ToString(GetValue(r.DataItem)).Length).Concat(new[] { extent }).Max();
            return extent;
        }

        public void PerformAutoSize(FieldAutoSizeOptions options, FieldAutoSizeScope scope) => Width = CalculateAutoSizeExtent(options, scope);

        /// <summary>Whether a click edits the field's cell of a data item: its path names a property with a public setter.</summary>
        internal bool AllowEdit(object dataItem) => GetProperty(dataItem)?.GetSetMethod() != null;

        /// <summary>Writes an edited text into the data item (converted to the property type); false if read-only.</summary>
        internal bool SetValue(object dataItem, string text)
        {
            var property = GetProperty(dataItem);
            if (property == null || !property.CanWrite) return false;
            var converter = TypeDescriptor.GetConverter(property.PropertyType);
            property.SetValue(dataItem, property.PropertyType == typeof(object) ? text : converter.ConvertFromString(text));
            return true;
        }
    }
}

namespace Infragistics.Windows.DataPresenter.Events
{
    public partial class EditModeStartingEventArgs : EventArgs
    {
        public EditModeStartingEventArgs(Cell cell) { Cell = cell; }

        public Cell Cell { get; }

        public bool Cancel { get; set; }
    }

    public partial class EditModeStartedEventArgs : EventArgs
    {
        public EditModeStartedEventArgs(Cell cell, Editors.ValueEditor editor) { Cell = cell; Editor = editor; }

        public Cell Cell { get; }

        public Editors.ValueEditor Editor { get; }
    }

    public partial class EditModeEndingEventArgs : EventArgs
    {
        public EditModeEndingEventArgs(Cell cell, Editors.ValueEditor editor, bool acceptChanges) { Cell = cell; Editor = editor; AcceptChanges = acceptChanges; }

        public Cell Cell { get; }

        public Editors.ValueEditor Editor { get; }

        /// <summary>Whether the edited value is written into the data item.</summary>
        public bool AcceptChanges { get; set; }
    }

    public partial class EditModeEndedEventArgs : EventArgs
    {
        public EditModeEndedEventArgs(Cell cell, Editors.ValueEditor editor, bool changesAccepted) { Cell = cell; Editor = editor; ChangesAccepted = changesAccepted; }

        public Cell Cell { get; }

        public Editors.ValueEditor Editor { get; }

        public bool ChangesAccepted { get; }
    }

    public partial class DataValueChangedEventArgs : EventArgs
    {
        public DataValueChangedEventArgs(Cell cell) { Cell = cell; }

        public Cell Cell { get; }

        public Field Field => Cell.Field;

        public object Value => Cell.Value;
    }
}
