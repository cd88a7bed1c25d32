/*
 * Gives all monitor models one shared value-update error dialog. The first model constructed
 * stores the main window's dispatcher, its dialog request and one error view model in static
 * fields, and every later model uses them. The ShowValueUpdateError overloads format a number or
 * range as four-digit text and end in one method. That method adds the error to the shared view
 * model and raises the dialog on the UI thread only if none is open. After that dispatched call
 * completes, the errors are cleared, so the next failure opens a new dialog.
 */
using Prism.Mvvm;
using Common.DialogWindow.ViewModels;
using System.Windows;
using Prism.Interactivity.InteractionRequest;
using Monitor.ViewModels.Dialog;
using System.Threading;
using Monitor.Interfaces;
using System.Windows.Threading;
using System;

namespace Monitor.Models.Base
{
    /// <summary>
    /// モデルのルートとなるBaseModelクラス
    /// </summary>
    public abstract class BaseModel : BindableBase
    {
        /// <summary>
        /// Dialog用ViewModel
        /// </summary>
        static private ValueUpdateErrorDialogViewModel dialogViewModel;

        /// <summary>
        /// Dialogを表示するのにViewModelで定義しているものを流用
        /// </summary>
        static private InteractionRequest<DialogWindowConfirmation> showValueUpadateErrorDialogRequest;

        /// <summary>
        /// DialogUI制御用の排他フラグオブジェクト
        /// </summary>
        static object lockObj = new object();

        /// <summary>
        /// Dialogを表示している場合はtrue
        /// </summary>
        static private bool isDialogShowing;

        /// <summary>
        /// UIスレッド用Dispatcher
        /// </summary>
        static private Dispatcher dispatcher;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected BaseModel()
        {
            // Once a constructor has found WPF unavailable, the static flag stays set and later
            // instances skip the attempt.
            if (!noWpf)
            {
                // AttachMainWindow is kept out of line so that a failure to load the WPF assembly
                // surfaces as an exception from this call, where it can be caught, rather than
                // while this constructor itself is being compiled.
                try { AttachMainWindow(); }
                catch (System.IO.FileNotFoundException) { noWpf = true; } // WPF の無い環境 (テスト): ダイアログなし
            }
        }

        /// <summary>
        /// WPF が無い環境 (テスト) の場合は true
        /// </summary>
        static private bool noWpf;

        /// <summary>
        /// メインウィンドウのダイアログ要求とDispatcherを取得する
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void AttachMainWindow()
        {
            var window = Application.Current.MainWindow;
            // CompareExchange stores the dispatcher only while the field is still null. Only the
            // call that made that store sets up the request and view model, so they are created
            // once even when models are constructed concurrently.
            if(Interlocked.CompareExchange(ref dispatcher, window.Dispatcher, null) == null)
            { 
                // If the main window's DataContext does not implement IShowValueUpdateError, the
                // request stays null and raising it later does nothing.
                showValueUpadateErrorDialogRequest = (window.DataContext as IShowValueUpdateError)?.ShowValueUpadateErrorDialogRequest;
                dialogViewModel = new ValueUpdateErrorDialogViewModel();
            }
        }

        /// <summary>
        /// 値取得失敗ダイアログを表示する
        /// </summary>
        /// <param name="kind">モニタ種別</param>
        /// <param name="programNo">プログラム番号</param>
        /// <param name="no">番号</param>
        /// <param name="code">エラーコード</param>
        protected void ShowValueUpdateError(EventAggregator.MonitorKind kind, int programNo, int no, int code)
        {
            // Example: no 5 becomes the text 0005.
            ShowValueUpdateError(kind, programNo, string.Format("{0:D4}", no), code);
        }

        /// <summary>
        /// 値取得失敗ダイアログを表示する
        /// </summary>
        /// <param name="kind">モニタ種別</param>
        /// <param name="programNo">プログラム番号</param>
        /// <param name="startNo">開始番号</param>
        /// <param name="count">番号数</param>
        /// <param name="code">エラーコード</param>
        protected void ShowValueUpdateError(EventAggregator.MonitorKind kind, int programNo, int startNo, int count, int code)
        {
            // The range is inclusive: startNo 8 with count 16 gives 0008-0023.
            ShowValueUpdateError(kind, programNo, string.Format("{0:D4}-{1:D4}", startNo, startNo + count - 1), code);
        }

        /// <summary>
        /// 値取得失敗ダイアログを表示する
        /// </summary>
        /// <param name="kind">モニタ種別</param>
        /// <param name="programNo">プログラム番号</param>
        /// <param name="range">番号範囲</param>
        /// <param name="code">エラーコード</param>
        protected async void ShowValueUpdateError(EventAggregator.MonitorKind kind, int programNo, string range, int code)
        {
            // ダイアログ表示要否を判定
            bool showDialog = false;
            // Testing and setting the flag in one locked step lets only one caller open the
            // dialog. Concurrent callers find the flag set and only add their error to the shared
            // view model.
            lock (lockObj)
            {
                if (!isDialogShowing)
                {
                    // ダイアログ起動中ではない場合
                    isDialogShowing = true;
                    showDialog = true;
                }
            }
            // 該当モニタ情報をセット
            dialogViewModel.AddError(kind, programNo, range, code);

            // 状態が確定してからUI制御
            if (showDialog)
            {
                // UI制御
                await dispatcher.BeginInvoke(new Action(() => showValueUpadateErrorDialogRequest?.Raise(new DialogWindowConfirmation { Content = dialogViewModel }))); // OKボタンが押されるまで待機

                // 値取得失敗情報を初期化
                lock (lockObj)
                {
                    // Clearing and resetting under the same lock means the next error after this
                    // point starts a fresh list and opens a new dialog.
                    dialogViewModel.ClearError();
                    isDialogShowing = false;
                }
            }
        }
    }
}
