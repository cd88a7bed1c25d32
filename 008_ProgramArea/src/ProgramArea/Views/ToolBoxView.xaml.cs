using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SelCommon.Models;

namespace ProgramArea.Views
{
    public partial class ToolBoxView : UserControl
    {
        public ToolBoxView()
        {
            InitializeComponent();
        }

        /// <summary>Drags the selected tool box item onto the edit area's connectors (they accept ItemData).</summary>
        private void ToolBoxItem_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && sender is ListBox list && list.SelectedItem is ItemData item)
            {
                DragDrop.DoDragDrop(list, new DataObject(typeof(ItemData), item), DragDropEffects.Copy);
            }
        }
    }
}
