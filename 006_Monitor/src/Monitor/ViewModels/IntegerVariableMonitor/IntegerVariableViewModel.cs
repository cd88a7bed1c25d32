/*
 * One integer variable row: the shown value is copied from the receive model's Value notifications
 * and is cleared or zeroed by the run state. It can also be edited through a value input dialog
 * that writes back to the model on a worker thread. An edit is sent only when the row still points
 * at the same program, the program is running and the dialog was confirmed.
 */
using Common.Globalization;
using Microsoft.Practices.Unity;
using Monitor.Models.IntegerVariableMonitor;
using Monitor.ViewModels.BaseVariable;
using Monitor.ViewModels.Dialog;
using System.Windows;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Monitor.ViewModels.IntegerVariableMonitor
{
    /// <summary>
    /// 整数変数行ビューモデル
    /// </summary>
    public class IntegerVariableViewModel : BaseVariableViewModel
    {
        #region Properties
        /// <summary>
        /// 値
        /// </summary>
        private int? value;

        /// <summary>
        /// 値
        /// </summary>
        public int? Value
        {
            get { return this.value; }

            // The setter is internal, so only code in this assembly, such as the handlers below,
            // changes the shown value; SetProperty notifies only when the value differs.
            internal set { this.SetProperty(ref this.value, value); }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// コンストラクタ(デザイン用)
        /// </summary>
        public IntegerVariableViewModel() : base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">カンテイナー</param>
        /// <param name="no">番号</param>
        public IntegerVariableViewModel(IUnityContainer container, int no)
            : base(container, no)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// 受信モデルのプロパティ変更通知時に実行する処理。(派生クラスではbase.ReceiveModelPropertyChanged()を呼び出してください。)
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        protected override void ReceiveModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ReceiveModelPropertyChanged(sender, e);

            // Base handling runs first; only a "Value" notification is copied, and sender must be
            // an IntegerVariableModel or the cast throws.
            if (e.PropertyName == "Value")
            {
                this.Value = ((IntegerVariableModel)sender).Value;
            }
        }

        /// <summary>
        /// 実行状態による、Onを変更するメソッド
        /// </summary>
        /// <param name="isProgramRunning">プログラム実行状態</param>
        internal override void SetIsProgramRunning(bool isProgramRunning)
        {
            this.IsProgramRunning = isProgramRunning;

            if (!isProgramRunning)
            {
                // A stopped program shows no value; a running one starts at 0 until the model next
                // reports a Value change.
                this.Value = null;
            }
            else
            {
                this.Value = 0;
            }
        }

        /// <summary>
        /// 値ダブルクリックコマンド実行処理
        /// </summary>
        internal override void ExecuteValueDoubleClickCommand()
        {
            // The program number is captured before the dialog opens so that, if the row is
            // switched to another program while the dialog is up, the edit is dropped instead of
            // going to the other program.
            var copyProgramNo = this.receiveModel.ProgramNo;

            // The current value becomes the dialog's initial text, and a null value passes null;
            // the using block disposes the dialog view model when this method ends.
            using (var ivm = new ValueInputDialogViewModel (ValueInputDialogViewModel.InputValueType.IntegerValue,
                Value?.ToString()))
            {
                var confirmation = new ValueInputDialogConfirmation() { Content = ivm };

                this.ShowValueInputDialogRequest.Raise(confirmation);

                // All three must hold: the same program as when the dialog opened, the program
                // still running, and OK chosen; Cancel, or a stop during editing, sends nothing.
                if (this.receiveModel.ProgramNo == copyProgramNo && this.IsProgramRunning && confirmation.EnumConfirmation == Common.DialogWindow.ViewModels.ReturnConfirmation.OK)
                {
                    // (重いかもしれないので、非同期化)
                    Task.Factory.StartNew(() => ((IntegerVariableModel)this.receiveModel)
                        .ExecuteUpdateValue(confirmation.IntValue));
                }
            }
        }
        #endregion
    }
}
