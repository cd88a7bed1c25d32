using Common.Contracts;
using Common.Events;
using Common.Globalization;
using EventAggregator;
using Monitor.Views.Base;
using Monitor.ViewModels.OutputPortMonitor;
using Microsoft.Practices.Unity;

namespace Monitor.Views
{
    /// <summary>
    /// 出力ポートモニタービューのコードビハインド
    /// </summary>
    public class OutputPortMonitorView : MonitorView
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OutputPortMonitorView(IUnityContainer container)
            : base(container,
              container.Resolve<OutputPortMonitorViewModel>())
        {
        }
        #endregion
    }
}
