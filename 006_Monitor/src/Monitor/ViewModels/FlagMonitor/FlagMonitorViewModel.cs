/*
 * Flag monitor screen view model. It builds its groups through the port/flag monitor base from the
 * flag model and group types, and broadcasts its visibility so other parts can react when the flag
 * monitor is shown or hidden. It also registers one of its groups in the Unity container for
 * shared resolution.
 */
namespace Monitor.ViewModels.FlagMonitor
{
    using System.Linq;
    using System.Windows;
    using EventAggregator;
    using Common.BackGroundTask;
    using Common.BaseModel;
    using Common.DialogWindow.ViewModels;
    using Common.Globalization;
    using Common.Security;
    using Microsoft.Practices.Unity;
    using Monitor.Models.FlagMonitor;
    using Monitor.ViewModels.Base;
    using Monitor.ViewModels.BasePortFlag;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Interactivity;
    using Prism.Interactivity.InteractionRequest;
    using SelCommon.Define;

    /// <summary>
    /// フラグモニタ画面のViewModel
    /// </summary>
    public class FlagMonitorViewModel : BasePortFlagMonitorViewModel
    {
        public override Visibility Visibility
        {
            get
            {
                return this.visibility;
            }

            set
            {
                // Publishes only on a real change, with MonitorKind.Flag and true only for
                // Visible. Hidden and Collapsed both send false.
                if (this.SetProperty(ref this.visibility, value))
                {
                    this.eventAggregator.GetEvent<MonitorVisibilityChangeEvent>().Publish(new MonitorVisibilityChangeValue(
                        MonitorKind.Flag, this.Visibility == Visibility.Visible));
                }
            }
        }

        public FlagMonitorViewModel(IUnityContainer container)
            : base(container, typeof(FlagMonitorModel), typeof(FlagGroupViewModel))
        {
            this.Explanation = ResourceService.GetString("FlagMonitorExplanation");

            // Picks the first group whose program number is not 0. First throws
            // InvalidOperationException if the base built no such group.
            FlagGroupViewModel globalGroupViewModel = (FlagGroupViewModel)this.GroupViewModels.First(groupViewMode => groupViewMode.ProgramNo != 0);
            // After this, resolving FlagGroupViewModel from the container returns this same
            // instance rather than a new one.
            container.RegisterInstance<FlagGroupViewModel>(globalGroupViewModel);
        }
    }
}
