/*
 * Real-number variable monitor: the base builds groups from RealNumberVariableMonitorModel with
 * RealNumberVariableGroupViewModel, and this class publishes its visibility changes and registers
 * one group in the container.
 */
using Common.Globalization;
using Microsoft.Practices.Unity;
using Monitor.Models.RealNumberVariableMonitor;
using Monitor.ViewModels.BaseVariable;
using System.Linq;
using System.Windows;

namespace Monitor.ViewModels.RealNumberVariableMonitor
{
    /// <summary>
    /// 実数変数モニタービューモデル
    /// </summary>
    public class RealNumberVariableMonitorViewModel : BaseVariableMonitorViewModel
    {
        #region Properties
        /// <summary>
        /// モニター状態把握用
        /// </summary>
        public override Visibility Visibility
        {
            get { return this.visibility; }

            set
            {
                // Publishes only on an actual change; the flag is true only for Visible, so Hidden
                // and Collapsed both send false.
                if (this.SetProperty(ref this.visibility, value))
                {
                    // モニター状態把握用に発行
                    this.eventAggregator.GetEvent<EventAggregator.MonitorVisibilityChangeEvent>().Publish(
                    new EventAggregator.MonitorVisibilityChangeValue(EventAggregator.MonitorKind.RealNumberVariableMonitor,
                            (this.Visibility == Visibility.Visible)));
                }
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">カンテイナー</param>
        public RealNumberVariableMonitorViewModel(IUnityContainer container)
            : base(container, typeof(RealNumberVariableMonitorModel), typeof(RealNumberVariableGroupViewModel))
        {
            // Picks the first group whose program number is not 0, null included; First throws if
            // no group qualifies.
            var globalGroupViewModel = (RealNumberVariableGroupViewModel)this.GroupViewModels.First(groupViewMode => groupViewMode.ProgramNo != 0 || groupViewMode.ProgramNo == null);

            // Later resolves of RealNumberVariableGroupViewModel from this container return this
            // same instance.
            container.RegisterInstance(globalGroupViewModel);
        }
        #endregion
    }
}
