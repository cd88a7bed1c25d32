using Common.Contracts;
using Common.Events;
using Common.Globalization;
using EventAggregator;
using Monitor.Views.Base;
using Monitor.ViewModels.InputPortMonitor;
using Microsoft.Practices.Unity;

namespace Monitor.Views
{
    /// <summary>
    /// 入力ポートモニタービューのコードビハインド
    /// </summary>
    public class InputPortMonitorView : MonitorView
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public InputPortMonitorView(IUnityContainer container)
            : base(container,
              container.Resolve<InputPortMonitorViewModel>())
        {
        }
        #endregion
    }
}
