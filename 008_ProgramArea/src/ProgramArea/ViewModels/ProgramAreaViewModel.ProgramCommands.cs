/*
 * Defines the ribbon commands of the program area as Prism DelegateCommands, each built by a
 * Create method from an execute handler, an optional can-execute predicate and ObservesProperty
 * registrations that re-query the predicate when those properties raise change notifications. Each
 * command property stays null until its Create method runs. Execute handlers log or click-log the
 * action and then delegate to methods outside this file. Run, step, pause and stop set
 * IsExecutingCommandToAnyProgram around their awaited work, and stop-all sets
 * IsStoppingAllProgram, so the predicates can block overlapping program commands. Enabling rules
 * combine the controller connection, edit or run Mode, the active program and its task status.
 */
using System;
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Common.Configuration;
using Common.Container;
using Common.DialogWindow.ViewModels;
using Common.Extensions;
using Common.Globalization;
using Common.Mvvm;
using DataManager.Models;
using DataManager.Usecases;
using EditArea.Enums;
using EditArea.Models;
using EditArea.Models.Tools;
using EditArea.ViewModels;
using ErrorCheck.Model;
using EventAggregator;
using Help.Views;
using IFRegProtocol;
using static IFRegProtocol.FENROREXProtocol;
using Microsoft.Practices.ObjectBuilder2;
using Monitor.Usecases.ChangeModeToRun;
using Monitor.Usecases.CheckTask;
using Monitor.Usecases.PauseProgram;
using Monitor.Usecases.RunProgram;
using Monitor.Usecases.StepRunProgram;
using Monitor.Usecases.StopProgram;
using Monitor.Usecases.SwitchBreakPoint;
using Monitor.Usecases.SwitchTraceMode;
using Monitor.Usecases.UpdateProgramStatus;
using Monitor.Usecases.UploadVariable;
using Monitor.Views;
using Prism.Commands;
using Prism.Events;
using ProgramArea.Models;
using ProgramArea.Usecases.CloseProject;
using ProgramArea.Usecases.CreateUserDefItem;
using ProgramArea.Usecases.EditUserDefInstance;
using ProgramArea.UseControl;
using ProgramArea.Utility;
using ProgramArea.Views;
using ProgramList.ProgramTreeArea.Models;
using ProgramList.Views;
using PropertyWindow.ViewModels;
using SelCommand.ViewModels;
using SelCommon.Models;
using SelCommon.Service;
using SelCommon.Utility;
using SelFunctionBlock;

namespace ProgramArea.ViewModels
{
    public partial class ProgramAreaViewModel : Common.DialogWindow.ViewModels.DialogWindowBaseViewModel
    {
        /// <summary>
        /// Save-all is offered only while editing with a project open, so it is disabled in run
        /// mode or before a project is loaded.
        /// </summary>
        private bool CanExecuteSaveAllProgramCommand()
        {
            return Mode == EventAggregator.Mode.Edit && IsOpenProject;
        }

        #region FlashRomWriteCommand
        public DelegateCommand FlashRomWriteCommand { get; private set; }

        private void CreateFlashRomWriteCommand()
        {
            // Each observed property feeds the predicate below, so a change to any of the three
            // re-evaluates whether ROM writing is enabled.
            FlashRomWriteCommand = new DelegateCommand(this.ExecuteFlashRomWriteCommand, this.CanExecuteFlashRomWriteCommand)
                             .ObservesProperty<bool>(() => IsConnectController)
                             .ObservesProperty<EventAggregator.Mode>(() => Mode)
                             .ObservesProperty<bool>(() => CanWriteROM);
        }

        /// <summary>
        /// The handler is async void because a DelegateCommand takes a void action; the ROM write
        /// is awaited so its log entry comes first.
        /// </summary>
        private async void ExecuteFlashRomWriteCommand()
        {

            _log.Info(ResourceService.GetString("WriteROMRibbon"));
            await WriteRomCmdRibbon();
        }

        private bool CanExecuteFlashRomWriteCommand()
        {
            // ROM writing needs a live controller, edit mode and the CanWriteROM flag all true at
            // once.
            return IsConnectController &&
                   Mode == EventAggregator.Mode.Edit &&
                   this.CanWriteROM;
        }
        #endregion

        #region CreateUserDefCommand
        /// <summary>
        /// ユーザー定義を作成するコマンド
        /// </summary>
        public DelegateCommand CreateUserDefCommand { get; private set; }

        private void Create_CreateUserDefCommand()
        {
            // The last observation follows a nested path through ActiveEditAreaViewModel, so
            // selection changes in the active editor also re-query the predicate.
            CreateUserDefCommand = new DelegateCommand(this.ExecuteCreateUserDefCommand, this.CanExecuteCreateUserDefCommand)
                                .ObservesProperty<EventAggregator.Mode>(() => Mode)
                                .ObservesProperty<EditArea.Models.ProgramModel>(() => ActiveProgramModel)
                                .ObservesProperty<object[]>(() => ActiveEditAreaViewModel.SelectedItems);
        }

        private void ExecuteCreateUserDefCommand()
        {
            // ClickLog receives the ribbon group key and the button key for the log entry.
            this.ClickLog("UserItemRibbonGroup", "CreateUserItemRibbon");

            CreateUserDefinition();
        }

        private bool CanExecuteCreateUserDefCommand()
        {
            // Short-circuit order matters: IsContinuingSelectedItems is read only after Mode is
            // Edit and an active program exists.
            if (Mode != EventAggregator.Mode.Edit || this.ActiveProgramModel == null || !this.ActiveEditAreaViewModel.IsContinuingSelectedItems) { return false; }

            return true;
        }


        /// <summary>
        /// ユーザー定義アイテムまたはサブルーチン呼び出しが選択に含まれる時trueを返す
        /// </summary>
        private bool IsContainingUserItemOrSubroutineCall(object[] selected)
        {
            //DiagramItemViewModelでなければ除外
            if (selected.Any(item => !(item is EditArea.ViewModels.DiagramItemViewModel))) { return false; }
            //SUBタグのVMが一つでもあるならtrue
            if (selected.Any(item => ((EditArea.ViewModels.DiagramItemViewModel)item).ItemType == "EXSR")) { return true; }
            //UDEFから始まるVMが一つでもあるならtrue
            if (selected.Any(item => ((EditArea.ViewModels.DiagramItemViewModel)item).ItemType.StartsWith("UDEF"))) { return true; }
            
            // Reached when every selected item is a DiagramItemViewModel but none is EXSR or
            // starts with UDEF; an empty selection also ends here. A selection mixing a UDEF item
            // with any non-diagram item returns false at the first check.
            return false;
        }

        #endregion

        #region EditUserDefCommand
        /// <summary>
        /// ユーザー定義を編集するコマンド
        /// </summary>
        public DelegateCommand EditUserDefCommand { get; private set; }

        private void CreateEditUserDefCommand()
        {
            // Uses the same observations as the create command, so both user-definition buttons
            // refresh on the same mode, program and selection changes.
            EditUserDefCommand = new DelegateCommand(this.ExecuteEditUserDefCommand, this.CanExecuteEditUserDefCommand)
                                .ObservesProperty<EventAggregator.Mode>(() => Mode)
                                .ObservesProperty<EditArea.Models.ProgramModel>(() => ActiveProgramModel)
                                .ObservesProperty<object[]>(() => ActiveEditAreaViewModel.SelectedItems);
        }

        private void ExecuteEditUserDefCommand()
        {
            // Logs under the same ribbon group as creation, with the edit button key.
            this.ClickLog("UserItemRibbonGroup", "EditUserItemRibbon");

            EditUserInstanceProperty();
        }

        private bool CanExecuteEditUserDefCommand()
        {
            // The null check on SelectedItems comes before IsSingleUserItemSelected, which indexes
            // and counts the array.
            return Mode == EventAggregator.Mode.Edit &&
                   ActiveProgramModel != null &&
                   ActiveEditAreaViewModel.SelectedItems != null &&
                   IsSingleUserItemSelected(ActiveEditAreaViewModel.SelectedItems);
        }

        /// <summary>
        /// Examples: [UDEF item] gives true; [UDEF item, UDEF item] gives false on count; a single
        /// EXSR item gives false because only the UDEF prefix qualifies.
        /// </summary>
        private bool IsSingleUserItemSelected(object[] selected)
        {
            //1つではなければ除外
            if (selected.Count() != 1) { return false; }
            //DiagramItemViewModelでなければ除外
            if (!(selected[0] is EditArea.ViewModels.DiagramItemViewModel)) { return false; }
            //比較できる字のNameを持たないなら除外
            var viewModel = selected[0] as EditArea.ViewModels.DiagramItemViewModel;
            // Null or blank ItemType is rejected here because StartsWith would throw on a null
            // string.
            if (string.IsNullOrWhiteSpace(viewModel.ItemType)) { return false; }
            //UDEFから始まらないなら除外
            return viewModel.ItemType.StartsWith("UDEF");
        }

        #endregion

        #region ReinitializeDataCommand
        /// <summary>
        /// プログラムを初期化するコマンド
        /// </summary>
        public DelegateCommand ReinitializeDataCommand { get; private set; }

        private void CreateReinitializeDataCommand()
        {
            // Reinitialization depends only on mode and the active program, so it ignores
            // controller connection.
            ReinitializeDataCommand = new DelegateCommand(this.ExecuteReinitializeDataCommand, this.CanExecuteReinitializeDataCommand)
                                .ObservesProperty<EventAggregator.Mode>(() => Mode)
                                .ObservesProperty<EditArea.Models.ProgramModel>(() => ActiveProgramModel);
        }

        private void ExecuteReinitializeDataCommand()
        {

            _log.Info(ResourceService.GetString("EraseAllItemsRibbon"));
            // The confirmation dialog focuses No by default; ReinitializeData runs only when the
            // result is OK, and any other result leaves the data untouched.
            if (this.ShowDialogWindow(MessageType.TwoButtons, DefaultFocus.No, "EraseAllItemsDialogTitle", "EraseAllItemsDialogMessage", "OkButton", "CancelButton") == ReturnConfirmation.OK)
            {
                ReinitializeData();
            }
        }

        private bool CanExecuteReinitializeDataCommand()
        {
            // Only an active program in edit mode can be erased.
            return Mode == EventAggregator.Mode.Edit &&
                   ActiveProgramModel != null;
        }
        #endregion

        #region CompareProgramCommand
        /// <summary>
        /// プログラムを比較するコマンド
        /// </summary>
        public DelegateCommand CompareProgramCommand { get; private set; }

        private void CreateCompareProgramCommand()
        {
            // Comparison needs the controller, so connection changes also re-query the predicate.
            CompareProgramCommand = new DelegateCommand(this.ExecuteCompareProgramCommand, this.CanExecuteCompareProgramCommand)
                                .ObservesProperty<bool>(() => IsConnectController)
                                .ObservesProperty<EventAggregator.Mode>(() => Mode)
                                .ObservesProperty<EditArea.Models.ProgramModel>(() => ActiveProgramModel);
        }

        private void ExecuteCompareProgramCommand()
        {
            _log.Info(ResourceService.GetString("ProgramCompareRibbon"));
            CompareProgram();
        }

        private bool CanExecuteCompareProgramCommand()
        {
            // Comparing requires a connected controller, edit mode and an active program.
            return IsConnectController &&
                   Mode == EventAggregator.Mode.Edit &&
                   ActiveProgramModel != null;
        }
        #endregion

        #region SwitchModeCommand
        public DelegateCommand SwitchModeCommand { get; private set; }

        private void CreateSwitchModeCommand()
        {
            // Only IsConnectController is observed; the predicate also reads the task status of
            // every tab, which re-queries the command only when it is re-raised by other means.
            SwitchModeCommand = new DelegateCommand(this.ExecuteSwitchModeCommand, this.CanExecuteSwitchModeCommand)
                             .ObservesProperty<bool>(() => IsConnectController);
        }

        private void ExecuteSwitchModeCommand()
        {

            _log.Info(ResourceService.GetString("SwitchAppModeRibbonGroup"));
            // The direction is chosen from the shared ExecuteProgramInfo singleton's Mode, not
            // from this view model's Mode property: Edit switches to run, anything else switches
            // back to edit.
            if (SelCommon.Models.ExecuteProgramInfo.Instance.Mode == EventAggregator.Mode.Edit)
            {
                SwitchToRunMode();
            }
            else
            {
                SwitchToEditMode();
            }
        }

        private bool CanExecuteSwitchModeCommand()
        {
            if (IsConnectController)
            {
                // Enabled when at least one tab's program is not READY. Example: tabs READY and
                // RUNNING give true; all READY, or no tabs, give false.
                return TabList.Any(t => t.ProgModel.TaskStatus != IFRegProtocol.FENROREXProtocol.TaskStatusType.READY);
            }
            return false;
        }
        #endregion

        public DelegateCommand SwitchTraceModeCommand { get; private set; }

        public void CreateSwitchTraceModeCommand()
        {
            // Trace switching is re-queried on connection and mode changes.
            SwitchTraceModeCommand = new DelegateCommand(this.ExecuteSwitchTraceModeCommand, this.CanExecuteSwitchTraceModeCommand)
                             .ObservesProperty<bool>(() => IsConnectController)
                             .ObservesProperty<EventAggregator.Mode>(() => Mode);
        }

        private void ExecuteSwitchTraceModeCommand()
        {

            _log.Info(ResourceService.GetString("SwitchTraceModeRibbonGroup"));
            // Toggles the trace flag on the shared ExecuteProgramInfo singleton, so every reader
            // of that singleton sees the new state.
            ExecuteProgramInfo.Instance.IsTraceOn = !ExecuteProgramInfo.Instance.IsTraceOn;
        }

        private bool CanExecuteSwitchTraceModeCommand()
        {
            // Tracing can be switched only while connected and in run mode.
            return IsConnectController &&
                   Mode == EventAggregator.Mode.Run;
        }

        #region RunProgramCommand
        /// <summary>
        /// プログラム実行コマンド
        /// </summary>
        public DelegateCommand RunProgramCommand { get; private set; }

        private void CreateRunProgramCommand()
        {
            // Observing the task status and both busy flags lets the button disable while another
            // program command or stop-all is in progress.
            RunProgramCommand = new DelegateCommand(this.ExecuteRunProgramCommand, this.CanExecuteRunProgramCommand)
                                .ObservesProperty<bool>(() => IsConnectController)
                                .ObservesProperty<EventAggregator.Mode>(() => Mode)
                                .ObservesProperty<EditArea.Models.ProgramModel>(() => ActiveProgramModel)
                                .ObservesProperty<IFRegProtocol.FENROREXProtocol.TaskStatusType?>(() => ActiveProgramTaskStatus)
                                .ObservesProperty<bool>(() => IsExecutingCommandToActiveProgram)
                                .ObservesProperty<bool>(() => IsStoppingAllProgram);
        }
        
        /// <summary>
        /// プログラム実行コマンド実行時の動作
        /// </summary>
        async public void ExecuteRunProgramCommand()
        {

            _log.Info(ResourceService.GetString("RunProgramRibbon"));
            // The busy flag is raised before the await and cleared after it; if RunProgram throws,
            // the clearing line is not reached and the flag stays true.
            IsExecutingCommandToAnyProgram = true;
            await RunProgram();
            IsExecutingCommandToAnyProgram = false;
        }

        
        /// プログラム実行コマンド実行可否
        public bool CanExecuteRunProgramCommand()
        {
            // 安全回路が確認されていなければ実行しないようにする
            if(!isSafetyCircuit)
            {
                // Checks the isSafetyCircuit field first; the shared helper below also checks the
                // IsSafetyCircuit property.
                return false;
            }
            // Run is allowed in edit mode (isActiveInEditMode true) and, in run mode, only when
            // the active program is READY or PAUSE.
            return CanExecuteProgramCommand(true, IFRegProtocol.FENROREXProtocol.TaskStatusType.READY, IFRegProtocol.FENROREXProtocol.TaskStatusType.PAUSE);
        }

        /// <summary>
        /// Gates run in order: connected, safety circuit, no stop-all, no command in flight for the
        /// active program, then the mode rule. Example: pause with the singleton in Edit returns
        /// false; in run mode with status RUNNING it returns true.
        /// </summary>
        private bool CanExecuteProgramCommand(bool isActiveInEditMode, params IFRegProtocol.FENROREXProtocol.TaskStatusType?[] executeOkStatus)
        {
            if (!IsConnectController) { return false; }
            if (!IsSafetyCircuit) { return false; }
            if (IsStoppingAllProgram) { return false; }
            if (IsExecutingCommandToActiveProgram) { return false; }
            if (SelCommon.Models.ExecuteProgramInfo.Instance.Mode == EventAggregator.Mode.Edit)
            {
                return isActiveInEditMode;
            }
            // The status array is nullable, so a null ActiveProgramModel gives a null status that
            // matches none of the listed values and yields false.
            return executeOkStatus.Contains(ActiveProgramModel?.TaskStatus);
        }
        #endregion

        #region StepRunProgramCommand
        public DelegateCommand StepRunProgramCommand { get; private set; }

        private void CreateStepRunProgramCommand()
        {
            // Mirrors the run command's observations because step-run shares its predicate.
            StepRunProgramCommand = new DelegateCommand(this.ExecuteStepRunProgramCommand, this.CanExecuteStepRunProgramCommand)
                                .ObservesProperty<bool>(() => IsConnectController)
                                .ObservesProperty<EventAggregator.Mode>(() => Mode)
                                .ObservesProperty<EditArea.Models.ProgramModel>(() => ActiveProgramModel)
                                .ObservesProperty<IFRegProtocol.FENROREXProtocol.TaskStatusType?>(() => ActiveProgramTaskStatus)
                                .ObservesProperty<bool>(() => IsExecutingCommandToActiveProgram)
                                .ObservesProperty<bool>(() => IsStoppingAllProgram);
        }

        async public void ExecuteStepRunProgramCommand()
        {
            _log.Info(ResourceService.GetString("StepRunProgramRibbon"));
            // Same busy-flag bracketing as run, so stop-all stays disabled while stepping.
            IsExecutingCommandToAnyProgram = true;
            await StepRunProgram();
            IsExecutingCommandToAnyProgram = false;
        }

        public bool CanExecuteStepRunProgramCommand()
        {
            // Step-run uses exactly the run gate, including the safety-circuit field check.
            return CanExecuteRunProgramCommand();
        }
        #endregion

        #region PauseProgramCommand
        public DelegateCommand PauseProgramCommand { get; private set; }

        private void CreatePauseProgramCommand()
        {
            // Same observations as run, so pause tracks status changes of the active program.
            PauseProgramCommand = new DelegateCommand(this.ExecutePauseProgramCommand, this.CanExecutePauseProgramCommand)
                                .ObservesProperty<bool>(() => IsConnectController)
                                .ObservesProperty<EventAggregator.Mode>(() => Mode)
                                .ObservesProperty<EditArea.Models.ProgramModel>(() => ActiveProgramModel)
                                .ObservesProperty<IFRegProtocol.FENROREXProtocol.TaskStatusType?>(() => ActiveProgramTaskStatus)
                                .ObservesProperty<bool>(() => IsExecutingCommandToActiveProgram)
                                .ObservesProperty<bool>(() => IsStoppingAllProgram);
        }

        private async void ExecutePauseProgramCommand()
        {
            _log.Info(ResourceService.GetString("PauseProgramRunRibbon"));
            // Raises the busy flag for the duration of the pause request.
            IsExecutingCommandToAnyProgram = true;
            await PauseProgram();
            IsExecutingCommandToAnyProgram = false;
        }

        private bool CanExecutePauseProgramCommand()
        {
            // Pause is never offered in edit mode and, in run mode, only while the active program
            // is RUNNING.
            return CanExecuteProgramCommand(false, IFRegProtocol.FENROREXProtocol.TaskStatusType.RUNNING);
        }
        #endregion

        #region StopProgramCommand
        public DelegateCommand StopProgramCommand { get; private set; }

        private void CreateStopProgramCommand()
        {
            // Same observation set as run and pause.
            StopProgramCommand = new DelegateCommand(this.ExecuteStopProgramCommand, this.CanExecuteStopProgramCommand)
                                .ObservesProperty<bool>(() => IsConnectController)
                                .ObservesProperty<EventAggregator.Mode>(() => Mode)
                                .ObservesProperty<EditArea.Models.ProgramModel>(() => ActiveProgramModel)
                                .ObservesProperty<IFRegProtocol.FENROREXProtocol.TaskStatusType?>(() => ActiveProgramTaskStatus)
                                .ObservesProperty<bool>(() => IsExecutingCommandToActiveProgram)
                                .ObservesProperty<bool>(() => IsStoppingAllProgram);
        }

        private async void ExecuteStopProgramCommand()
        {
            _log.Info(ResourceService.GetString("StopProgramRunRibbon"));
            // Busy flag bracketing keeps stop-all disabled until the stop completes.
            IsExecutingCommandToAnyProgram = true;
            await StopProgram();
            IsExecutingCommandToAnyProgram = false;
        }

        private bool CanExecuteStopProgramCommand()
        {
            // Stop is offered only in run mode while the active program is RUNNING or PAUSE, never
            // in edit mode.
            return CanExecuteProgramCommand(false, IFRegProtocol.FENROREXProtocol.TaskStatusType.RUNNING, IFRegProtocol.FENROREXProtocol.TaskStatusType.PAUSE);
        }
        #endregion

        #region StopAllProgramCommand
        public DelegateCommand StopAllProgramCommand { get; private set; }

        private void CreateStopAllProgramCommand()
        {
            // Observes the any-program busy flag rather than the active-program one, so stop-all
            // waits for a command on any program.
            StopAllProgramCommand = new DelegateCommand(this.ExecuteStopAllProgramCommand, this.CanExecuteStopAllProgramCommand)
                                .ObservesProperty<bool>(() => IsConnectController)
                                .ObservesProperty<bool>(() => IsOpenProject)
                                .ObservesProperty<bool>(() => IsStoppingAllProgram)
                                .ObservesProperty<bool>(() => IsExecutingCommandToAnyProgram);
        }

        private async void ExecuteStopAllProgramCommand()
        {
            _log.Info(ResourceService.GetString("StopProgramRunAllRibbon"));
            // IsStoppingAllProgram also blocks run, step, pause and stop through
            // CanExecuteProgramCommand until StopAllProgram finishes.
            IsStoppingAllProgram = true;
            await StopAllProgram();
            IsStoppingAllProgram = false;
        }

        private bool CanExecuteStopAllProgramCommand()
        {
            // Stop-all needs a connection and an open project, and neither a stop-all nor any
            // program command may be running.
            return IsConnectController &&
                   IsOpenProject &&
                   !IsStoppingAllProgram &&
                   !IsExecutingCommandToAnyProgram;
        }
        #endregion

        #region BreakPointCommand
        public DelegateCommand BreakPointCommand { get; private set; }

        private void CreateBreakPointCommand()
        {
            // The selected diagram item is observed so the button follows the current selection.
            BreakPointCommand = new DelegateCommand(this.ExecuteBreakPointCommand, this.CanExecuteBreakPointCommand)
                                .ObservesProperty<EventAggregator.Mode>(() => Mode)
                                .ObservesProperty<IFRegProtocol.FENROREXProtocol.TaskStatusType?>(() => ActiveProgramTaskStatus)
                                .ObservesProperty<EditArea.ViewModels.DiagramItemViewModel>(() => SelectedItemViewModel);
        }

        public void ExecuteBreakPointCommand()
        {
            _log.Info(ResourceService.GetString("SwitchBreakPointRibbon"));
            // Passes true to the selected item's breakpoint command; with no selection nothing
            // happens.
            SelectedItemViewModel?.BreakPointCmd(true);
        }

        public bool CanExecuteBreakPointCommand()
        {
            // The selected item decides; no selection means disabled.
            return SelectedItemViewModel?.CanBreakPointCmd() ?? false;
        }
        #endregion

        #region RemoveAllBreakPointCommand
        public DelegateCommand RemoveAllBreakPointCommand { get; private set; }

        private void CreateRemoveAllBreakPointCommand()
        {
            // The last observation follows the nested IsBreakPointChanged flag so adding or
            // removing a breakpoint re-queries the predicate.
            RemoveAllBreakPointCommand = new DelegateCommand(this.ExecuteRemoveAllBreakPointCommand, this.CanExecuteRemoveAllBreakPointCommand)
                                .ObservesProperty<EventAggregator.Mode>(() => Mode)
                                .ObservesProperty<EditArea.Models.ProgramModel>(() => ActiveProgramModel)
                                .ObservesProperty<IFRegProtocol.FENROREXProtocol.TaskStatusType?>(() => ActiveProgramTaskStatus)
                                .ObservesProperty<bool>(() => ActiveProgramModel.IsBreakPointChanged);
        }

        public void ExecuteRemoveAllBreakPointCommand()
        {
            _log.Info(ResourceService.GetString("EraseBreakPointAllRibbon"));
            // A null active program gives a null status, which is not READY, so the error dialog
            // is shown and nothing is cleared. In edit mode the predicate allows any status, but
            // this check still requires READY.
            if (ActiveProgramModel?.TaskStatus != IFRegProtocol.FENROREXProtocol.TaskStatusType.READY)
            {
                this.ShowDialogWindow(MessageType.OneButton, DefaultFocus.Yes, "BreakPointErrTitile", "BreakPointErrMessageInRunMode", "OkButton");
                return;
            }

            if (ActiveEditAreaViewModel != null)
            {
                // Breakpoints are cleared in both the main editor and the subroutine view, each
                // skipped when its view model is null.
                foreach (var item in ActiveEditAreaViewModel.Items.Where(item => item.IsBreakPointSet))
                {
                    item.BreakPointCmd(false);
                }
            }

            if (SubroutineViewModel != null)
            {
                foreach (var item in SubroutineViewModel.Items.Where(item => item.IsBreakPointSet))
                {
                    item.BreakPointCmd(false);
                }
            }

            // Saving runs after both loops, once every item-level breakpoint has been cleared.
            ActiveProgramModel?.SaveBreakPoints(null);
        }

        public bool CanExecuteRemoveAllBreakPointCommand()
        {
            // Disabled without an active program or when its BreakPoints.BP collection is empty.
            if (ActiveProgramModel == null) { return false; }
            if (!ActiveProgramModel.BreakPoints.BP.Any()) { return false; }
            if (Mode != EventAggregator.Mode.Edit)
            {
                // Outside edit mode removal is allowed only when the active program is READY.
                return ActiveProgramTaskStatus == IFRegProtocol.FENROREXProtocol.TaskStatusType.READY;
            }
            return true;
        }
        #endregion

        #region ViewSubroutineCommand
        public DelegateCommand ViewSubroutineCommand { get; private set; }

        private void CreateViewSubroutineCommand()
        {
            // Subroutine visibility is observed so the button refreshes when the view is shown or
            // hidden.
            ViewSubroutineCommand = new DelegateCommand(this.ExecuteViewSubroutine, this.CanExecuteViewSubroutne)
                                .ObservesProperty<EditArea.Models.ProgramModel>(() => ActiveProgramModel)
                                .ObservesProperty<bool>(() => IsSubroutineVisible);
        }

        private void ExecuteViewSubroutine()
        {
            this.ClickLog("ShowWindowRibbonGroup", "SubroutineRibbonGroup");
            ViewSubroutine_Execute();
        }

        private bool CanExecuteViewSubroutne()
        {
            // The null check keeps ViewSubroutine_CanExecute from running without an active
            // program.
            if (ActiveProgramModel == null) { return false; }
            return ViewSubroutine_CanExecute();
        }
        #endregion

        #region ShowNavigationCommand
        public DelegateCommand ShowNavigationCommand { get; private set; }

        private void CreateShowNavigationCommand()
        {
            // Navigation depends only on an active program being present.
            ShowNavigationCommand = new DelegateCommand(this.ExecuteShowNavigation, this.CanExecuteShowNavigation)
                                .ObservesProperty<EditArea.Models.ProgramModel>(() => ActiveProgramModel);
        }

        private void ExecuteShowNavigation()
        {
            _log.Info(ResourceService.GetString("NavigationRibbonGroup"));
            ShowNavigation_Execute();
        }

        private bool CanExecuteShowNavigation()
        {
            return ActiveProgramModel != null;
        }
        #endregion

        #region ShowOptionDialogCommand
        public DelegateCommand ShowOptionDialogCommand { get; private set; }

        private void CreateShowOptionDialogCommand()
        {
            // No predicate is given, so the options command is always enabled.
            ShowOptionDialogCommand = new DelegateCommand(this.ExecuteShowOptionDialogCommand);
        }

        private void ExecuteShowOptionDialogCommand()
        {
            _log.Info(ResourceService.GetString("CallOptionRibbon"));
            ShowOptionDialogs();
        }
        #endregion

        public bool CanContentClose
        {
            get
            {
                // Content can close in edit mode, or in run mode when IsReopenIntoRunMode is false
                // on the shared singleton.
                return SelCommon.Models.ExecuteProgramInfo.Instance.Mode == EventAggregator.Mode.Edit ||
                       !SelCommon.Models.ExecuteProgramInfo.Instance.IsReopenIntoRunMode;
            }
        }

        #region RunProgramCommnad Common Function

        async public Task RunProgram()
        {
            // Wraps the per-program RunProgram in a lambda for ExecuteProgramCommnadFromRibbon;
            // the false argument marks a normal run.
            await this.ExecuteProgramCommnadFromRibbon(
                async programModel => await RunProgram(programModel, false)
            );
        }

        async public Task StepRunProgram()
        {
            // Same path as RunProgram but passes true, which is the only difference between a step
            // and a normal run here.
            await this.ExecuteProgramCommnadFromRibbon(
                async programModel => await RunProgram(programModel, true)
            );
        }

        #endregion
    }
}
