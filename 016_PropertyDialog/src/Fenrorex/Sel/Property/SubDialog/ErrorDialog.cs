/*
 * Opens a modal error window whose data context is an ErrorDialogViewModel built from the given
 * message, and returns when the window closes.
 */
using Fenrorex.Sel.Property.ViewModel;

namespace Fenrorex.Sel.Property.SubDialog
{
    /// <summary>
    /// エラー表示ダイアログを表示する。
    /// </summary>
    internal static class ErrorDialog
    {
        /// <summary>
        /// エラー表示ダイアログを表示する。
        /// </summary>
        /// <param name="errorMessage"></param>
        public static void DisplayErrorDialog(string errorMessage)
        {
            // Fully qualified because this static class has the same simple name, ErrorDialog, as
            // the window type.
            Fenrorex.Sel.Property.ErrorDialog ed = null;
            ErrorDialogViewModel viewModel = null;

            // Exceptions from building or showing the window are caught and dropped, so the method
            // returns normally either way and the caller cannot tell whether the window appeared.
            try
            {
                // エラー画面のViewModelを初期化する。
                viewModel = new ErrorDialogViewModel(errorMessage);
                // エラー画面を開く。
                ed = new Fenrorex.Sel.Property.ErrorDialog();
                ed.DataContext = viewModel;
                ed.ShowDialog();
            }
            catch
            {
            }
            finally
            {
                // Clears the local references once the window has been created.
                if (ed != null)
                {
                    ed = null;
                    viewModel = null;
                }
            }
        }
    }
}
