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
                var presenter = CellValuePresenter.FromCell(cell);
                (presenter.Parent as Panel)?.Children.Remove(presenter);
                AddToColumn(cells, cell.Field, presenter);
            }
            Content = cells;
        }

        /// <summary>Puts an element into the column of a field (the columns of a field share their width).</summary>
        internal static void AddToColumn(Grid grid, Field field, UIElement element)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto, SharedSizeGroup = "Field" + field.Index });
            Grid.SetColumn(element, field.Index);
            grid.Children.Add(element);
        }

        public IEnumerable<CellValuePresenter> GetChildCellValuePresenters() => cells.Children.OfType<CellValuePresenter>();
    }

    public partial class GridViewPanelFlat : StackPanel
    {
        public IEnumerable<object> ChildElements => Children.Cast<object>();
    }
}
