/*
 * Backs the comment dialog. Explanation reads and writes the CommentModel directly. OKCommand sets
 * IsOK before calling the base exit, so a caller reading IsOK after the dialog closes can tell OK
 * from cancel.
 */
using Common;
using EditArea.Models;
using Prism.Commands;
using System.Windows.Input;

namespace EditArea.ViewModels
{
    /// <summary>
    /// コメント（注釈）入力ダイアログの ViewModel
    /// </summary>
    public class CommentViewModel : BaseViewModel
    {
        private readonly CommentModel _model;

        internal CommentViewModel(CommentModel model)
        {
            _model = model;
        }

        /// <summary>注釈</summary>
        public string Explanation
        {
            get { return _model.Explanation; }
            set { _model.Explanation = value; RaisePropertyChanged(); }
        }

        /// <summary>OK で閉じたか</summary>
        public bool IsOK { get; private set; }

        /// <summary>OK：入力を確定して閉じる（キャンセルは ExitCommand）</summary>
        public ICommand OKCommand => new DelegateCommand(() => { IsOK = true; OnExitCommand(); });
    }
}
