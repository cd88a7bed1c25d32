using Common.Contracts;
using Common.Events;
using Common.Globalization;
using EventAggregator;
using Monitor.Views.Base;
using Monitor.ViewModels.RealNumberVariableMonitor;
using Microsoft.Practices.Unity;

namespace Monitor.Views
{
    /// <summary>
    /// 実数変数モニタービューのコードビハインド
    /// </summary>
    public class RealNumberVariableMonitorView : MonitorView
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RealNumberVariableMonitorView(IUnityContainer container)
            : base(container,
              container.Resolve<RealNumberVariableMonitorViewModel>())
        {
        }
        #endregion
    }
}
