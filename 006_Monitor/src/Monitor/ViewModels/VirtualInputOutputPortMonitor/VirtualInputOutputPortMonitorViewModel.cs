/*
 * Virtual input/output port monitor: the base builds groups from
 * VirtualInputOutputPortMonitorModel with VirtualInputOutputPortGroupViewModel, and this class
 * sets the localized explanation text and publishes its visibility changes.
 */
using Common.Globalization;
using Microsoft.Practices.Unity;
using Monitor.Models.VirtualInputOutputPortMonitor;
using Monitor.ViewModels.Base;
using Monitor.ViewModels.BasePortFlag;
using System.Windows;

namespace Monitor.ViewModels.VirtualInputOutputPortMonitor
{
    /// <summary>
    /// 仮想入出力ポートモニタービューモデル
    /// </summary>
    public class VirtualInputOutputPortMonitorViewModel : BasePortFlagMonitorViewModel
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
                // Publishes only when SetProperty reports an actual change; the event carries the
                // virtual input/output port monitor kind and a flag that is true only for Visible.
                if (this.SetProperty(ref this.visibility, value))
                {
                    // モニター状態把握用に発行(構造色々あるが、これが基底側)
                    this.eventAggregator.GetEvent<EventAggregator.MonitorVisibilityChangeEvent>().Publish(
                    new EventAggregator.MonitorVisibilityChangeValue(EventAggregator.MonitorKind.VirtualInputOutputPortMonitor,
                            (Visibility == Visibility.Visible)));
                }
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">カンテイナー</param>
        public VirtualInputOutputPortMonitorViewModel(IUnityContainer container)
            : base(container, typeof(VirtualInputOutputPortMonitorModel), typeof(VirtualInputOutputPortGroupViewModel))
        {
            // The explanation is fetched once, at construction, from its resource key.
            this.Explanation = ResourceService.GetString("VirtualInputOutputPortMonitorExplanation");
        }
        #endregion
    }
}
