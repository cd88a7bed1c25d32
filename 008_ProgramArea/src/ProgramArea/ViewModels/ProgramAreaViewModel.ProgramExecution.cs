/*
 * Starts, steps and stops controller programs from the ribbon, and switches the view back to edit
 * mode. Each controller command runs as a new task through ExecuteCommandBackground, which returns
 * the command's result together with the error data written to its out parameter. The
 * WithErrorDialog variants also show that error. RunProgram either resumes a program paused on the
 * controller or switches to run mode. Otherwise it compares the generated program with the
 * controller's copy, transfers it if needed, and starts it from the beginning by setting
 * breakpoints first. SwitchToEditMode waits on switchToRunModeCompleted, guards itself with
 * lockIsSwitchingMode and isSwitchingToEditMode, and releases switchToEditModeCompleted when done.
 */
using Common.DialogWindow.ViewModels;
using EditArea;
using EditArea.Constants;
using EditArea.Models;
using EventAggregator;
using Fenrorex.Sel.SelFunctionBlock;
using IFRegProtocol;
using log4net;
using Microsoft.Practices.Unity;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using ProgramArea.Models;
using ProgramList.Models;
using SelCommand;
using SelCommand.Constants;
using SelCommon.Constants;
using SelCommon.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ProgramArea.ViewModels
{
    /// <summary>
    /// プログラム編集を管理する機能を提供します。
    /// </summary>
    public partial class ProgramAreaViewModel : DialogWindowBaseViewModel
    {
        /// <summary>選択中のプログラムを停止します。</summary>
        public async Task StopProgram()
        {
            // ExecuteProgramCommnadFromRibbon does nothing when no program is active, so the stop
            // is sent only for the active program.
            await ExecuteProgramCommnadFromRibbon(async(programModel) =>
            {
                var result = await ExecuteCommandBackground(programModel, (ProgramModel _programModel, out IFRegProtocol.ErrorData errData) =>
                {
                    return StopProgram(_programModel, out errData, true);
                });
                // Any result other than true, including a failed stop, shows the protocol error
                // data written by the stop call.
                if (result.Result != true)
                {
                    DisplayCommandError(result.ErrorData);
                }
            });
        }

        /// <summary>動作中の全プログラムを停止します。</summary>
        public async Task StopAllProgram()
        {
            // コントローラから取得した動作チャンネル状態を取得
            var taskStatusList = await GetTaskStatus();

            // 終了判定
            if (taskStatusList == null || taskStatusList.Any() == false)
            {
                // With no status, or an empty list, there is nothing running to stop, so no
                // command is sent.
                return;
            }

            // The status list only gates the call; it is not passed on, and the stop is issued
            // with a null program model.
            await ExecuteCommandBackgroundWithErrorDialog(null, (ProgramModel _programModel, out IFRegProtocol.ErrorData errData) =>
            {
                return StopProgram(_programModel, out errData, true);
            });
        }

        // タスク内でスロー例外が発生してもハンドリング可能なContetxtが構築されるように汎用メソッドを作成する。
        private async Task<ExecuteCommandResult<ResultType, ErrorDataType>> ExecuteCommandBackground<ResultType, ErrorDataType>(ProgramModel programModel, ExecuteCommandFunc<ResultType, ErrorDataType> func)
        {
            // The error value is a local captured by the lambda and filled through out on the
            // worker task. It is read only after the await, so the value the command wrote is the
            // one returned. An exception thrown by func surfaces at the await in the caller.
            var errData = default(ErrorDataType);
            // The command is queued as a new task, so blocking controller I/O does not run inline
            // on the calling thread.
            var result = await Task.Factory.StartNew(
                () => { return func(programModel, out errData); }
            );
            return new ExecuteCommandResult<ResultType, ErrorDataType>(result, errData);
        }
        // タスク内でスロー例外が発生してもハンドリング可能なContetxtが構築されるように汎用メソッドを作成する。
        private async Task<ExecuteCommandResult<ResultType, ErrorDataType>> ExecuteCommandBackground<StateType, ResultType, ErrorDataType>(ProgramModel programModel, StateType state, ExecuteCommandFuncWithState<StateType, ResultType, ErrorDataType> func)
        {
            // Same as the overload above, but passes a caller-supplied state value through to func
            // unchanged.
            var errData = default(ErrorDataType);
            var result = await Task.Factory.StartNew(
                () => { return func(programModel, state, out errData); }
            );
            return new ExecuteCommandResult<ResultType, ErrorDataType>(result, errData);
        }

        // ExecuteCommandBackgroundと、エラー発生時のダイアログ表示まで行うものをまとめる。
        private async Task<bool> ExecuteCommandBackgroundWithErrorDialog<ErrorDataType>(ProgramModel programModel, ExecuteCommandFunc<bool, ErrorDataType> func)
        {
            // Success returns true at once without any dialog.
            var result = await ExecuteCommandBackground(programModel, func);
            if (result.Result)
            {
                return true;
            }
            else
            {
                // The error is tried first as a SelCommand.ErrorData, then as an
                // IFRegProtocol.ErrorData. If it is neither, for example null, no dialog appears
                // but false is still returned.
                if ((result.ErrorData as SelCommand.ErrorData) != null)
                {
                    DisplayCommandError(result.ErrorData as SelCommand.ErrorData);
                }
                else if ((result.ErrorData as IFRegProtocol.ErrorData) != null)
                {
                    DisplayCommandError(result.ErrorData as IFRegProtocol.ErrorData);
                }
                return false;
            }
        }


        // ExecuteCommandBackgroundと、エラー発生時のダイアログ表示まで行うものをまとめる。
        private async Task<bool> ExecuteCommandBackgroundWithErrorDialog<StateType, ErrorDataType>(ProgramModel programModel, StateType state, ExecuteCommandFuncWithState<StateType, bool, ErrorDataType> func)
        {
            // Stateful counterpart of the method above, with the same error-type dispatch.
            var result = await ExecuteCommandBackground(programModel, state, func);
            if (result.Result)
            {
                return true;
            }
            else
            {
                if ((result.ErrorData as SelCommand.ErrorData) != null)
                {
                    DisplayCommandError(result.ErrorData as SelCommand.ErrorData);
                }
                else if ((result.ErrorData as IFRegProtocol.ErrorData) != null)
                {
                    DisplayCommandError(result.ErrorData as IFRegProtocol.ErrorData);
                }
                return false;
            }
        }

        private DispatcherOperation RaiseInteractionRequest(InteractionRequest<Notification> interactionRequest, Notification notification = null)
        {
            // Raise is posted asynchronously to the UI dispatcher. A null return means there is no
            // current Application, and an empty Notification is used when none is given.
            return Application.Current?.Dispatcher.BeginInvoke(new Action(() => interactionRequest.Raise(notification ?? new Notification())));
        }

        private async void SwitchToEditMode()
        {
            // This only logs; the actual wait happens below.
            if (!switchToRunModeCompleted.IsSet)
            {
                _log.Info("To switch to edit mode, wait for switching to run mode.");
            }

            // The blocking Wait runs on a separate task, so the UI thread is not blocked while
            // run-mode switching finishes.
            await Task.Factory.StartNew(() =>
            {
                switchToRunModeCompleted.Wait();
            });

            // Checking and setting isSwitchingToEditMode under the lock makes a second concurrent
            // call return instead of switching twice.
            lock (lockIsSwitchingMode)
            {
                // 切り替え中なら抜ける/編集モードなら切り替え実行は不要。
                if (isSwitchingToEditMode)
                {
                    return;
                }
                // When already in edit mode, only the command's CanExecute is refreshed.
                if (ExecuteProgramInfo.Instance.Mode == Mode.Edit)
                {
                    SwitchModeCommand.RaiseCanExecuteChanged();
                    return;
                }
                isSwitchingToEditMode = true;
            }

            try
            {
                _log.Info("Start switch to edit mode.");

                // Resetting here makes anyone waiting on switchToEditModeCompleted block until the
                // finally block sets it again.
                switchToEditModeCompleted.Reset();

                lastActiveTabNameToExecute = null;
                // The run-mode tab is remembered before the layouts change, and any pending
                // tab-to-execute is discarded.
                lastActiveTabNameInRunMode = ActiveTabName;

                // レイアウトの保存
                var result = RaiseInteractionRequest(SaveLayoutRequest);
                // Awaiting the save before raising the load keeps the run-mode layout stored
                // before the edit-mode layout replaces it. The await is skipped when there is no
                // dispatcher or the operation is already canceled.
                if (result != null && result.Task.Status != TaskStatus.Canceled)
                {
                    await result;
                }

                // レイアウトの読込
                result = RaiseInteractionRequest(LoadLayoutRequest, new Notification { Content = Mode.Edit });
                // Content carries Mode.Edit so the load handler knows which mode's layout to
                // apply.
                if (result != null && result.Task.Status != TaskStatus.Canceled)
                {
                    await result;
                }

                // The mode becomes Edit only after both layout steps, and the command and
                // CanContentClose bindings are then refreshed.
                ExecuteProgramInfo.Instance.Mode = Mode.Edit;
                SwitchModeCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged("CanContentClose");
                _log.Info("Finish switch to edit mode.");
            }
            finally
            {
                // Done in finally so waiters are released and the flag cleared even if a layout
                // step throws.
                switchToEditModeCompleted.Set();
                isSwitchingToEditMode = false;
            }
        }

        // 選択中のプログラムをコマンド実行中にして、指定の処理を実行します。
        private async Task ExecuteProgramCommnadFromRibbon(Func<ProgramModel, Task> proc)
        {
            // The active model is read once, so the same model gets the flag set and cleared even
            // if the active tab changes during the await.
            var programModel = ActiveProgramModel;
            if (programModel == null) return;

            programModel.IsExecutingCommand = true;

            await proc(programModel);

            programModel.IsExecutingCommand = false;
        }

        // プログラムを実行する/ステップ実行するメソッド
        private async Task RunProgram(ProgramModel programModel, bool isStepRun)
        {
            // The resource key for dialog titles depends on whether this is a step run.
            var errorDialogTitleKey = isStepRun ? "StepRunProgramTitle" : "RunProgramTitle";

            // Outside edit mode, a program that is not running is resumed from the step where the
            // controller paused it, rather than being regenerated and restarted.
            if (ExecuteProgramInfo.Instance.Mode != Mode.Edit
                && programModel.TaskStatus != IFRegProtocol.FENROREXProtocol.TaskStatusType.Running)
            {
                // コントローラからタスク状態を取得し、停止中のステップから実行する
                var taskProgramStatus = await GetProgramTaskStatus(programModel);
                // Null means the status could not be read, so the method stops without a dialog of
                // its own.
                if (taskProgramStatus == null)
                {
                    return;
                }
                else if (taskProgramStatus.Status != FENROREXProtocol.TaskStatusType.Start)
                {
                    // Only a task in Start state can be resumed; any other state shows the restart
                    // error.
                    ShowDialogWindow(MessageType.Error, Common.DialogWindow.ViewModels.DefaultFocus.OkButton, errorDialogTitleKey, "RestartProgramErrMessage", "OkButton");
                    return;
                }
                else
                {
                    await RunProgramEnRoute(programModel, isStepRun, taskProgramStatus.StepNo);
                }
                return;
            }

            // プロジェクトが未保存の場合
            if (FileIO.IsEdited == true && RemindUnsavedPrjYesNo() != Common.DialogWindow.ViewModels.ReturnConfirmation.Yes) return;

            // A false return means the user stopped because some item property is still unset.
            if (!RemindUnsetItemProperty(programModel))
            {
                return;
            }


            // プログラム更新状態のチェック
            bool? compareProgramResult = await CompareProgram(programModel, isStartIndicator: true);
            // Null means generation or comparison failed; CompareProgram has already shown the
            // reason.
            if (compareProgramResult == null){
                return;
            }

            var taskStatusList = await GetTaskStatus();
            if (taskStatusList == null)
            {
                return;
            }

            // The status list just fetched is reused, so the controller is not queried twice.
            var programTaskStatus = await GetProgramTaskStatus(programModel, taskStatusList: taskStatusList);

            // If the controller already holds this exact program and its task is stopped, the view
            // switches to run mode instead of transferring or restarting.
            if(compareProgramResult == true && programModel.TaskStatus != IFRegProtocol.FENROREXProtocol.TaskStatusType.Running && programTaskStatus.Status == IFRegProtocol.FENROREXProtocol.TaskStatusType.Stop){
                lastActiveTabNameToExecute = ActiveTabName;
                SwitchToRunMode(programModel.ProgramId);
                return;
            }
            else if (compareProgramResult == true && programModel.TaskStatus != IFRegProtocol.FENROREXProtocol.TaskStatusType.Running && programTaskStatus.Status == IFRegProtocol.FENROREXProtocol.TaskStatusType.Start)
            {
                // If the program matches and its task is paused in Start state, it resumes from
                // the paused step.
                lastActiveTabNameToExecute = ActiveTabName;
                await RunProgramEnRoute(programModel, isStepRun, programTaskStatus.StepNo);
                return;
            }

            // This program's own task is excluded from the count, so re-running it never counts
            // against the limit. A new program is refused only when the other tasks already reach
            // MaxQuantityTask.
            if ((taskStatusList.Count(t => t.PrgNo != programModel.ProgramId)) >= SelCommon.Constants.StaticConstants.ControllerData.MaxQuantityTask)
            {
                ShowDialogWindow(MessageType.Error, Common.DialogWindow.ViewModels.DefaultFocus.OkButton, errorDialogTitleKey, "ExecuteProgramCountOverMessage", "OkButton");
                return;
            }


            // 対象のプログラムが実行中などであれば停止させる
            if (programTaskStatus.Status == FENROREXProtocol.TaskStatusType.Stop || programTaskStatus.Status == FENROREXProtocol.TaskStatusType.Start)
            {
                // The confirmation defaults to Cancel; anything but Yes leaves the running task
                // alone.
                if (ShowDialogWindow(MessageType.Question, Common.DialogWindow.ViewModels.DefaultFocus.CancelButton, errorDialogTitleKey, "StopExecutingProgramMessage", "OkButton", "CancelButton") != Common.DialogWindow.ViewModels.ReturnConfirmation.Yes)
                {
                    return;
                }

                // 停止を試みる
                if(await StopProgram(programModel) == false)
                {
                    // If stopping fails, nothing is transferred or started.
                    return;
                }
            }

            // プログラム更新有の場合
            if (compareProgramResult == true ||
                await IsTransferProgram(programModel, errorDialogTitleKey))
            {
                // Reached when the program already matched, or when the user agreed to a transfer
                // that succeeded. IsTransferProgram is only asked when the comparison returned
                // false, because the condition short-circuits.
                lastActiveTabNameToExecute = ActiveTabName;

                // 編集モードから実行した場合はどこから実行しても最初から実行
                if (!await RunProgramFromBeginning(programModel, isStepRun))
                {
                    return;
                }

                if (isStepRun)
                {
                    // After a step run starts, a false from the step wait is reported as an
                    // unknown StepRun error.
                    if (await programModel.WaitStepRun(-1) == false)
                    {
                        DisplayCommandError(new IFRegProtocol.ErrorData(IFRegProtocol.CommandType.StepRun, IFRegProtocol.ErrorType.Unknown));
                    }
                }
            }
        }


        //===========================================================
        // private

        /// <returns>bool or Null。取れない場合null</returns>
        private async Task<bool?> CompareProgram(ProgramModel programModel, bool isStartIndicator)
        {
            Collection<StepData> stepDataCollection;
            // プログラムへ情報反映⇒SELファイル生成
            SelProgramGenerationCommon(programModel, out stepDataCollection, true);
            // A null collection means SEL generation produced nothing, which is returned as
            // undetermined.
            if (stepDataCollection == null) return null;

            // The busy indicator is optional; the null-conditional calls skip it if resolution
            // yields null.
            var busyIndicatorManager = _container.Resolve<BusyIndicatorManager>();
            if (isStartIndicator)
            {
                busyIndicatorManager?.Start(true);
            }
            var result = await ExecuteCommandBackground(programModel, stepDataCollection,
                (ProgramModel program, Collection<StepData> _stepDataCollection, out SelCommand.ErrorData errorData) =>
                {
                    return CompareProgram(program, _stepDataCollection, true, out errorData);
                });
            if (isStartIndicator)
            {
                busyIndicatorManager?.End();
            }
            // Success maps to true and Update to false. Hash and NoStep show their own dialogs and
            // return null, and any other result shows the command error and returns null.
            switch (result.Result)
            {
                case ProgramModel.CompareProgramResult.Success: return true;
                case ProgramModel.CompareProgramResult.Update: return false;
                case ProgramModel.CompareProgramResult.Hash: ShowDialogWindow(MessageType.Error, Common.DialogWindow.ViewModels.DefaultFocus.OkButton, "ProgramCompare", "ErrGenerateProgramHash", "OkButton"); return null;
                case ProgramModel.CompareProgramResult.NoStep: ShowDialogWindow(MessageType.Warning, Common.DialogWindow.ViewModels.DefaultFocus.OkButton, "ProgramCompare", "NoStepDataCompare", "OkButton"); return null;
                default: DisplayCommandError(result.ErrorData); return null;
            }
        }

        private async Task<bool> IsTransferProgram(ProgramModel programModel, string titleKey)
        {
            // The user must confirm before anything is generated or sent; declining returns false
            // with no dialog.
            if (ShowDialogWindow(MessageType.Question, Common.DialogWindow.ViewModels.DefaultFocus.CancelButton, titleKey, "IsTransferProgramMessage", "OkButton", "CancelButton") != Common.DialogWindow.ViewModels.ReturnConfirmation.Yes) return false;

            Collection<StepData> stepDataCollection;
            // プログラムへ情報反映⇒SELファイル生成
            SelProgramGenerationCommon(programModel, out stepDataCollection, true);
            if (stepDataCollection == null) return false;

            var busyIndicatorManager = _container.Resolve<BusyIndicatorManager>();
            busyIndicatorManager?.Start(true);
            var result = await ExecuteCommandBackground(programModel, stepDataCollection,
                (ProgramModel program, Collection<StepData> _stepDataCollection, out SelCommand.ErrorData errorData) =>
                {
                    return transferProgram(program, _stepDataCollection, out errorData);
                });
            busyIndicatorManager?.End();

            switch (result.Result)
            {
                // A successful transfer enables ROM writing and publishes TransferCompleteEvent
                // with true.
                case ProgramModel.TransferProgramResult.Success:
                    CanWriteROM = true;
                    _ea.GetEvent<TransferCompleteEvent>().Publish(true);
                    return true;
                case ProgramModel.TransferProgramResult.NoStep:
                    ShowDialogWindow(MessageType.Warning, Common.DialogWindow.ViewModels.DefaultFocus.OkButton, titleKey, "NoStepData", "OkButton");
                    return false;
                case ProgramModel.TransferProgramResult.Hash:
                    ShowDialogWindow(MessageType.Error, Common.DialogWindow.ViewModels.DefaultFocus.OkButton, titleKey, "ErrGenerateProgram", "OkButton");
                    return false;
                default:
                    DisplayCommandError(result.ErrorData);
                    return false;
            }
        }

        // ブレークポイントを設定します。
        private async Task<bool> SetBreakPoint(ProgramModel programModel, IEnumerable<Int16> breakPoints)
        {
            return await ExecuteCommandBackgroundWithErrorDialog(programModel, breakPoints, (ProgramModel program, IEnumerable<Int16> _breakPoints, out IFRegProtocol.ErrorData errData) =>
            {
                // The controller's BreakPointNum constant is passed along with the step numbers to
                // the breakpoint command.
                return setBreakPoint(program, _breakPoints, SelCommon.Constants.StaticConstants.ControllerData.BreakPointNum, out errData);
            });

        }

        /// <summary>
        /// プログラムを先頭から実行/ステップ実行します。
        /// </summary>
        private async Task<bool> RunProgramFromBeginning(ProgramModel programModel, bool isStepRun)
        {
            // 更新後は、初期化しておく
            programModel.ClearStepDataGenerator();

            // A normal run uses the user's breakpoints. A step run instead uses the steps
            // reachable from ATSTART as breakpoints, so the program halts after one step.
            IEnumerable<Int16> breakPoints;
            if (!isStepRun)
            {
                // ブレークポイントを取得
                breakPoints = programModel.GetBreakPointStepNumbers();
                // breakPoints may be null here, so an empty array is used for logging.
                _log.Info($"Run PrgNo.{programModel.ProgramId}: Current StepNo:{EditArea.Constants.StaticConstants.SPECIALNEXTSTEP.ATSTART} Break Points:{ string.Join(" ", breakPoints ?? new Int16[]{})}");
            }
            else
            {
                // 先頭から実行した場合の次のステップを取得
                breakPoints = programModel.GetNextStepNumbers((short)EditArea.Constants.StaticConstants.SPECIALNEXTSTEP.ATSTART);
                _log.Info($"Step run PrgNo.{programModel.ProgramId}: Current StepNo:{EditArea.Constants.StaticConstants.SPECIALNEXTSTEP.ATSTART} Next StepNo:{ string.Join(" ", breakPoints) }");
            }

            // Breakpoints must be in place before the run command; if they fail, the program is
            // not started.
            if (await SetBreakPoint(programModel, breakPoints) == false)
            {
                return false;
            }

            // 対象のプログラムを先頭から実行
            if (await ExecuteCommandBackgroundWithErrorDialog(programModel, (ProgramModel program, out IFRegProtocol.ErrorData errData) =>
            {
                return RunProgram(program, out errData, true);
            })){
                // After a successful start, the run state is initialised and the model is watched.
                // The handler is called once with "TaskStatus" so the current status is handled
                // without waiting for a change.
                programModel.InitializeRunnningProgram();
                programModel.PropertyChanged += PropertyChangedForIntoRunMode;
                PropertyChangedForIntoRunMode(programModel, new PropertyChangedEventArgs("TaskStatus"));

                ExecuteProgramInfo.Instance.PropertyChanged += ExecuteProgramInfo_PropertyChanged;
            }else{
                return false;
            }

            return true;
        }
    }
}
