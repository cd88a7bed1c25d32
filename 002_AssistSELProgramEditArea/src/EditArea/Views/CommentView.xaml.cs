/*
 * Answers the comment dialog request. Show builds the window around the request's
 * CommentViewModel, owned by the main window when one exists, and blocks in ShowDialog until the
 * window closes. It then runs the request's callback so the requester can read the result.
 */
using System.Windows;
using EditArea.ViewModels;
using Prism.Interactivity.InteractionRequest;

namespace EditArea.Views
{
    /// <summary>
    /// コメント入力ダイアログ（BaseEditAreaViewModel.ShowCommentDialogRequest に答える）
    /// </summary>
    public partial class CommentView : Window
    {
        public CommentView(CommentViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.CloseViewRequest.Raised += (s, e) => Close();
        }

        /// <summary>
        /// 要求の CommentViewModel でダイアログを表示し、閉じた後に要求元へ戻す
        /// </summary>
        public static void Show(object sender, InteractionRequestedEventArgs e)
        {
            var view = new CommentView((CommentViewModel)e.Context.Content) { Owner = Application.Current?.MainWindow };
            view.ShowDialog();
            e.Callback?.Invoke();
        }
    }
}
