/*
 * Transfers all generated programs to the controller in one pass. AllProgramTransferOtherOwner
 * runs the shared precondition checks and builds step data for every program into a dictionary
 * sorted by program number. It then reads the task status list once, asks the user once if any of
 * those programs is active, and stops each active one. Next it sends every program through
 * ExecuteCommandBackground with a TransferAll callback. After all of them pass, it shows a
 * completion message, enables ROM writing, publishes a transfer-complete event and clears the undo
 * history of every internal program.
 */
using Common.DialogWindow.ViewModels;
using EditArea.Models;
using EventAggregator;
using Fenrorex.Sel.SelFunctionBlock;
using static IFRegProtocol.FENROREXProtocol;
using log4net;
using Microsoft.Practices.Unity;
using Prism.Events;
using ProgramArea.Models;
using SelCommand;
using SelCommon.Constants;
using SelCommon.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ProgramArea.ViewModels
{
    /// <summary>
    /// Describe the ViewModel to process of ProgramArea.
    /// </summary>
    /// <remarks>
    /// 1)Create StepData from EditArea.
    /// 2)Be notified result of Command from CommandExecuter and process.
    /// 3)Process the transfer of Program between PC and ROM by sending command to CommandExecuter.
    /// </remarks>
    public partial class ProgramAreaViewModel : DialogWindowBaseViewModel
    {
        #region private method

        public async Task AllProgramTransferOtherOwner()
        {
            _log.Info("Click transfer all program button.");
            if(!IsAllSelProgramCommonCheckOK())
            {
                return;
            }
            // Keyed by ProgramModelNumberComparer, so both later loops visit programs in ascending
            // ProgramId; two models with the same ProgramId compare equal and would share one key.
            var programs = new SortedDictionary<ProgramModel, Collection<StepData>>(new ProgramModelNumberComparer());
            if(!GenerateAllSelPrograms(programs))
            {
                return;
            }

            // This one status snapshot decides both the confirmation prompt and which programs get
            // stopped below; it is not read again after stopping.
            var taskList = await GetTaskStatus();
            if (taskList == null)
            {
                _log.Error("GetTaskStatus returned null.");
                return;
            }

            // 実行中の有無を確認する。（実行中であればダイアログ表示してNO押下時はやめる。）
            foreach (var progModel in programs.Keys)
            {
                // Any status other than NONE counts as active here, so a paused task also triggers
                // the prompt and is stopped later.
                if (taskList.Any(t =>
                     (t.PrgNo == progModel.ProgramId) && (t.Status != TaskStatusType.NONE)))
                {
                    _log.Debug($"{StaticConstants.ProgNumberHeader}{progModel.ProgramId} is running.");
                    if (ShowDialogWindow(MessageType.Information, DefaultFocus.No,
                                        "programTabRibbon", "IsTransferAllRunningProgramMsg",
                                        "OkButton", "CancelButton") == ReturnConfirmation.No)
                    {
                        _log.Info("User canceled to transfer all program.");
                        return;
                    }
                    // The break limits the prompt to one showing however many programs are active;
                    // any answer other than No lets the whole transfer go on.
                    break;
                }
            }

            // The indicator starts before the stop loop, which lies outside the try/finally, so
            // the stop-failure path must end it by hand.
            var busyIndicator = _container.Resolve<BusyIndicatorManager>();
            busyIndicator?.Start(true);

            foreach (var item in programs)
            {
                // 実行中であればStopする
                if (taskList.Any(t => (t.PrgNo == item.Key.ProgramId) && (t.Status != TaskStatusType.NONE)))
                {
                    if (!await StopProgram(item.Key))
                    {
                        busyIndicator?.End();
                        return;
                    }
                }

                // The delay runs after every program, stopped or not, so with N programs this loop
                // waits N times _waitMillisecondsFromProgramStopToTransfer.
                await Task.Delay(_waitMillisecondsFromProgramStopToTransfer);
            }

            try
            {
                //プログラム転送
                foreach (var item in programs)
                {
                    // The callback receives the program and its step data as state and passes the
                    // model's error out through errData; transferResult carries both Result and
                    // ErrorData.
                    var transferResult =
                        await ExecuteCommandBackground(item.Key, item.Value, (ProgramModel programModel, Collection<StepData> state, out ErrorData errData) =>
                        {
                            return programModel.TransferAll(state, out errData);
                        });
                    // A failure ends the transfer at this program: earlier programs stay
                    // transferred, later ones are not sent, and finally still ends the indicator.
                    // A non-success value not named in the switch falls through and the loop
                    // continues.
                    if (transferResult.Result != ProgramModel.TransferProgramResult.SUCCESS)
                    {
                        switch (transferResult.Result)
                        {
                            case ProgramModel.TransferProgramResult.EMPTY_DATA:
                            {
                                _log.Info("StepDataGeneration returned no stepdata.");
                                string[] tagnames = { item.Key.ProgramId.ToString() };
                                ShowDialogWindow(MessageType.Information, DefaultFocus.No,
                                    "programTabRibbon", "NoStepDataPrgNo", "OkButton", tagnames);
                                return;
                            }
                            case ProgramModel.TransferProgramResult.GENERATE_MAIN_ERROR:
                            {
                                _log.Error("ConvertStepDataToProgram() failed.");
                                string[] tagnames = { item.Key.ProgramId.ToString() };
                                ShowDialogWindow(MessageType.Warning, DefaultFocus.No,
                                    "programTabRibbon", "ErrGenerateProgramPrgNo", "OkButton", tagnames);
                                return;
                            }
                            case ProgramModel.TransferProgramResult.TRANSFER_FAIL:
                            {
                                _log.Error("TransferAll() failed.");
                                DisplayCommandError(transferResult.ErrorData);
                                return;
                            }
                        }
                    }
                }
            }
            finally
            {
                busyIndicator?.End();
            }

            // Reached only when no case above returned.
            ShowDialogWindow(MessageType.Information, DefaultFocus.No, "programTabRibbon", "ProgramTransferAllComplete", "OkButton");
            CanWriteROM = true;

            _ea.GetEvent<TransferCompleteEvent>().Publish(true);

            // Undoヒストリ削除
            foreach (var item in FileIO.InternalProgCollection)
            {
                item.ProgModel._UndoManager.RootTransaction?.Commit();
                item.ProgModel._UndoManager.ClearHistory();
            }
            _log.Info("All program transfer successfully completed.");
        }

        /// <summary>
        /// Stateを使って処理を呼び出します。結果を詰めるEnumで処理の遷移もできます。
        /// </summary>
        private delegate ResultType ExecuteCommandFuncWithState<StateType, ResultType, ErrorDataType>(ProgramModel programModel, StateType state, out ErrorDataType errData);

        /// <summary>
        /// Stateを使わない処理を呼び出します。
        /// </summary>
        private delegate ResultType ExecuteCommandFunc<ResultType, ErrorDataType>(ProgramModel programModel, out ErrorDataType errData);

        /// <summary>
        /// プログラムが実行中であればPauseを呼ぶ
        /// </summary>
        private async Task TryPauseProgramIfRunning(ProgramModel programModel)
        {
            // A null status compares unequal to RUNNING, so no pause is sent in that case.
            var taskStatus = await GetProgramTaskStatus(programModel);
            if(taskStatus?.Status == TaskStatusType.RUNNING)
            {
                await PauseProgram(programModel);
            }
        }

        /// <summary>
        /// プログラムが実行中もしくは一時停止中であればStopを呼ぶ
        /// </summary>
        private async Task TryStopProgramIfRunningOrPaused(ProgramModel programModel)
        {
            var taskStatus = await GetProgramTaskStatus(programModel);
            // Only RUNNING and PAUSED lead to Stop; a null status or any other value leaves the
            // program alone, and the result of StopProgram is discarded.
            if(taskStatus?.Status == TaskStatusType.RUNNING || taskStatus?.Status == TaskStatusType.PAUSED)
            {
                await StopProgram(programModel);
            }
        }

        #endregion

        /// <summary>
        /// SelProgramを作成する共通処理の結果
        /// リターンコードが増えたら適宜追加して行を挿入しないこと
        /// </summary>
        public enum SelProgramGenerationCommonResult : int
        {
            SUCCESS = 0,
            NOT_ALL_PROPERTY_COMPLETED = 1,
            COMMAND_FAIL = 2,
            REJECT_PROJECT_SAVE = 3,
            GENERATE_STEPDATA_FAIL = 4,
            EMPTY_DEFINITION = 5,
            NO_DEFINITION = 6,
            SUBROUTINE_WITHOUT_EXEC_IN_MAIN = 7,
            USERITEMEXISTS_BUT_NO_MAIN_DIAGRAMS = 8,
        }
    }

    /// <summary>
    /// ProgramModelのIDの昇順で比較するComparer
    /// </summary>
    public class ProgramModelNumberComparer : IComparer<ProgramModel>
    {
        /// <summary>
        /// Uses two comparisons instead of subtracting ids, so it cannot overflow; for ids 3 and 7
        /// it returns -1. A null argument throws on the ProgramId access.
        /// </summary>
        public int Compare(ProgramModel x, ProgramModel y)
        {
            if (x.ProgramId > y.ProgramId)
            {
                return 1;
            }
            if (x.ProgramId < y.ProgramId)
            {
                return -1;
            }
            return 0;
        }
    }
}
