using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.DialogWindow.ViewModels;
using EditArea.Models;
using EventAggregator;
using Fenrorex.Sel.SelFunctionBlock;
using IFRegProtocol;
using SelCommon.Models;

namespace ProgramArea.ViewModels
{
    /// <summary>
    /// The members the other pieces of this class call in forms no piece defines: the ribbon's pause, the controller
    /// helpers the ProgramExecution.cs lambdas call, and ExecuteCommandBackground for the lambda shapes of TabsAndTransfer.cs, RunModeSwitch.cs and RestartAndExport.cs.
    /// </summary>
    public partial class ProgramAreaViewModel
    {
        /// <summary>
        /// ShowDialogWindow as Project.cs calls it (buttonName0..2, message0Params): three buttons are OK/Yes, No, Cancel;
        /// two buttons are OK/Yes and Cancel, as DialogWindowBaseViewModel's (okYes, cancel) form.
        /// </summary>
        private new ReturnConfirmation ShowDialogWindow(MessageType type, DefaultFocus focus, string title, string message,
            string buttonName0, string buttonName1 = null, string buttonName2 = null, string[] message0Params = null)
        {
            // A two-button call passes its second name as the third argument, so the second button
            // acts as Cancel. For example ("OkButton", "CancelButton") becomes (OkButton, null,
            // CancelButton).
            return buttonName2 == null
                ? base.ShowDialogWindow(type, focus, title, message, buttonName0, null, buttonName1, message0Params)
                : base.ShowDialogWindow(type, focus, title, message, buttonName0, buttonName1, buttonName2, message0Params);
        }

        private new ReturnConfirmation ShowDialogWindow(MessageType type, DefaultFocus focus, string title, string message,
            string buttonName0, string[] message0Params)
        {
            return base.ShowDialogWindow(type, focus, title, message, buttonName0, message0Params);
        }

        /// <summary>選択中のプログラムを一時停止します。</summary>
        public async Task PauseProgram()
        {
            // Goes through the same ribbon path as run and stop, which supplies the target
            // program.
            await ExecuteProgramCommnadFromRibbon(async (programModel) => { await PauseProgram(programModel); });
        }

        /// <summary>プログラムタブを開きます。</summary>
        private void LaunchProgram(string programName)
        {
            OpenEditArea(new OpenProgramValue(programName));
        }

        #region controller helpers (ProgramExecution.cs)
        // 停止（programModel が null なら全プログラム停止）。isWaitStop なら非稼働になるまで待つ
        private bool StopProgram(ProgramModel programModel, out IFRegProtocol.ErrorData errData, bool isWaitStop)
        {
            var protocol = new FENROREXProtocol();
            // A null model stops every program; otherwise only the given ProgramId is stopped,
            // narrowed to short for the protocol.
            if (!(programModel == null ? protocol.StopAllProgram(out errData) : protocol.StopProgram((short)programModel.ProgramId, out errData)))
            {
                return false;
            }
            // Waiting blocks the calling thread on WaitStop. Stop-all never waits, and a failed
            // send returns false before any wait.
            return !isWaitStop || programModel == null || programModel.WaitStop().Result;
        }

        // 先頭から実行
        private bool RunProgram(ProgramModel programModel, out IFRegProtocol.ErrorData errData, bool isFromBeginning)
        {
            return new FENROREXProtocol().ExecuteProgram((short)programModel.ProgramId, out errData);
        }

        private ProgramModel.CompareProgramResult CompareProgram(ProgramModel programModel, Collection<StepData> stepData, bool needSync, out SelCommand.ErrorData errData)
        {
            return programModel.CompareProgram(stepData, out errData);
        }

        private ProgramModel.TransferProgramResult transferProgram(ProgramModel programModel, Collection<StepData> stepData, out SelCommand.ErrorData errData)
        {
            return programModel.TransferAll(stepData, out errData);
        }

        // ブレークポイント（コントローラの設定数まで、残りは 0）
        private bool setBreakPoint(ProgramModel programModel, IEnumerable<short> breakPoints, int breakPointNum, out IFRegProtocol.ErrorData errData)
        {
            // The controller always receives exactly breakPointNum entries. With 4 slots and
            // points {10, 25} it gets {10, 25, 0, 0}, and points beyond 4 are dropped.
            // breakPointNum must not be negative, or Enumerable.Repeat throws.
            var points = (breakPoints ?? new short[0]).Take(breakPointNum).ToList();
            points.AddRange(Enumerable.Repeat((short)0, breakPointNum - points.Count));
            return new FENROREXProtocol().SetBreakPoint((short)programModel.ProgramId, points.ToArray(), out errData);
        }
        #endregion

        #region ExecuteCommandBackground forms
        /// <summary>The controller calls the RunModeSwitch.cs lambdas make (commander => commander.GetTaskStatus()), keeping the error.</summary>
        private sealed class ProgramCommander
        {
            private readonly FENROREXProtocol protocol = new FENROREXProtocol();
            public IFRegProtocol.ErrorData ErrorData;

            public List<FENROREXProtocol.TaskStatus> GetTaskStatus()
            {
                // A failed request returns null and leaves the error in ErrorData for the caller
                // to read.
                return protocol.GetTaskStatus(out List<FENROREXProtocol.TaskStatus> taskList, out ErrorData) ? taskList : null;
            }
        }

        // RunModeSwitch.cs: (commander => ...)
        private async Task<ExecuteCommandResult<ResultType, ErrorDataType>> ExecuteCommandBackground<ResultType, ErrorDataType>(ProgramModel programModel, Func<ProgramCommander, ResultType> func)
            where ErrorDataType : class
        {
            var commander = new ProgramCommander();
            var result = await Task.Factory.StartNew(() => func(commander));
            // The error is cast with as, so an ErrorDataType that IFRegProtocol.ErrorData does not
            // convert to comes back null.
            return new ExecuteCommandResult<ResultType, ErrorDataType>(result, commander.ErrorData as ErrorDataType);
        }

        // TabsAndTransfer.cs: ((ProgramModel, state) => ...), without an error
        private async Task<ExecuteCommandResult<ResultType, ErrorDataType>> ExecuteCommandBackground<StateType, ResultType, ErrorDataType>(ProgramModel programModel, StateType state, Func<ProgramModel, StateType, ResultType> func)
        {
            var result = await Task.Factory.StartNew(() => func(programModel, state));
            // This form never reports an error; the error slot is always default.
            return new ExecuteCommandResult<ResultType, ErrorDataType>(result, default(ErrorDataType));
        }

        // RestartAndExport.cs: ((m, timeout, cancel) => m.RequestX(timeout)), null when the request succeeded
        private async Task<bool> ExecuteCommandBackgroundWithErrorDialog(ProgramModel programModel, Func<ProgramModel, int, CancellationToken, IFRegProtocol.ErrorData> func)
        {
            // FatalTimeOut is in seconds and the callback takes milliseconds, so 5 becomes 5000.
            var errData = await Task.Factory.StartNew(() => func(programModel, StartupData.FatalTimeOut * 1000, CancellationToken.None));
            if (errData == null)
            {
                return true;
            }
            // Any non-null result is shown to the user before false is returned.
            DisplayCommandError(errData);
            return false;
        }
        #endregion
    }
}
