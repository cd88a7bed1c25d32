using Common.Contracts;
using Common.Events;
using Common.Globalization;
using EventAggregator;
using Monitor.Views.Base;
using Monitor.ViewModels.VirtualInputOutputPortMonitor;
using Microsoft.Practices.Unity;

namespace Monitor.Views
{
    /// <summary>
    /// 仮想入出力ポートモニタービューのコードビハインド
    /// </summary>
    public class VirtualInputOutputPortMonitorView : MonitorView
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VirtualInputOutputPortMonitorView(IUnityContainer container)
            : base(container,
              container.Resolve<VirtualInputOutputPortMonitorViewModel>())
        {
        }
        #endregion
    }
}
