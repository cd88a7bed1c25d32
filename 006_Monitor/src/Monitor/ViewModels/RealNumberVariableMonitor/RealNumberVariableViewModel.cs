/*
 * One real-number variable row: the shown value follows the receive model's Value notifications
 * and is cleared or zeroed by the run state. A double-click opens a value input dialog whose
 * confirmed result is written back to the model on a worker thread. The write happens only if the
 * program is unchanged and still running.
 */
using Common.Globalization;
using Microsoft.Practices.Unity;
using Monitor.Models.RealNumberVariableMonitor;
using Monitor.ViewModels.BaseVariable;
using Monitor.ViewModels.Dialog;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Monitor.ViewModels.RealNumberVariableMonitor
{
    /// <summary>
    /// 実数変数行ビューモデル
    /// </summary>
    public class RealNumberVariableViewModel : BaseVariableViewModel
    {
        #region Properties
        /// <summary>
        /// 値
        /// </summary>
        private double? value;
        /// <summary>
        /// 値
        /// </summary>
        public double? Value
        {
            get { return this.value; }

            // SetProperty raises a change notification only when the new value differs.
            set { this.SetProperty(ref this.value, value); }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">カンテイナー</param>
        /// <param name="no">番号</param>
        public RealNumberVariableViewModel(IUnityContainer container, int no)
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

            // Base handling runs first; only "Value" is copied, and sender must be a
            // RealNumberVariableModel or the cast throws.
            if (e.PropertyName == "Value")
            {
                this.Value = ((RealNumberVariableModel)sender).Value;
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
                // A stopped program shows an empty value; a running one shows 0 until the model
                // reports a new value.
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
            // Captured before the dialog so that an edit made while the row switched to another
            // program is dropped.
            var copyProgramNo = this.receiveModel.ProgramNo;

            // The initial text uses up to six decimals and an invariant '.' separator: 1.5 gives
            // "1.5", 0.1234567 rounds to "0.123457", 1000 gives "1000", and a null value passes
            // null.
            using (var ivm = new ValueInputDialogViewModel(ValueInputDialogViewModel.InputValueType.RealValue,
                Value?.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture)))
            {
                var confirmation = new ValueInputDialogConfirmation() { Content = ivm };

                this.ShowValueInputDialogRequest.Raise(confirmation);

                // Sends only when the program number is unchanged since the dialog opened, the
                // program still runs, and OK was chosen.
                if (this.receiveModel.ProgramNo == copyProgramNo && this.IsProgramRunning && confirmation.EnumConfirmation == Common.DialogWindow.ViewModels.ReturnConfirmation.OK)
                {
                    // (重いかもしれないので、非同期化)
                    Task.Factory.StartNew(() => ((RealNumberVariableModel)this.receiveModel)
                        .ExecuteUpdateValue(confirmation.DoubleValue));
                }
            }
        }
        #endregion
    }
}
