/*
 * Code-behind of a modal value-input dialog opened in answer to an interaction request. Show takes
 * the view model from the request, hands it the confirmation object, and links the view model's
 * close and error-dialog requests to this window. It then blocks in ShowDialog, sets Confirmed
 * from the button result and invokes the callback. The constructor focuses the text box and
 * selects all of its text once, on the first text change.
 */
using System.Windows;
using System.Windows.Controls;
using Common.DialogWindow.ViewModels;
using Common.DialogWindow.Views;
using Monitor.ViewModels.Dialog;
using Prism.Interactivity.InteractionRequest;

namespace Monitor.Views.Dialog
{
    /// <summary>
    /// 値入力ダイアログのコードビハインド
    /// </summary>
    public partial class ValueInputDialog
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ValueInputDialog()
        {
            InitializeComponent();

            this.InputValueTextBox.Focus();
            this.InputValueTextBox.TextChanged += this.InputValueTextBox_TextChanged;
        }
        #endregion

        #region 入力値変更イベント時処理
        /// <summary>
        /// 入力値変更イベント時処理
        /// </summary>
        /// <param name="sender">
        /// 入力元オブジェクト
        /// </param>
        /// <param name="e">
        /// テキスト変更イベント引数
        /// </param>
        private void InputValueTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Unsubscribing first limits SelectAll to the first change; selecting after every
            // change would make each keystroke replace the text typed before it.
            this.InputValueTextBox.TextChanged -= this.InputValueTextBox_TextChanged;
            this.InputValueTextBox.SelectAll();
        }
        #endregion

        #region 数値入力ダイアログ表示
        /// <summary>
        /// ShowValueInputDialogRequest に答える: ボタンが押されるまで表示し、確認結果を入れて要求元へ戻す
        /// </summary>
        /// <param name="e">
        /// 表示要求 (Content は ValueInputDialogViewModel)
        /// </param>
        public static void Show(InteractionRequestedEventArgs e)
        {
            // Both casts require Content to be a ValueInputDialogViewModel and the Context to be a
            // DialogWindowConfirmation, or InvalidCastException is thrown.
            var viewModel = (ValueInputDialogViewModel)e.Context.Content;
            var confirmation = (DialogWindowConfirmation)e.Context;
            // The view model holds the same confirmation object whose EnumConfirmation is read
            // after the dialog closes.
            viewModel.Notification = confirmation;

            // Owner becomes null when there is no current Application or no main window.
            var view = new ValueInputDialog { DataContext = viewModel, Owner = Application.Current?.MainWindow };
            viewModel.CloseViewRequest.Raised += (s, a) => view.Close();
            viewModel.ShowInputErrorDialogWindowRequest.Raised += (s, a) => DialogWindowView.Show(a);
            // ShowDialog blocks until the window closes, so the result below is read only after
            // the dialog ends.
            view.ShowDialog();

            // Confirmed is true only for OKYES, and any other EnumConfirmation value gives false.
            confirmation.Confirmed = confirmation.EnumConfirmation == ReturnConfirmation.OKYES;
            // A request without a callback is allowed and skips this call.
            e.Callback?.Invoke();
        }
        #endregion
    }
}
