/*
 * Shows the monitor write error dialog modally for an interaction request. Show takes the
 * request's view model and hands it the request's notification. It shows the window owned by the
 * main window, then runs the callback after the window closes.
 */
using System.Windows;
using Monitor.ViewModels.Dialog;
using Prism.Interactivity.InteractionRequest;

namespace Monitor.Views.Dialog
{
    /// <summary>
    /// モニタ書込エラーダイアログ (書込に失敗した項目の一覧)
    /// </summary>
    public partial class ValueUpdateErrorDialog : Window
    {
        public ValueUpdateErrorDialog(ValueUpdateErrorDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.CloseViewRequest.Raised += CloseViewRequest_Raised;
            // Detached on Closed, so the view model's close request no longer reaches or holds
            // this closed window.
            Closed += (s, e) => viewModel.CloseViewRequest.Raised -= CloseViewRequest_Raised;
        }

        private void CloseViewRequest_Raised(object sender, InteractionRequestedEventArgs e) => Close();

        /// <summary>
        /// IShowValueUpdateError.ShowValueUpadateErrorDialogRequest に答える: OK が押されるまで表示して要求元へ戻す
        /// </summary>
        public static void Show(InteractionRequestedEventArgs e)
        {
            var viewModel = (ValueUpdateErrorDialogViewModel)e.Context.Content;
            viewModel.Notification = e.Context;
            new ValueUpdateErrorDialog(viewModel) { Owner = Application.Current?.MainWindow }.ShowDialog();
            e.Callback?.Invoke();
        }
    }
}
