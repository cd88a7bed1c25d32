/*
 * Moves the program area from edit mode into run mode and reads task status from the controller.
 * SwitchToRunMode waits for any pending edit-mode switch and claims a lock-guarded flag so only
 * one switch proceeds. It then compares each non-stopped program with the controller, swaps the
 * saved layout for the run layout and sets the shared mode. GetTaskStatus fetches every task's
 * status through a background command, and GetProgramTaskStatus picks one program's entry from
 * that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EditArea.Models;
using EventAggregator;
using IFRegProtocol;
using static IFRegProtocol.FENROREXProtocol;
using Microsoft.Practices.Unity;
using Prism.Interactivity.InteractionRequest;
using ProgramArea.Models;
using SelCommon.Models;
using TaskStatus = IFRegProtocol.FENROREXProtocol.TaskStatus;

namespace ProgramArea.ViewModels
{
    public partial class ProgramAreaViewModel : Common.DialogWindow.ViewModels.DialogWindowBaseViewModel
    {
        /// <summary>
        /// Being async void, callers cannot await this method; they can wait on
        /// switchToRunModeCompleted, which is set in the finally block.
        /// </summary>
        private async void SwitchToRunMode(params int[] excludeProgramNo)
        {
            if (!this.switchToEditModeCompleted.IsSet)
            {
                this._log.Info("To switch to run mode, wait for switching to edit mode.");
            }

            // The blocking Wait runs inside a separate task, so the calling context is not blocked
            // while the edit-mode switch finishes.
            await Task.Factory.StartNew(() =>
            {
                this.switchToEditModeCompleted.Wait();
            });

            // The check and set share one lock, so a concurrent second call returns here. A call
            // also returns here when the mode is already Run, before switchToRunModeCompleted is
            // reset.
            lock (this.lockIsSwitchingMode)
            {
                if (this.isSwitchingToRunMode) return;
                if (ExecuteProgramInfo.Instance.Mode == Mode.Run) return;

                this.isSwitchingToRunMode = true;
            }

            try
            {
                this._log.Info("Start switch to run mode.");

                // Anyone waiting on this event now blocks until the finally block sets it again,
                // including after an early return.
                this.switchToRunModeCompleted.Reset();

                // Check if any program is running.
                if (!this.TabList.Any(p => p.ExecuteMode != ItemArrayViewModel.ActualExecuteMode.Stop)) 
                {
                    this._log.Info("Cancel switch to run mode, because no program is runnning.");
                    return;
                }

                // The prompt is shown only for an edited project, and any answer other than Yes
                // cancels the switch.
                if (FileIO.IsEdited && this.RemindUnsavedPrjYesNo() != Common.DialogWindow.ViewModels.ReturnConfirmation.Yes)
                {
                    this._log.Info("Cancel switch to run mode, because project is not saved.");
                    return;
                }

                var busy = this._container.Resolve<BusyIndicatorManager>();
                busy?.Start(true);

                // The excluded numbers seed the compared list, so those programs are skipped and
                // never compared.
                var comparedProgramNo = new List<int>(excludeProgramNo);

                // Compare programs whether match.
                while (true)
                {
                    // This check is repeated on each pass because the comparison below is awaited.
                    if (!this.TabList.Any(p => p.ExecuteMode != ItemArrayViewModel.ActualExecuteMode.Stop))
                    {
                        this._log.Info("Cancel switch to run mode, because no program is runnning.");
                        busy?.End();
                        return;
                    }

                    var programModel = this.TabList.FirstOrDefault(p =>
                        p.ExecuteMode != ItemArrayViewModel.ActualExecuteMode.Stop && !comparedProgramNo.Contains(p.ProgModel.ProgramId))?.ProgModel;

                    if (programModel == null)
                    {
                        busy?.End();

                        break;
                    }

                    // For example, with programs 1, 2 and 3 running and excludeProgramNo {2},
                    // programs 1 and 3 are compared once each. The next pass finds no candidate
                    // and breaks.
                    var equal = await this.CompareProgram(programModel, false);

                    comparedProgramNo.Add(programModel.ProgramId);

                    // A result of false or null turns off monitoring for that program.
                    if (equal != true) programModel.IsMonitorItem = false;
                }

                // The current layout is saved before the run-mode layout is loaded.
                await this.RaiseInteractionRequest(
                    this.SaveLayoutRequest, null);

                await this.RaiseInteractionRequest(
                    this.LoadLayoutRequest, new Notification { Content = Mode.Run });

                ExecuteProgramInfo.Instance.Mode = Mode.Run;
                ExecuteProgramInfo.Instance.IsReopenIntoRunMode = OptionModel.TestRunTabOption == OptionModel.RunStateOptionStatus.ShowAll;

                this.SwitchModeCommand.RaiseCanExecuteChanged();
                this.RaisePropertyChanged("CanContentClose");

                if (ExecuteProgramInfo.Instance.IsReopenIntoRunMode)
                {
                    // Foreground tabs are taken by descending request order. Only those whose file
                    // name, or tab name when there is no file name, is absent from TabOrderItems
                    // are launched on the UI dispatcher.
                    var tabsOrderByIsForegroundDescend = this.TabList.Where(t => ((TabTag)t.Tag).IsForeground).OrderByDescending(t => ((TabTag)t.Tag).ForegroundFileOpenRequestOrder);
                    foreach (var tab in tabsOrderByIsForegroundDescend)
                    {
                        if (!this._progAreaData.TabOrderItems.Any(item => item.Equals(tab.ProgModel.FileName ?? tab.TabName)))
                        {
                            await System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                 this.LaunchProgram(tab.ProgramName);
                            }));
                        }
                    }

                    // The active tab is chosen in this order: the tab requested for execution,
                    // then the last run-mode tab if a running tab still matches it by number or
                    // file name, then a running tab with IsRecentProgram true first.
                    if (!string.IsNullOrEmpty(this.lastActiveTabNameToExecute))
                        this.ActiveTabName = this.lastActiveTabNameToExecute;
                    else
                    {
                        var tabs = this.TabList.Where(t => t.ExecuteMode != ItemArrayViewModel.ActualExecuteMode.Stop);
                        if (!string.IsNullOrEmpty(this.lastActiveTabNameInRunMode) &&
                            tabs.Any(t => t.ProgNo == this.lastActiveTabNameInRunMode ||
                                          t.ProgModel.FileName == this.lastActiveTabNameInRunMode))
                            this.ActiveTabName = this.lastActiveTabNameInRunMode;
                        else if (tabs.Any())
                            this.ActiveTabName = tabs.OrderByDescending(t => t.ProgModel.IsRecentProgram).First()?.ProgNo;
                    }

                    // Both names are cleared so a later switch does not reuse them.
                    this.lastActiveTabNameToExecute = null;
                    this.lastActiveTabNameInRunMode = null;

                    foreach (ItemArrayViewModel progTab in this.TabList.Where(t => t.ExecuteMode != ItemArrayViewModel.ActualExecuteMode.Stop))
                    {
                        // The item at each running program's current step gets its run state
                        // initialised, and the call is skipped when no item matches that step.
                        progTab.ProgModel.GetItemFromStepNo(progTab.ProgModel.RunningStepNo)?.InitializeItemRunState();
                    }
                }

                this._log.Info("Finish swtch to run mode.");
            }
            finally
            {
                this.switchToRunModeCompleted.Set();

                this.isSwitchingToRunMode = false;
            }
        }

        private async Task<List<TaskStatus>> GetTaskStatus()
        {
            // A null Result marks failure; the error is shown and null is returned, which callers
            // treat as no status.
            var result = await this.ExecuteCommandBackground<List<TaskStatus>, ErrorData>(
                                null, commander => commander.GetTaskStatus());

            if (result.Result == null)
            {
                this.DisplayCommandError(result.ErrorData);
                return null;
            }

            return result.Result;
        }

        private async Task<TaskStatus> GetProgramTaskStatus(ProgramModel programModel, List<TaskStatus> taskStatusList = null)
        {
            if (taskStatusList == null)
            {
                taskStatusList = await this.GetTaskStatus();

                if (taskStatusList == null) return null;
            }

            // SingleOrDefault throws if two entries share a PrgNo. A program with no entry gets a
            // Ready status with -1.
            return taskStatusList.SingleOrDefault(t => t.PrgNo == programModel.ProgramId) ??
                   new TaskStatus(programModel.ProgramId, TaskStatusType.Ready, -1);
        }
    }
}
