/*
 * Input port group view model that adds release actions to the port/flag group base: releasing the
 * first selected port, or releasing all ports of the group's program. Both actions go through
 * ReleaseConfirmAndExecute, which asks for confirmation and then checks again that the same
 * program is still running. The release runs on a background task, and after a successful release
 * of all ports each bit's displayed value is cleared.
 */
namespace Monitor.ViewModels.InputPortMonitor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using EventAggregator;
    using Common.DialogWindow.ViewModels;
    using Common.Globalization;
    using Microsoft.Practices.Unity;
    using Monitor.Models.InputPortMonitor;
    using Monitor.ViewModels.Base;
    using Monitor.ViewModels.BasePortFlag;
    using Monitor.ViewModels.Dialog;
    using Prism.Commands;
    using Prism.Events;
    using SelCommon.BitAccessor;
    using SelCommon.Define;

    public class InputPortGroupViewModel : BasePortFlagGroupViewModel
    {
        public InputPortGroupViewModel() : base()
        {
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                this.GroupName = ResourceService.GetString("InputPortGroup");
                this.RowViewModels = new List<BasePortFlagRowViewModel>() { new InputPortRowViewModel() };
                // Design-time group acts as the global program marked running, so the designer
                // shows it enabled.
                this.ProgramNo = 0;
                this.IsProgramRunning = true;
                this.ReleaseCommand = new DelegateCommand(() => { });
                this.AllReleaseCommand = new DelegateCommand(() => { });
            }
        }

        public InputPortGroupViewModel(IUnityContainer container, InputPortMonitorModel monitorModel, int? programNo)
            : base(container, monitorModel, programNo, typeof(InputPortRowViewModel))
        {
            this.GroupName = ResourceService.GetString("InputPortGroup");
            // Only single release has a CanExecute check. Release all is always executable and
            // relies on the checks in ReleaseConfirmAndExecute.
            this.ReleaseCommand = new DelegateCommand(this.ExecuteReleaseCommand, this.CanExecuteCommand);
            this.AllReleaseCommand = new DelegateCommand(this.ExecuteAllReleaseCommand);
        }

        private void ExecuteReleaseCommand()
        {
            // Only the first selected port is released, even when several are selected.
            BasePortFlagViewModel portFlagViewModel = this.SelectPortFlagViewModels.FirstOrDefault();

            if (portFlagViewModel == null)
            {
                return;
            }

            this.ReleaseConfirmAndExecute(portFlagViewModel as InputPortViewModel);
        }

        private void ExecuteAllReleaseCommand()
        {
            this.ReleaseConfirmAndExecute(null);
        }

        private async void ReleaseConfirmAndExecute(InputPortViewModel portViewModel)
        {
            if (!this.ProgramNo.HasValue)
            {
                return;
            }

            // Captures the number before the modal dialog so a program switch during the dialog
            // can be detected.
            int programNo = this.ProgramNo.Value;

            if (this.ShowDialogWindow(
                MessageType.CancelYesNo,
                DefaultFocus.Cancel,
                "WarningTitle",
                "MonitorReleaseWaringMessage",
                "YesButton",
                "NoButton") != ReturnConfirmation.Yes)
            {
                return;
            }

            // Both conditions are checked again after the dialog because the active program or its
            // running state may have changed while it was open. A Yes then no longer applies.
            if ((this.ProgramNo != programNo) || !this.IsProgramRunning)
            {
                return;
            }

            if (portViewModel != null)
            {
                // Runs the release off the calling thread. Only the model of that one port is
                // asked to release.
                await System.Threading.Tasks.Task.Factory.StartNew(() => portViewModel.ExecuteRelease());
            }
            else
            {
                // Uses the captured number, not the current property value, so the release targets
                // the program the user confirmed.
                bool result = await System.Threading.Tasks.Task.Factory.StartNew(() => (this.monitorModel as InputPortMonitorModel).ExecuteAllRelease(programNo));

                if (result)
                {
                    // Runs only when the model reports success, and skips empty bit slots through
                    // the null-conditional call.
                    this.RowViewModels.SelectMany(row => row.Bit).ToList().ForEach(bit => bit?.ClearValue(this.IsProgramRunning));
                }
            }
        }
    }
}
