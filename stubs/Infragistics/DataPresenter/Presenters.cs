// Stand-in for Infragistics WPF DataPresenter element classes the grid draws and the project looks up while showing a
// tool tip: CellValuePresenter (one cell, Value being the cell's value), DataRecordPresenter (one record's row of cell
// presenters, DataContext being the record) and GridViewPanelFlat (the scrolling panel of the rows).
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
    public partial class CellValuePresenter : ContentControl
    {
        public object Value => cell?.Value;
    }

    public partial class DataRecordPresenter : ContentControl
    {
        private readonly Grid cells = new Grid();

        internal DataRecordPresenter(DataRecord record)
        {
            DataContext = record;
            foreach (var cell in record.Cells)
            {
                cells.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto, SharedSizeGroup = "Field" + cell.Field.Index });
                var presenter = CellValuePresenter.FromCell(cell);
                (presenter.Parent as Panel)?.Children.Remove(presenter);
                Grid.SetColumn(presenter, cell.Field.Index);
                cells.Children.Add(presenter);
            }
            Content = cells;
        }

        public IEnumerable<CellValuePresenter> GetChildCellValuePresenters() => cells.Children.OfType<CellValuePresenter>();
    }

    public partial class GridViewPanelFlat : StackPanel
    {
        public IEnumerable<object> ChildElements => Children.Cast<object>();
    }
}
