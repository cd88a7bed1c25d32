/*
 * Serves the tool box. Categories come from the shared FENROREXDisplayIconItems list, and a
 * changed selection is passed to the owner's callback. The three user-defined-item commands
 * forward their item to callbacks given at construction. Any callback may be null: the matching
 * command then cannot execute, and a null selection callback is skipped. RaiseCategoryList only
 * re-announces the same list, so bindings re-read it after it has been changed elsewhere.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Microsoft.Practices.Unity;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using SelCommon.Enums;
using SelCommon.FENROREXDisplayAndIconItems;
using SelCommon.Models;

namespace ToolBox.ViewModels
{
    /// <summary>
    /// ツールボックス：カテゴリごとのアイテム（SelCommon の ItemResource から）と、ユーザ定義アイテムの削除・編集・展開
    /// </summary>
    public class ItemToolBoxViewModel : BindableBase, IDisposable
    {
        private readonly Action<ItemData> _itemSelected;
        private readonly Action<ItemData> _deleteUserDefined;
        private readonly Action<ItemData> _editUserDefined;
        private readonly Action<ItemData> _expandUserDefined;
        /// <summary>
        /// Backing field; Dispose clears it without notifying or calling the selection callback.
        /// </summary>
        private ItemData _selectedItem;

        public ItemToolBoxViewModel(EditType editType, IUnityContainer container, IEventAggregator ea, Action<ItemData> itemSelected,
            Action<ItemData> deleteUserDefined, Action<ItemData> editUserDefined, Action<ItemData> expandUserDefined)
        {
            EditType = editType;
            _itemSelected = itemSelected;
            _deleteUserDefined = deleteUserDefined;
            _editUserDefined = editUserDefined;
            _expandUserDefined = expandUserDefined;
            // A null item, such as a command parameter bound to nothing, also disables the
            // command.
            DeleteUserDefinedCommand = new DelegateCommand<ItemData>(item => _deleteUserDefined(item), item => item != null && _deleteUserDefined != null);
            EditUserDefinedCommand = new DelegateCommand<ItemData>(item => _editUserDefined(item), item => item != null && _editUserDefined != null);
            ExpandUserDefinedCommand = new DelegateCommand<ItemData>(item => _expandUserDefined(item), item => item != null && _expandUserDefined != null);
        }

        /// <summary>プログラム編集かユーザ定義編集か</summary>
        public EditType EditType { get; }

        /// <summary>カテゴリとアイテムの一覧</summary>
        public ObservableCollection<Category> CategoryList => FENROREXDisplayIconItems.CategoryList;

        /// <summary>選択中のアイテム</summary>
        public ItemData SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // SetProperty returns false when the new value equals the current one, so
                // reselecting the same item calls nothing.
                if (SetProperty(ref _selectedItem, value))
                    _itemSelected?.Invoke(value);
            }
        }

        public ICommand DeleteUserDefinedCommand { get; }
        public ICommand EditUserDefinedCommand { get; }
        public ICommand ExpandUserDefinedCommand { get; }

        /// <summary>ユーザ定義アイテムの追加・削除の後に一覧を表示し直す</summary>
        public void RaiseCategoryList()
        {
            RaisePropertyChanged(nameof(CategoryList));
        }

        public void Dispose()
        {
            _selectedItem = null;
        }
    }
}
