// Stand-in for Infragistics WPF DataPresenter element classes the project looks up while showing a tool tip:
// CellValuePresenter, DataRecordPresenter and GridViewPanelFlat. The grid stand-in draws no presenters, so none is found.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
    public partial class CellValuePresenter : ContentControl
    {
        public object Value { get; set; }
    }

    public partial class DataRecordPresenter : ContentControl
    {
        public IEnumerable<CellValuePresenter> GetChildCellValuePresenters() => Enumerable.Empty<CellValuePresenter>();
    }

    public partial class GridViewPanelFlat : Panel
    {
        public IEnumerable<object> ChildElements => Children.Cast<object>();
    }
}
