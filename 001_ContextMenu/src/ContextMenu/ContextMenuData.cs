/*
 * Holds the data for one context-menu entry: header, command with its parameter, nested items and
 * visibility. Only IsEnabled raises change notification, through Prism's SetProperty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Prism.Mvvm;

namespace Common.ContextMenu
{
    public class ContextMenuData : BindableBase
    {
        private bool _isEnabled = true;
        public string Header { get; set; } = string.Empty;

        public ICommand Command { get; set; }

        /// <summary>
        /// The MenuItem is used only to obtain a fresh, empty ItemCollection, so each instance gets
        /// its own list.
        /// </summary>
        public ItemCollection Items { get; set; } = new MenuItem().Items;

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value); }
        }

        public object Parameter { get; set; }

        public Visibility Visibility { get; set; }

        public ContextMenuData()
        {
        }
    }
}
