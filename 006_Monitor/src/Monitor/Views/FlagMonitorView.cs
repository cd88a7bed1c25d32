using Common.Contracts;
using Common.Events;
using Common.Globalization;
using EventAggregator;
using Monitor.Views.Base;
using Monitor.ViewModels.FlagMonitor;
using Microsoft.Practices.Unity;

namespace Monitor.Views
{
    /// <summary>
    /// フラグモニタービューのコードビハインド
    /// </summary>
    public class FlagMonitorView : MonitorView
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FlagMonitorView(IUnityContainer container)
            : base(container,
              container.Resolve<FlagMonitorViewModel>())
        {
        }
        #endregion
    }
}
