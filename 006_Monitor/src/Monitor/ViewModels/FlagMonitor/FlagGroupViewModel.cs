/*
 * Group view model for flag monitoring, with one global or local group per program number. It adds
 * to the port/flag group base a group name chosen by program number, design-time sample content,
 * and a public way to switch the active program being watched.
 */
namespace Monitor.ViewModels.FlagMonitor
{
    using System.ComponentModel;
    using System.Windows;
    using Common.Globalization;
    using Microsoft.Practices.Unity;
    using Monitor.Models.FlagMonitor;
    using Monitor.ViewModels.BasePortFlag;

    public class FlagGroupViewModel : BasePortFlagGroupViewModel
    {
        public FlagGroupViewModel() : base()
        {
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                this.GroupName = ResourceService.GetString("FlagLocalGroup");
                this.RowViewModels = new System.Collections.Generic.List<BasePortFlagRowViewModel>() { new FlagRowViewModel() };
                // Uses the protected setter so the design-time group runs the same program change
                // hooks as a real group.
                this.ProgramNo = 1;
            }
        }

        public FlagGroupViewModel(IUnityContainer container, FlagMonitorModel monitorModel, int? programNo)
            : base(container, monitorModel, programNo, typeof(FlagRowViewModel))
        {
            // Reads the number as left by the base constructor. Zero gives the global name, and
            // any other value, including null, gives the local name.
            if (this.ProgramNo == 0)
            {
                this.GroupName = ResourceService.GetString("FlagGlobalGroup");
            }
            else
            {
                this.GroupName = ResourceService.GetString("FlagLocalGroup");
            }
        }

        public void SetActiveProgram(int? programNo, INotifyPropertyChanged activeProgramModel)
        {
            // Public entry point for the protected base method, which swaps the watched program
            // model and reads its task status at once.
            this.StartMonitorActiveProgram(programNo, activeProgramModel);
        }
    }
}
