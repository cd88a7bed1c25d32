// Stand-in for Infragistics WPF DataPresenter event arguments (Infragistics.Windows.DataPresenter.Events), and the
// Infragistics.Windows namespaces that the project imports without using a type of them.
using System;

namespace Infragistics.Windows.DataPresenter.Events
{
    public partial class SelectedItemsChangedEventArgs : EventArgs { }

    public partial class CellsInViewChangedEventArgs : EventArgs { }

    public partial class CellActivatingEventArgs : EventArgs
    {
        public CellActivatingEventArgs(Cell cell) { Cell = cell; }

        public Cell Cell { get; }

        public bool Cancel { get; set; }
    }
}

namespace Infragistics.Windows { internal static class DataPresenterImportMarker { } }
namespace Infragistics.Windows.Controls { internal static class DataPresenterImportMarker { } }
namespace Infragistics.Windows.Helpers { internal static class DataPresenterImportMarker { } }
