using Common.Contracts;
using Common.Events;
using Common.Globalization;
using EventAggregator;
using Monitor.Views.Base;
using Monitor.ViewModels.IntegerVariableMonitor;
using Microsoft.Practices.Unity;

namespace Monitor.Views
{
    /// <summary>
    /// 整数変数モニタービューのコードビハインド
    /// </summary>
    public class IntegerVariableMonitorView : MonitorView
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IntegerVariableMonitorView(IUnityContainer container)
            : base(container,
              container.Resolve<IntegerVariableMonitorViewModel>())
        {
        }
        #endregion
    }
}
