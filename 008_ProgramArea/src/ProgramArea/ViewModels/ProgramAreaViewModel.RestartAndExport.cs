/*
 * Resumes, step-runs, pauses and stops a program, follows a running ProgramModel's property
 * changes to switch the view between run and edit mode and to show run errors, and exports the
 * active program to a zip file. A step run sends break points at the next reachable step numbers,
 * sends continue, switches to run mode and then waits for the model to report a stop at a new
 * step. Every command helper returns false as soon as a step fails, so the steps after it are not
 * sent. Export picks a path, then writes one XML entry for the program and one entry for each
 * user-defined item the program uses.
 */
using EditArea.Dialog.Popup.ViewModels;
using EditArea.Startup;
using EditArea.Undo;
using EditArea.Undo.OperationUnit;
using EditArea.ViewModels;
using Prism.Ioc;
using Prism.Mvvm;
using ProgramArea.AssistProgramCommand;
using ProgramArea.Service;
using SelCommon.Constants;
using Common.DialogWindow.ViewModels;
using EditArea.Models;
using EventAggregator;
using ProgramArea.Models;
using ProgramArea.Selecting;
using Prism.Commands;
using Prism.Events;
using SelCommand;
using SelCommon.Models;
using SelCommon.Service;
using SelCommon.Startup;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Serialization;
using static ProgramArea.Service.ProgramService;
using IFRegProtocol;


namespace ProgramArea.ViewModels
{
    public partial class ProgramAreaViewModel : DialogWindowBaseViewModel
    {
        #region プログラム制御

        /// <summary>
        /// 実行モード時に実行中プログラムモデルを監視し、中断、終了、エラーのタイミングで編集モードに切り替える
        /// </summary>
        private void PropertyChangedForIntoRunMode(object sender, PropertyChangedEventArgs e)
        {
            // The sender must be a ProgramModel; any other sender makes this cast throw
            // InvalidCastException.
            var model = (ProgramModel)sender;
            if (e.PropertyName == "TaskStatus")
            {
                // PAUSE and STOP keep the view in run mode for this program id; only END can lead
                // to edit mode.
                if (model.TaskStatus == FENROREXProtocol.TaskStatusType.PAUSE || model.TaskStatus == FENROREXProtocol.TaskStatusType.STOP)
                {
                    SwitchToRunMode(model.ProgramId);
                }
                else if (model.TaskStatus == FENROREXProtocol.TaskStatusType.END)
                {
                    //実行プログラムモデルはRun→Endに状態が変わったときにタスク情報を取得し、いずれかのオブジェクトのタスク状態が
                    //Endに変わったことを監視しているので、本プロパティを購読終了させずに終了すると、
                    //プログラム実行を再度行ったときに、Runになったタイミングでこの処理が呼ばれてしまうので先に購読解除する
                    model.PropertyChanged -= PropertyChangedForIntoRunMode;
                    // The trace handler is detached together with the model handler, so after END
                    // neither reacts to later changes.
                    ExecuteProgramInfo.Instance.PropertyChanged -= ExecuteProgramInfo_PropertyChanged;

                    //実行中のプログラムがまだある場合は編集モードに切り替えない
                    if (!TabList.Any(t => t.ProgModel.TaskStatus != FENROREXProtocol.TaskStatusType.END))
                    {
                        // Edit mode starts only when every tab's program has reached END; for
                        // example, with tabs at END and RUN the view stays in run mode. With no
                        // tabs, Any is false and edit mode starts.
                        SwitchToEditMode();
                    }
                }
            }

            //トレースオンなら実行中の箇所のサブルーチンを選択済み番号としてセット
            if (e.PropertyName == "RunningStepNo")
            {
                // The trace handler ignores its arguments and reads ExecuteProgramInfo.Instance
                // directly, so a null sender and this property name are enough to run it.
                ExecuteProgramInfo_PropertyChanged(null, new PropertyChangedEventArgs("IsTraceOn"));
            }

            //実行エラーのダイアログ表示（停止時もチェックする）
            if (e.PropertyName == "RunningErrorCode" && model.RunningErrorCode != 0)
            {
                // The error item is looked up before dispatching so the queued action can clear
                // its icon; the result may be null.
                ItemModelBase itemModel = model.ShowProgramErrorItem(model.RunningErrorStepNo);

                // The error code is turned into user-facing text here, outside the dispatched
                // action.
                var errstr = SelCommon.Models.TroubleShooting.GetUserErrInformation(model.RunningErrorCode);

                //エラーの場合はダイアログを表示。
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // BeginInvoke queues the dialog on the UI dispatcher and returns at once; the
                    // program id and the error text fill the message parameters.
                    ShowDialogWindow(MessageType.Error, DefaultFocus.OK, "ProgramErrTitle", "ProgramErrMessage", "OkButton", new[] { model.ProgramId.ToString(), errstr });
                    // The error icon is cleared in the same queued action, after ShowDialogWindow
                    // returns.
                    if (itemModel is not null)
                    {
                        //アイテム上のエラーアイコンを消す
                        itemModel.IsProgramError = false;
                    }
                }));

            }
        }

        /// <summary>
        /// トレースオン時、実行中ステップのサブルーチンを選択する
        /// </summary>
        private void ExecuteProgramInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Selection follows execution only in run mode with trace on; in any other state this
            // handler does nothing.
            if (ExecuteProgramInfo.Instance.Mode == Mode.Run && ExecuteProgramInfo.Instance.IsTraceOn)
            {
                ProgramModel model = ActiveProgramModel;
                if (model is not null)
                {
                    RoutineAndItem routineAndItem = model.GetRoutineAndItemFromStepNo(model.RunningStepNo);
                    // A null lookup or a routine value of 0 leaves SelectedSubroutineNo unchanged.
                    if (routineAndItem is not null && routineAndItem.Routine != 0)
                    {
                        SelectedSubroutineNo = routineAndItem.Routine;
                    }
                }
            }
        }
        /// <summary>
        /// プログラムを続けて実行する
        /// </summary>
        /// <param name="programModel">対象のプログラムモデル</param>
        private async Task<bool> RunProgramEnRoute(ProgramModel programModel, bool isStepRun, int currentStepNo)
        {
            // Without a step run the paused program simply continues to its break points; with
            // one, execution is limited to a single step.
            if (!isStepRun)
            {
                //ステップランしてない場合、一時停止中のプログラムを再開させる。
                return await RestartProgramEnRoute(programModel);
            }
            else
            {
                //ステップランしている場合
                return await RestartStepProgram(programModel, currentStepNo);
            }
        }
        /// <summary>
        /// 実行済みプログラムを再開
        /// </summary>
        private async Task<bool> RestartProgramEnRoute(ProgramModel programModel)
        {
            //ブレイクポイント再送信
            var breakStepNos = programModel.GetBreakPointStepNumbers();
            // A null break point list is logged as empty through the fallback array.
            _log.Info($"Run PrgNo.{programModel.ProgramId}: Current StepNo:{programModel.RunningStepNo} Break Points:{string.Join(" ", breakStepNos ?? new short[0])}");
            // Break points are sent again before continuing so that execution stops at them; if
            // sending fails, continue is not sent.
            if (!await SetBreakPoint(programModel, breakStepNos)) { return false; }

            //プログラム実行再開
            if (!await ExecuteCommandBackgroundWithErrorDialog(programModel, (m, timeout, cancel) => m.RequestContinue(timeout))) { return false; }

            //実行モードへ切り替え
            SwitchToRunMode(programModel.ProgramId);

            // True means break points were sent, continue was accepted and the view is in run
            // mode.
            return true;
        }
        /// <summary>
        /// ステップラン
        /// </summary>
        private async Task<bool> RestartStepProgram(ProgramModel programModel, int currentStepNo)
        {
            //ステップランの場合

            if (programModel.IsThisEndOfSubroutine(currentStepNo))
            {
                //EDSR上で停止してるなら、EDSRのすぐ下から始めたい
                return await RestartStepProgramFromEndOfSubroutine(programModel, currentStepNo);
            }
            else
            {
                // Any step that is not the end of a subroutine uses the ordinary next-step break
                // point method.
                return await RestartStepProgramFromOther(programModel, currentStepNo);
            }

        }
        /// <summary>
        /// EDSRからのステップラン
        /// </summary>
        private async Task<bool> RestartStepProgramFromEndOfSubroutine(ProgramModel programModel, int currentStepNo)
        {

            // This path needs two phases: one step command, then, if needed, a break point run
            // until the caller is reached.
            _log.Info($"Step run from EDSR, PrgNo.{programModel.ProgramId}: Current StepNo:{currentStepNo}");

            //ブレークポイントはそのままで1ステップ実行を送信
            if (!await ExecuteCommandBackgroundWithErrorDialog(programModel, (m, timeout, cancel) => m.RequestStepContinue(timeout))) { return false; }

            //実行モードへ切り替え(次ステップまでの停止予約を有効にするため)
            SwitchToRunMode(programModel.ProgramId);

            //次ステップで停止したか
            if (!await programModel.WaitStepRun(currentStepNo))
            {
                // A wait that does not see a stop at a new step is reported as an unknown StepRun
                // error.
                DisplayCommandError(new IFRegProtocol.ErrorData(IFRegProtocol.CommandType.StepRun, IFRegProtocol.ErrorType.Unknown));
                return false;
            }

            // The step number is read again from the model, because the single step has moved
            // execution.
            currentStepNo = programModel.RunningStepNo;
            // For example, if the model now stops at step 120 and this list contains 120,
            // execution is already back in the caller and the step run ends here.
            var nextStepNos = programModel.GetNextStepNumbersOfExSR(currentStepNo);

            //↑は、EDSRの1ステップ目である可能性があり、SRを抜ける前にEXSRに入るかもしれない.
            //上位SRに戻り、SRの最後まで現在のステップを繰り返し、次ステップによっては同じプログラムで同じステップだが
            //別のインスタンスの位置で止まる可能性も有り得る

            //実行後のステップ番号がEXSRに含まれていたなら、1ステップ実行でSR抜けてEXSR入りが完了しているのでここで停止
            if (nextStepNos.Contains((short)currentStepNo))
            {
                // Phase one was enough, so no break points are sent and no second continue is
                // issued.
                _log.Info($"Exit from subroutine, PrgNo.{programModel.ProgramId}: Current StepNo:{currentStepNo}");
                return true;
            }
            else
            {
                //SRの終了した位置で止まっていることがわかったので、SR抜けてEXSR入りするところまでブレークポイントを仕掛けて実行
                _log.Info($"Step run after exit from subroutine, PrgNo.{programModel.ProgramId}: Current StepNo:{currentStepNo} Next StepNo:{string.Join(" ", nextStepNos)}");
                // Phase two sets break points at the caller's next steps and then continues; run
                // mode is already active from phase one.
                if (!await SetBreakPoint(programModel, nextStepNos)) { return false; }

                //プログラム実行再開
                if (!await ExecuteCommandBackgroundWithErrorDialog(programModel, (m, timeout, cancel) => m.RequestContinue(timeout))) { return false; }

                //次ステップで停止したか
                if (!await programModel.WaitStepRun(currentStepNo))
                {
                    // The wait uses the step number read after phase one, so a stop at that same
                    // step again counts as a failure here.
                    DisplayCommandError(new IFRegProtocol.ErrorData(IFRegProtocol.CommandType.StepRun, IFRegProtocol.ErrorType.Unknown));
                    return false;
                }
            }

            // Both phases ended with the model stopped at a new step.
            return true;
        }
        /// <summary>
        /// EXSR以外からのステップラン
        /// </summary>
        private async Task<bool> RestartStepProgramFromOther(ProgramModel programModel, int currentStepNo)
        {
            //通常ステップランの処理

            var nextStepNos = programModel.GetNextStepNumbers(currentStepNo);
            // Unlike the end-of-subroutine path, continue is sent before the switch to run mode,
            // and break points are set only at the next steps.
            _log.Info($"Step run PrgNo.{programModel.ProgramId}: Current StepNo:{currentStepNo} Next StepNo:{string.Join(" ", nextStepNos)}");

            //次の1ステップ先だけにブレークポイントを貼る
            if (!await SetBreakPoint(programModel, nextStepNos)) { return false; }

            //プログラム実行再開
            if (!await ExecuteCommandBackgroundWithErrorDialog(programModel, (m, timeout, cancel) => m.RequestContinue(timeout))) { return false; }

            //実行モードへ切り替え(次ステップまでの停止予約を有効にするため)
            SwitchToRunMode(programModel.ProgramId);

            //次ステップで停止したか
            if (!await programModel.WaitStepRun(currentStepNo))
            {
                // If the model does not report a stop at a new step, the step run reports failure
                // and returns false.
                DisplayCommandError(new IFRegProtocol.ErrorData(IFRegProtocol.CommandType.StepRun, IFRegProtocol.ErrorType.Unknown));
                return false;
            }

            // The program is now stopped at one of the break points from GetNextStepNumbers.
            return true;
        }
        /// <summary>
        /// ユーザー操作でのプログラム停止
        /// </summary>
        private async Task<bool> PauseProgram(ProgramModel programModel)
        {
            // Pause returns once the command result is known; unlike StopProgram it does not wait
            // for the model to confirm the new state.
            return await ExecuteCommandBackgroundWithErrorDialog(programModel, (m, timeout, cancel) => m.RequestPause(timeout));
        }

        /// <summary>
        /// プログラム中止
        /// </summary>
        private async Task<bool> StopProgram(ProgramModel programModel)
        {
            // Stop has two checks: the request must be accepted, and then WaitStop must confirm
            // the program stopped.
            if (!await ExecuteCommandBackgroundWithErrorDialog(programModel, (m, timeout, cancel) => m.RequestStop(timeout))) { return false; }

            //停止したか
            if (!await programModel.WaitStop())
            {
                // An accepted stop request that the model never confirms is reported as an unknown
                // StopPrg error.
                DisplayCommandError(new IFRegProtocol.ErrorData(IFRegProtocol.CommandType.StopPrg, IFRegProtocol.ErrorType.Unknown));
                return false;
            }

            // True only when the request succeeded and the stop was confirmed.
            return true;
        }

        #endregion

        #region プログラムの入出力

        /// <summary>
        /// プログラムを書き出す
        /// <para>純粋なプログラムのみ出力する</para>
        /// </summary>
        public void ExportProgram()
        {
            // Resource key used as the title of every dialog shown during export.
            string _EXPORT_DLG_TITLE = "TitleProgramDataExport";

            // タブ情報取得⇒Null時メッセージ表示 & Return
            ItemArrayViewModel item = TabList.FirstOrDefault(tab => tab.ProgNo == ActiveTabName);
            // No tab whose ProgNo matches ActiveTabName means there is nothing to export.
            if (item == null)
            {
                this.ShowDialogWindow(MessageType.Error, DefaultFocus.OK, _EXPORT_DLG_TITLE, "ErrorProgramTabNotOpened", "OkButton");
                return;
            }
            ProgramModel model = item.ProgModel;
            int progNum = item.ProgNum;

            // Collects the distinct definition IDs of user-defined item instances in the program;
            // LINQ defers the query, so both queries are run again each time they are enumerated,
            // including the Count and OrderBy in WriteProgramExport.
            IEnumerable<Guid> usedUserItemsProgid = model.IdDictionary.Values.Where(item => item is UserDefinedItemInstanceModel).Select(item => (item as UserDefinedItemInstanceModel).Definition.DefinitionID).Distinct();
            IEnumerable<UserDefinedItemModel> usedUserItemsEntity = EditAreaModel.UserDefinedItemArray.Where(item => usedUserItemsProgid.Contains(item.DefinitionID));


            // ファイル選択（選択がない時は戻る）
            string filePath = null;
            // The suggested file name joins the project name, the export format constant, the
            // program id and the extension; a false result means no file was chosen and export
            // stops.
            if (!choosers.SaveFileChooseLogic
                (ref filePath
                , choosers.ShowZipFileSaveChooser
                , _EXPORT_DLG_TITLE
                , string.Format("{0}-{1}{2}{3}", FileIO.ProjectName, StaticConstants.ProgramExportFileFormat, model.ProgramId, StaticConstants.ProgramExportFileExtention)
                , StaticConstants.ProgramExportFileExtention
                ))
            {
                return;
            }

            // 次回の初期フォルダを記憶
            FileChoosers.InitialProgramFileDir = System.IO.Path.GetDirectoryName(filePath);

            #region ファイルの書き出し

            // errmessage always receives a message key, and errParams gains values only for
            // IOException.
            string errmessage;
            List<string> errParams = new List<string>();
            // On failure the message key from WriteProgramExport is shown, with parameters only
            // when some were added.
            if (!WriteProgramExport(filePath, model, usedUserItemsEntity, out errmessage, ref errParams))
            {
                // Only the IOException path adds parameters, so the other errors use the dialog
                // without them.
                if (errParams.Count > 0)
                {
                    this.ShowDialogWindow(MessageType.Error, DefaultFocus.OK, _EXPORT_DLG_TITLE, errmessage, "OkButton", errParams.ToArray());
                }
                else
                {
                    this.ShowDialogWindow(MessageType.Error, DefaultFocus.OK, _EXPORT_DLG_TITLE, errmessage, "OkButton");
                }
                return;
            }

            #endregion
        }

        /// <summary>
        /// プログラムの入出力
        /// </summary>
        private bool WriteProgramExport(string filePath, ProgramModel prog, IEnumerable<UserDefinedItemModel> udef, out string errmessage, ref List<string> errParams)
        {
            // Empty on success; each catch sets its own resource key.
            errmessage = "";
            try
            {
                //テンプレートファイルからのID付き保存のとき、ファイル名は違うケースがあるので壊して書き込む
                if (File.Exists(filePath))
                {
                    // ZipArchiveMode.Update opens an existing archive and keeps its entries, so an
                    // old file is deleted first to start from an empty archive.
                    File.Delete(filePath);
                }

                //ファイル書込
                using (var zip = ZipFile.Open(filePath, ZipArchiveMode.Update))
                {
                    //プログラム書込
                    using (Stream stream = zip.CreateEntry(StaticConstants.ProgNumberHeader + prog.ProgramId + ".xml").Open())
                    using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)))
                    {
                        // UpdateUserItemGUID runs on the user-defined items before the program is
                        // serialized.
                        FileIO.UpdateUserItemGUID(udef);

                        // XMLにシリアライズして保存
                        ProgramModel.GetProgramModelXMLSerializer()
                            .Serialize(writer, prog);

                        //使われてるユーザー定義を保存
                        if (udef.Count() > 0)
                        {
                            // One serializer is created and reused for every user-defined item.
                            var udefSerializar = UserDefinedItemModel.GetUserDefinedItemModelXMLSerializer();
                            // Items are written in ProgramId order, and each entry name is built
                            // from that ProgramId.
                            foreach (var udefitem in udef.OrderBy(item => item.ProgramId))
                            {
                                int udefnum = udefitem.ProgramId;
                                // This entry is created while the program entry's writer is still
                                // open, inside the outer using.
                                using (Stream stream2 = zip.CreateEntry(StaticConstants.UserDefinedItemFileNameFormat + udefnum + ".xml").Open())
                                {
                                    udefSerializar.Serialize(stream2, udefitem);
                                    // IsModified is reset for each item right after it is
                                    // serialized.
                                    udefitem.IsModified = false;
                                }
                            }
                        }
                    }
                }
                // Success is returned only after both usings are disposed, which completes the
                // zip.
                return true;
            }
            catch (PathTooLongException e)
            {
                // PathTooLongException derives from IOException, so it must be caught before the
                // IOException handler to get its own message.
                this._log.Error($"{e.GetType().Name} {filePath}");
                errmessage = "PathTooLongErrMessage";
            }
            catch (IOException e)
            {
                this._log.Error($"{e.GetType().Name} {filePath}");
                // The IOException message receives two parameters: the value 20 and the file name
                // without its folder.
                errParams.Add(20.ToString());
                errParams.Add(System.IO.Path.GetFileName(filePath));
                errmessage = "WriteProgErrMessage";
            }
            catch (UnauthorizedAccessException e)
            {
                this._log.Error($"{e.GetType().Name} {filePath}");
                // Unauthorized access and SecurityException both map to the same message key.
                errmessage = "SecurityErrMessage";
            }
            catch (System.Security.SecurityException e)
            {
                this._log.Error($"{e.GetType().Name} {filePath}");
                errmessage = "SecurityErrMessage";
            }
            catch (Exception e)
            {
                this._log.Error($"{e.GetType().Name} {filePath}");
                errmessage = "SaveErrorMessage";
                // The general handler returns false directly; the specific handlers reach the
                // final return false instead.
                return false;
            }
            // Reached only after one of the specific catch blocks has set errmessage.
            return false;
        }
        #endregion
    }
}
