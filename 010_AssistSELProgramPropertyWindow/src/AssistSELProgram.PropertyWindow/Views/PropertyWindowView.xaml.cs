using System.Windows.Controls;
using Infragistics.Windows.DataPresenter.Events;
using PropertyWindow.ViewModels;

namespace PropertyWindow.Views
{
    /// <summary>
    /// The property window: the grid of the selected item's properties, edited through the view model.
    /// </summary>
    public partial class PropertyWindowView : UserControl
    {
        public PropertyWindowView()
        {
            InitializeComponent();
        }

        private void PropertyGrid_EditModeStarting(object sender, EditModeStartingEventArgs e)
        {
            var vm = DataContext as PropertyWindowViewModel;
            if (vm == null || !vm.CanStartEdit(e.Cell.Record.DataItem))
            {
                e.Cancel = true;
            }
        }

        private void PropertyGrid_EditModeEnding(object sender, EditModeEndingEventArgs e)
        {
            var vm = DataContext as PropertyWindowViewModel;
            if (vm == null || !e.AcceptChanges)
            {
                return;
            }
            // the view model records the value for undo and commits it itself; a refused value reopens its row
            e.AcceptChanges = false;
            vm.EndEdit(new object[] { e.Cell.Record.DataItem, e.Editor.Text });
        }
    }
}
