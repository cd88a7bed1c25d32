using System;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Editors;

namespace PropertyWindow.Services
{
    /// <summary>
    /// Tracks the edit state of the property grid for the other views: whether a cell is being edited, its editor,
    /// and whether the current edit has an error (then the ribbon and the window swallow clicks outside the editor).
    /// </summary>
    public sealed class PropertyGridService : IDisposable
    {
        private XamDataGrid _dataGrid;

        public static bool IsEditing { get; private set; }

        public static ValueEditor Editor { get; private set; }

        public static bool HasError { get; internal set; }

        public PropertyGridService(XamDataGrid dataGrid)
        {
            _dataGrid = dataGrid;
            _dataGrid.EditModeStarted += DataGrid_EditModeStarted;
            _dataGrid.EditModeEnded += DataGrid_EditModeEnded;
        }

        private void DataGrid_EditModeStarted(object sender, EditModeStartedEventArgs e)
        {
            IsEditing = true;
            Editor = e.Editor;
        }

        private void DataGrid_EditModeEnded(object sender, EditModeEndedEventArgs e)
        {
            IsEditing = false;
            Editor = null;
        }

        public void Dispose()
        {
            if (_dataGrid == null) return;
            _dataGrid.EditModeStarted -= DataGrid_EditModeStarted;
            _dataGrid.EditModeEnded -= DataGrid_EditModeEnded;
            _dataGrid = null;
            IsEditing = false;
            Editor = null;
            HasError = false;
        }
    }
}
