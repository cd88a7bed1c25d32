/*
 * Abstract row view model that groups the bit view models of one row of ports or flags for display
 * and lets the user type a new value for the whole row. The constructor creates one bit view model
 * for each non-null slot of the row model, SetRowModel later binds those bits to live models, and
 * SetIsProgramRunning switches between zeroed and blank display. Double-clicking the value opens
 * an input dialog prefilled with the row's current number and, if it is accepted while the row is
 * still valid, writes the value through the row model on a background task.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using Microsoft.Practices.Unity;

using Prism.Commands;
using Prism.Interactivity.InteractionRequest;

using Common.DialogWindow.ViewModels;

using Monitor.Converters;
using Monitor.Models.BasePortFlag;
using Monitor.ViewModels.Dialog;

namespace Monitor.ViewModels.BasePortFlag
{
    /// <summary>
    /// 基本ポートフラグ 行ViewModel
    /// </summary>
    public abstract class BasePortFlagRowViewModel : Common.BaseViewModel
    {
        /// <summary>
        /// モデル
        /// </summary>
        private BasePortFlagRowModel rowModel;

        /// <summary>
        /// 範囲
        /// </summary>
        public string Range => string.Format("{0:0000}-{1:0000}", Bit.Where(b => b != null).Min(b => b.No), Bit.Where(b => b != null).Max(b => b.No));

        /// <summary>
        /// ビット
        /// </summary>
        public BasePortFlagViewModel[] Bit { get; protected set; }

        /// <summary>
        /// 数値ダブルクリック Command
        /// </summary>
        public DelegateCommand ValueDoubleClickCommand { get; private set; }

        /// <summary>
        /// 数値入力ダイアログ
        /// </summary>
        public InteractionRequest<DialogWindowConfirmation> ShowValueInputDialogRequest { get; } = new InteractionRequest<DialogWindowConfirmation>();

        /// <summary>
        /// 数値表示形式
        /// </summary>
        public int DisplayFormatIndex { get; set; }

        /// <summary>
        /// 本制御中
        /// </summary>
        public bool IsProgramRunning { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BasePortFlagRowViewModel()
        {
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">DIコンテナ</param>
        /// <param name="rowModel">行Model</param>
        /// <param name="portFlagViewModelType">基本ポートフラグViewModel型</param>
        public BasePortFlagRowViewModel(IUnityContainer container, BasePortFlagRowModel rowModel, Type portFlagViewModelType)
        {
            // Bit has exactly as many slots as rowModel.Models; a null model leaves its slot null,
            // which Range filters out and the other members skip with null-conditional calls.
            Bit = new BasePortFlagViewModel[rowModel.Models.Length];
            for (var c = 0; c < Bit.Length; c++)
            {
                if (rowModel.Models[c] != null)
                {
                    // The concrete bit type comes from the caller and is resolved through the
                    // container with the constructor parameter named "no" overridden, so that type
                    // needs a constructor parameter of that name.
                    var model = (BasePortFlagViewModel)container.Resolve(portFlagViewModelType, new ParameterOverride("no", rowModel.Models[c].No));
                    Bit[c] = model;
                }
            }

            // 数値ダブルクリック コマンド初期化
            ValueDoubleClickCommand = new DelegateCommand(ExecuteValueDoubleClickCommand);
        }

        /// <summary>
        /// 数値ダブルクリック 実行メソッド
        /// </summary>
        private void ExecuteValueDoubleClickCommand()
        {
            // rowModel stays null until SetRowModel is called, so a double click before that does
            // nothing.
            if (rowModel == null)
            {
                return;
            }

            var nowProgramNo = rowModel.ProgramNo;
            // The converter receives every bit value followed by the display format index as the
            // last element, so 16 bits make 17 entries.
            var value = new object[Bit.Length + 1];
            for (var c = 0; c < Bit.Length; c++)
            {
                value[c] = Bit[c]?.Value;
            }

            value[value.Length - 1] = DisplayFormatIndex;

            // Format index 0 makes the dialog accept a signed 16-bit number, and any other index
            // an unsigned one; the converted row value is the dialog's starting text.
            using (var inputVM = new ValueInputDialogViewModel(DisplayFormatIndex == 0 ? ValueInputDialogViewModel.InputValueType.Signed16 : ValueInputDialogViewModel.InputValueType.Unsigned16, new BitsToValueConverter().Convert(value, typeof(string), null, null).ToString()))
            {
                var confirmation = new ValueInputDialogConfirmation
                {
                    Content = inputVM
                };
                ShowValueInputDialogRequest.Raise(confirmation);

                // The program number is captured before the dialog opens because the row can be
                // rebound to another program while it is shown; the value is written only if the
                // row still shows that program, running mode is on and OK was chosen.
                if ((rowModel?.ProgramNo == nowProgramNo) && IsProgramRunning && (confirmation.EnumConfirmation == ReturnConfirmation.OK))
                {
                    // The write runs on a background task so the UI thread does not wait for the
                    // controller; the entered value is converted to short first.
                    Task.Factory.StartNew(() => rowModel.ExecuteUpdateValue((short)confirmation.IntValue));
                }
            }
        }

        /// <summary>
        /// ModelのPropertyChangedイベントハンドラを登録・解除する。
        /// </summary>
        internal void SetRowModel(BasePortFlagRowModel rowModel)
        {
            // Passing null detaches every bit, leaving each one showing null; otherwise bit i is
            // bound to Models[i], so the new row model needs at least as many entries as Bit.
            this.rowModel = rowModel;
            for (int i = 0; i < Bit.Length; i++)
            {
                Bit[i]?.SetReceiveModelPropertyChanged(rowModel?.Models[i]);
            }
        }

        /// <summary>
        /// 監視モード(運転 / 調整・保守)を設定する。
        /// </summary>
        /// <param name="isProgramRunning">true:運転, false:調整・保守</param>
        internal void SetIsProgramRunning(bool isProgramRunning)
        {
            // Running mode shows 0 in every bit, adjustment or maintenance mode shows blanks, and
            // any forced filter display is cleared in both cases.
            IsProgramRunning = isProgramRunning;
            foreach (BasePortFlagViewModel target in Bit)
            {
                target?.ClearValue(isProgramRunning);
            }
        }
    }
}
