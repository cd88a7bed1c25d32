using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common;
using EditArea.Models;
using Prism.Commands;

namespace ProgramArea.ViewModels
{
    /// <summary>
    /// 1つ選ぶダイアログ（書き出すユーザ定義アイテムの選択）
    /// </summary>
    internal class ComboBoxDialogViewModel : BaseViewModel
    {
        internal ComboBoxDialogViewModel(IEnumerable<UserDefinedItemModel> items, string message, string title)
        {
            // The names keep the order of items, so SelectedItem indexes both ItemNames and the
            // passed sequence.
            this.ItemNames = items.Select(item => item.UserItemName).ToList();
            this.Message = message;
            this.Title = title;
        }

        public List<string> ItemNames { get; }

        public string Message { get; }

        public string Title { get; }

        /// <summary>選択した項目の位置（渡した順）</summary>
        public int SelectedItem { get; set; }

        /// <summary>
        /// Stays false unless OK was pressed, so closing the dialog any other way reads as cancel.
        /// </summary>
        public bool IsOK { get; private set; }

        public ICommand OKYesCommand => new DelegateCommand(() =>
        {
            this.IsOK = true;
            this.OnExitCommand();
        }, () => true);
    }
}
