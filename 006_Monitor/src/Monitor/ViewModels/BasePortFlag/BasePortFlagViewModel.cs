/*
 * Abstract view model for a single port or flag bit that mirrors the value of a bound model and
 * can show an input debug-filter override in place of that value. SetReceiveModelPropertyChanged
 * subscribes to one model at a time and copies its Value and DebugFilter changes into Value and
 * Filter, while ExecuteToZero and ExecuteToOne forward writes to that model on background tasks.
 * SetToopTip can also make a bit listen to a list of other bits and show their combined number in
 * decimal and hexadecimal as its tooltip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using Microsoft.Practices.Unity;

using Common.Globalization;

using Monitor.Models.BasePortFlag;
using Monitor.Models.InputPortMonitor;

namespace Monitor.ViewModels.BasePortFlag
{
    /// <summary>
    /// 基本ポートフラグ ViewModel
    /// </summary>
    public abstract class BasePortFlagViewModel : Common.BaseViewModel
    {
        /// <summary>
        /// 数値
        /// </summary>
        public int? value;

        /// <summary>
        /// IN命令フィルタ強制ON(0x2000FFを0以外設定したら表示文字「F」)
        /// </summary>
        private int? filter;

        /// <summary>
        ///  受信モデル
        /// </summary>
        protected BasePortFlagModel receiveModel;

        /// <summary>
        /// ツールチップ生成用のViewModel
        /// </summary>
        private IList<BasePortFlagViewModel> toolTipViewModels;

        /// <summary>
        /// 番号
        /// </summary>
        public int No { get; protected set; }

        /// <summary>
        /// 数値
        /// </summary>
        public int? Value
        {
            get
            {
                // A set Filter hides the stored value: with a stored value of 0 and Filter 1 the
                // getter returns 1, and once Filter is null the stored value shows again.
                return Filter.HasValue ? Filter.Value : value;
            }

            protected set
            {
                // Only the backing value is written, so while a filter is set a new reading is
                // kept but not visible until Filter becomes null.
                SetProperty(ref this.value, value);
            }
        }

        /// <summary>
        /// IN命令フィルタ強制ON(0x2000FFを0以外設定したら表示文字「F」)
        /// </summary>
        public int? Filter
        {
            get
            {
                return filter;
            }

            protected set
            {
                if (SetProperty(ref filter, value))
                {
                    // The Value getter depends on Filter, so listeners are told Value changed as
                    // well whenever the filter actually changes.
                    RaisePropertyChanged(nameof(Value));
                }
            }
        }

        /// <summary>
        /// ツールチップ文字列
        /// </summary>
        private string toolTip;

        /// <summary>
        /// ツールチップ文字列
        /// </summary>
        public string ToolTip
        {
            get
            {
                return toolTip;
            }

            private set
            {
                SetProperty(ref toolTip, value);
            }
        }

        /// <summary>
        /// デザイン時用コンストラクタ
        /// </summary>
        /// <param name="no">デザイナ用No.</param>
        public BasePortFlagViewModel(int no)
        {
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                // No is assigned only in the designer; at run time this constructor leaves it at
                // 0.
                No = no;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">Unityインスタンス</param>
        /// <param name="no">番号</param>
        public BasePortFlagViewModel(IUnityContainer container, int no)
        {
            No = no;
        }

        /// <summary>
        /// ModelのPropertyChangedイベントハンドラを登録・解除する。
        /// </summary>
        internal void SetReceiveModelPropertyChanged(BasePortFlagModel model)
        {
            if (receiveModel != null)
            {
                // The handler is removed from the previous model first, so a bit never listens to
                // two models and an old model stops updating it.
                receiveModel.PropertyChanged -= ReceiveModelPropertyChanged;
            }

            receiveModel = model;

            if (receiveModel != null)
            {
                // A bound bit starts at 0 until the model raises its first change; an unbound bit
                // shows null.
                Value = 0;
                receiveModel.PropertyChanged += ReceiveModelPropertyChanged;
            }
            else
            {
                Value = null;
            }
        }

        /// <summary>
        /// モデルのプロパティ変更時に実行されるメソッド
        /// </summary>
        private void ReceiveModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(BasePortFlagModel.Value):
                    // Value follows the model only when the model raises a Value change; the copy
                    // is null if receiveModel has been cleared in the meantime.
                    Value = receiveModel?.Value;
                    break;

                case nameof(InputPortModel.DebugFilter):
                    // Only input-port models carry DebugFilter; for any other model the cast gives
                    // null and Filter is cleared.
                    Filter = (receiveModel as InputPortModel)?.DebugFilter;
                    break;
            }
        }

        /// <summary>
        /// 監視値を0にスルメソッド
        /// </summary>
        internal void ExecuteToZero()
        {
            // The write is started on a background task and not awaited, so the caller does not
            // wait for the controller; with no bound model nothing is done.
            Task.Factory.StartNew(() => receiveModel?.ExecuteToZero());
        }

        /// <summary>
        /// 監視値を1にスルメソッド
        /// </summary>
        internal void ExecuteToOne()
        {
            Task.Factory.StartNew(() => receiveModel?.ExecuteToOne());
        }

        /// <summary>
        /// 監視値をクリアする。(null又は0)
        /// </summary>
        internal void ClearValue(bool isZero)
        {
            // isZero true shows 0 and false shows null; clearing Filter here also raises a Value
            // change when a filter was set.
            Value = isZero ? 0 : (int?)null;
            Filter = null;
        }

        /// <summary>
        /// ツールチップを指定したViewModelから作成・削除する。
        /// </summary>
        /// <param name="viewModels">ツールチップを生成するViewModel</param>
        internal void SetToopTip(IEnumerable<BasePortFlagViewModel> viewModels)
        {
            if (toolTipViewModels != null)
            {
                // Handlers are removed from the previous list before it is dropped, so the old
                // source bits stop refreshing this tooltip.
                toolTipViewModels.ToList().ForEach(viewModel =>
                {
                    viewModel.PropertyChanged -= ToolTipViewModel_PropertyChanged;
                });
                toolTipViewModels = null;
            }

            if (viewModels != null)
            {
                // The sequence is copied to a list so later passes see the same bits; the tooltip
                // is computed once right away and then kept current through each bit's change
                // events.
                toolTipViewModels = viewModels.ToList();
                ToolTipViewModel_PropertyChanged(null, new PropertyChangedEventArgs(nameof(Value)));
                toolTipViewModels.ToList().ForEach(viewModel =>
                {
                    viewModel.PropertyChanged += ToolTipViewModel_PropertyChanged;
                });
            }
            else
            {
                ToolTip = null;
            }
        }

        /// <summary>
        /// ツールチップを生成する対象のViewModelのPropertyChangedイベントハンドラ
        /// </summary>
        private void ToolTipViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Value changes matter here; because Filter changes also raise Value, a forced
            // filter shows up in the tooltip too.
            if (e.PropertyName == nameof(Value))
            {
                short val = 0;
                for (int cnt = 0; cnt < toolTipViewModels.Count(); cnt++)
                {
                    // Each bit's value is shifted by its position, so position 0 is least
                    // significant: values 1, 0, 1 give 1 + 0 + 4 = 5, and a null value counts as
                    // 0.
                    val += (short)((toolTipViewModels.ElementAt(cnt).Value ?? 0) << cnt);
                }

                // val is a short, so with 16 bits and only the last one set it prints -32768 in
                // decimal and 8000 in hexadecimal.
                ToolTip = ResourceService.GetString("MonitorDisplayValueFormatDec") + "：" + val.ToString()
                        + Environment.NewLine
                        + ResourceService.GetString("MonitorDisplayValueFormatHex") + "：" + val.ToString("X");
            }
        }
    }
}
