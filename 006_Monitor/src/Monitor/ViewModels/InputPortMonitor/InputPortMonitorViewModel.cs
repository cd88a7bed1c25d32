/*
 * Input port monitor screen view model. The port/flag monitor base builds its groups from the
 * input port model and group types. Changes to Visibility are broadcast with MonitorKind.InputPort
 * so other parts can react when the screen is shown or hidden.
 */
namespace Monitor.ViewModels.InputPortMonitor
{
    using System.ComponentModel;
    using System.Windows;
    using EventAggregator;
    using Common.BackGroundTask;
    using Common.BaseModel;
    using Common.DialogWindow.ViewModels;
    using Common.Globalization;
    using Microsoft.Practices.Unity;
    using Monitor.Models.InputPortMonitor;
    using Monitor.ViewModels.Base;
    using Monitor.ViewModels.BasePortFlag;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Interactivity;
    using Prism.Interactivity.InteractionRequest;
    using SelCommon.Define;

    public class InputPortMonitorViewModel : BasePortFlagMonitorViewModel
    {
        public override Visibility Visibility
        {
            get
            {
                return this.visibility;
            }

            set
            {
                // Publishes only when the value actually changes. Hidden and Collapsed both send
                // false.
                if (this.SetProperty(ref this.visibility, value))
                {
                    this.eventAggregator.GetEvent<MonitorVisibilityChangeEvent>().Publish(new MonitorVisibilityChangeValue(
                        MonitorKind.InputPort, this.Visibility == Visibility.Visible));
                }
            }
        }

        public InputPortMonitorViewModel() : base()
        {
            // Runs only in a designer, giving the preview an explanation and one sample group.
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                this.Explanation = ResourceService.GetString("InputPortMonitorExplanation");
                this.GroupViewModels.Add(new InputPortGroupViewModel());
            }
        }

        /// <summary>
        /// Runtime constructor: the base resolves the model and creates groups from the two types
        /// given.
        /// </summary>
        public InputPortMonitorViewModel(IUnityContainer container)
            : base(container, typeof(InputPortMonitorModel), typeof(InputPortGroupViewModel))
        {
            this.Explanation = ResourceService.GetString("InputPortMonitorExplanation");
        }
    }
}
