/*
 * Shows a list from the shared view model in a secondary window and refreshes it every 500 ms
 * through a dispatcher timer. If an update reports failure, the window stops polling, shows a
 * warning and closes itself. The view model raises enable and disable events that show or hide the
 * Symbol column by changing its width and header style. Closing the window also stops the timer.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using IoOutputSetting.Common.Enum;
using IoOutputSetting.Properties;

namespace IoOutputSetting.Views
{
    using Models;
    using ViewModels;

    public partial class SubWindow : System.Windows.Window
    {
        private ViewModelMainClass ViewModel { get; set; }
        /// <summary>
        /// A DispatcherTimer raises Tick on the UI thread, so the handler can touch controls and
        /// show a MessageBox directly.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer DataReadTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);

        public SubWindow(ViewModelMainClass model)
        {
            InitializeComponent();

            ViewModel = model;
            // The list view binds to the row data itself, while the check box below binds to the
            // whole list object.
            SubWindowListView.DataContext = ViewModel.SubWindowList.Data;

            // Symbol column.
            SymbolColumn.Width = 0;
            // The column starts hidden, and the view-model flag is set to match that state.
            ViewModel.SubWindowList.SelectedSymbol = false;

            SubWindowCheckBox.DataContext = ViewModel.SubWindowList;

            ViewModel.SubWindowList.Callback_SetSymbolColumDisable += this.Callback_SetSymbolColumDisable;
            ViewModel.SubWindowList.Callback_SetSymbolColumEnable += this.Callback_SetSymbolColumEnable;

            DataReadTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            DataReadTimer.Tick += new EventHandler(Callback_TimerEvent);
            DataReadTimer.Start();
        }
        private async void Callback_TimerEvent(Object sender, EventArgs e)
        {
            var result = await ViewModel.SubWindowList.UpdateListData();
            if (result == false)
            {
                // The timer is stopped before the modal box, so no further ticks run while the
                // warning is open.
                DataReadTimer.Stop();
                MessageBox.Show(Properties.Resources.RES_STR_WARN_MSG_5, Properties.Resources.RES_STR_WARN, MessageBoxButton.OK, MessageBoxImage.Warning);
                Close();
            }
        }

        // 'Symbol' column : Disable
        private void Callback_SetSymbolColumDisable(object sender, EventArgs e)
        {
            SymbolColumn.Width = 0;
            SymbolColumnHeader.Style = Resources["GridViewColumnHeaderStyle"] as Style;
        }
        // 'Symbol' column : Enable
        private void Callback_SetSymbolColumEnable(object sender, EventArgs e)
        {
            // A width of 60 shows the column again, undoing the zero width set on disable.
            SymbolColumn.Width = 60;
            SymbolColumnHeader.Style = Resources["GridViewColumnHeaderStyle_ColumnVariable"] as Style;
        }

        // "This" window : Closing
        protected virtual void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stops polling so that no list update runs after the window is gone.
            DataReadTimer.Stop();
        }
    }
}
