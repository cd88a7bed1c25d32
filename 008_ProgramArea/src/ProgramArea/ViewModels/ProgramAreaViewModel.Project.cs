/*
 * Drives project-level actions for the program area: checking and converting every internal
 * program to step data, comparing the active program with step data, and creating, opening, saving
 * and closing projects. Most actions share FileIO's static project state and the IsOK flag set by
 * the save dialog. Closing, creating and opening also clear copied items and user-defined toolbox
 * items, then refresh the toolbox categories. Errors from both command protocols and from file
 * operations become localized dialogs through ShowDialogWindow. Opening and closing a project also
 * notify RunMonitorThread, so the monitor follows the same project lifecycle.
 */
using Common.DialogWindow.ViewModels;
using Common.Globalization;
using Common.Properties;
using static DataManager.ParameterData;
using EditArea.Attributes;
using EditArea.Commands.FluentCommands.BaseClass;
using EditArea.Constants;
using EditArea.Controls;
using EditArea.Controls.Interfaces;
using EditArea.Interfaces;
using EditArea.ItemIcon.ViewModels;
using EditArea.Models;
using EditArea.Services;
using EditArea.ViewModels;
using EventAggregator;
using IFRegProtocol;
using log4net;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using ProgramArea.Models;
using ProgramArea.RunMonitor;
using ProgramList.ViewModels;
using SelCommand;
using SelCommon.FENROREXDisplayAndIconItems;
using SelCommon.Models;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using ToolBox.ViewModels;
using ToolBox.ViewModelsConnectingData;
using SelCommon.ViewModels;
using SelFunctionBlock;
using Fenrorex.Sel.SelFunctionBlock;

namespace ProgramArea.ViewModels
{
    public partial class ProgramAreaViewModel : DialogWindowBaseViewModel
    {
        /// <summary>
        /// プログラム変換が実行可能かどうかをチェックする
        /// </summary>
        /// <returns>true: 実行可能, false: 実行不可</returns>
        private bool IsAllSelProgramCommonCheckOK()
        {
            // 全体チェック
            object errParameter;
            // errParameter is filled by the global check and is only read in the subroutine
            // branch, where it is cast to string as the subroutine's name or number for the
            // message.
            SelProgramGenerationCommonResult chkGloballyRet = CheckDiagramsGlobally(out errParameter);
            // Each rejecting result shows its own error dialog and returns false. Any result not
            // listed here, SUCCESS among them, falls through to true.
            if (chkGloballyRet == SelProgramGenerationCommonResult.SUBROUTINE_WITHOUT_EXEC_IN_MAIN)
            {
                // サブルーチンにはあるが、メインプログラム中にexecがないサブルーチンがあった場合
                string[] param = { (string)errParameter };
                ShowDialogWindow(MessageType.Error, DefaultFocus.Cancel, "programTabRibbon", "ErrSubroutineWoExecInMain",
                    buttonName0: "OkButton", message0Params: param);
                return false;
            }
            else if (chkGloballyRet == SelProgramGenerationCommonResult.USERITEMEXISTS_BUT_NO_MAIN_DIAGRAMS)
            {
                // ユーザアイテムがあるのに、それを呼び出すプログラムが1つもない場合
                ShowDialogWindow(MessageType.Error, DefaultFocus.Cancel, "programTabRibbon", 
                    "ErrUserItemExistsButNoMainDiagrams", buttonName0: "OkButton");
                return false;
            }
            else if (chkGloballyRet == SelProgramGenerationCommonResult.NO_DEFINITION)
            {
                // ステップデータ変換単独の場合の処理
                ShowDialogWindow(MessageType.Error, DefaultFocus.Cancel, "programTabRibbon", "ErrDiagramNoDefinition", buttonName0: "OkButton");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 内部プログラム配列を全てステップデータ変換する
        /// </summary>
        /// <param name="stepDataDic">ステップデータ辞書</param>
        private bool GenerateAllSelPrograms(SortedDictionary<ProgramModel, Collection<StepData>> stepDataDic)
        {
            // True only while handling the first program in the loop; it is passed as both display
            // flags to SelProgramGenerationCommon and then cleared.
            bool retDispErrMessage = true;

            // 内部プログラムをステップデータ変換
            foreach (var item in FileIO.InternalProgCollection)
            {
                // プロパティが全て入力されているかチェックし、未入力があれば変換を中止する
                if (item.ProgModel.IsAllItemPropertyCompleted != null && item.ProgModel.IsAllItemPropertyCompleted == false || !item.ProgModel.IsSubroutinesComplete())
                {
                    // The first incomplete program ends the whole conversion. Entries already
                    // added to stepDataDic for earlier programs stay in the caller's dictionary.
                    _log.Error($"StepDataGeneration failed. [{item.ProgNo}] not all property completed");

                    ShowDialogWindow(MessageType.Error, DefaultFocus.Cancel, "programTabRibbon", "NotAllPropertyCompleted",
                        buttonName0: "OkButton");
                    return false;
                }

                // With three internal programs, the first call gets true, true and the second and
                // third get false, false, as retDispErrMessage is cleared below.
                var retStepDataGeneration = SelProgramGenerationCommon(item.ProgModel, out Collection<StepData> stepData, retDispErrMessage, retDispErrMessage);

                // EMPTY_DEFINITION is accepted like SUCCESS, so a program with nothing to convert
                // does not stop the loop. Every other result aborts with false.
                switch (retStepDataGeneration)
                {
                    case SelProgramGenerationCommonResult.SUCCESS:
                    case SelProgramGenerationCommonResult.EMPTY_DEFINITION:
                        break;
                    default:
                        return false;
                }

                // Only non-empty step data is stored, so programs with an empty definition leave
                // no entry. SortedDictionary.Add throws if the same ProgModel key appears twice.
                if (stepData != null && stepData.Count > 0)
                {
                    stepDataDic.Add(item.ProgModel, stepData);
                }
                // Clearing the flag after the first program, whatever its result was, keeps the
                // display flags false for every later program.
                if (retDispErrMessage)
                {
                    retDispErrMessage = false;
                }
            }

            return true;
        }

        // Execute
        public void CompareProgram()
        {
            _log.Info("Click compare program button.");
            // The active program is found by matching each tab's ProgNo against ActiveTabName. No
            // match leads to the "ProgramNotSelected" warning at the end.
            var currentProg = TabList.FirstOrDefault(t => t.ProgNo == ActiveTabName);
            if (currentProg != null)
            {
                // An empty definition is reported to the user here. Other non-success results
                // continue, and only a null stepData stops the compare, with just a log entry.
                if (SelProgramGenerationCommon(currentProg.ProgModel, out Collection<StepData> stepData, true) == SelProgramGenerationCommonResult.EMPTY_DEFINITION)
                {
                    ShowDialogWindow(MessageType.Error, DefaultFocus.Cancel, "ProgramCompare", "NoStepDataCompare",
                        buttonName0: "OkButton");
                    return;
                }
                if (stepData == null)
                {
                    _log.Error("StepDataGeneration returned null.");
                    return;
                }
                // データ分析
                SelCommand.ErrorData errData;
                EditArea.Models.ProgramModel.CompareProgramResult argCompareRet;
                // The program model compares itself against the freshly generated step data.
                // errData is only used when the result is ExecutionFailed.
                argCompareRet = currentProg.ProgModel.CompareProgram(stepData, out errData);
                // StepDataIsEmpty shows the same "NoStepDataCompare" message as the
                // empty-definition case above.
                if (argCompareRet == ProgramModel.CompareProgramResult.StepDataIsEmpty)
                {
                    _log.Info("StepDataGeneration returned no stepdata.");
                    ShowDialogWindow(MessageType.Error, DefaultFocus.Cancel, "ProgramCompare", "NoStepDataCompare",
                        buttonName0: "OkButton");
                }
                else if (argCompareRet == ProgramModel.CompareProgramResult.ConvertToHashFailed)
                {
                    _log.Error("ConvertStepDataToHash() failed.");
                    ShowDialogWindow(MessageType.Error, DefaultFocus.Cancel, "ProgramCompare", "ErrGenerateProgramHash",
                        buttonName0: "OkButton");
                }
                else if (argCompareRet == ProgramModel.CompareProgramResult.ExecutionFailed)
                {
                    _log.Error("CompareProgram() failed.");
                    // Routed to the SelCommand.ErrorData overload, which may also mark the
                    // controller as disconnected.
                    DisplayCommandError(errData);
                }
                else
                {
                    // The program number is the single placeholder value for both the match and
                    // the mismatch messages.
                    string[] message0Params = { currentProg.ProgNo };
                    // Only Succeeded counts as a match. Every other remaining result, whatever it
                    // is, gets the mismatch warning.
                    if (argCompareRet == ProgramModel.CompareProgramResult.Succeeded)
                    {
                        // メッセージボックス表示
                        // 一致しました。
                        ShowDialogWindow(MessageType.Information, DefaultFocus.Cancel, "ProgramCompare", "ProgramCompareResultOK", 
                            buttonName0: "OkButton", message0Params: message0Params);
                    }
                    else
                    {
                        // メッセージボックス表示
                        // 一致しません。
                        ShowDialogWindow(MessageType.Warning, DefaultFocus.Cancel, "ProgramCompare", "ProgramCompareResultNG", 
                            buttonName0: "OkButton", message0Params: message0Params);
                    }
                }
                // Logged after every branch inside the found-program case, including the error
                // dialogs.
                _log.Info("Program compare successfully completed.");
            }
            else
            {
                ShowDialogWindow(MessageType.Warning, DefaultFocus.Cancel, "programTabRibbon", "ProgramNotSelected", 
                    buttonName0: "OkButton");
            }
        }

        private void DisplayCommandError(SelCommand.ErrorData errorData)
        {
            // A null error shows no dialog and leaves the connection flags untouched.
            if (errorData == null)
            {
                _log.Info("DisplayCommandError: errData == null");
                return;
            }

            // The message stays empty for NML, so the dialog still appears, with an empty detail
            // part.
            string message = string.Empty;
            // エラー詳細に表示する文字列
            if (errorData.errType == SelCommand.ErrorType.ErrRsp)
            {
                // Example: errorNo 5, errorName "BUSY", command with value 12 gives "ERROR-5 BUSY
                // (12)". The command is shown by numeric value here and by name in the log line.
                message = $"ERROR-{errorData.errorNo} {errorData.errorName} ({(int)errorData.command})";
            }
            else if (errorData.errType != SelCommand.ErrorType.NML)
            {
                message = $"{SelCommand.SelCommand.GetCommandTypeStr(errorData.errType)} ({(int)errorData.command})";
            }
            _log.Error($"{message} ({errorData.command.ToString()})");

            // 詳細メッセージで表示する文字列
            string[] param = { 18.ToString(), message };

            // param[0] is the fixed text "18" and param[1] the detail built above. The array is
            // passed positionally after buttonName0.
            ShowDialogWindow(MessageType.Error, DefaultFocus.Cancel, "CommunicationErrorTitle", "CommunicationError",
                buttonName0: "OkButton", param);

            // 通信エラー発生
            if (errorData.errType == SelCommand.ErrorType.Communication)
            {
                // Both connection flags are cleared, so later code that reads either one sees the
                // controller as disconnected.
                StartupData.IsConnectController = false;
                DataManagementInstance.ConnectedController = false;
            }
        }

        /// <summary>
        /// Same flow as the SelCommand overload, with two differences: Warning is formatted like
        /// ErrRsp, and the shown number and name come from TroubleShooting rather than straight
        /// from errorData.
        /// </summary>
        private void DisplayCommandError(IFRegProtocol.ErrorData errorData)
        {
            if (errorData == null)
            {
                _log.Info("DisplayCommandError: errorData == null");
                return;
            }

            string message = string.Empty;
            // エラー詳細に表示する文字列
            if (errorData.errType == IFRegProtocol.ErrorType.ErrRsp 
                || errorData.errType == IFRegProtocol.ErrorType.Warning)
            {
                // The raw errorNo is turned into display strings. Only dispErrNo and dispErrName
                // reach the message, not errorData's own name.
                SelCommon.Models.TroubleShooting.GetErrRspErrorName(errorData.errorNo,
                    out string dispErrNo, out string dispErrName);

                message = $"ERROR-{dispErrNo} {dispErrName} ({(int)errorData.command})";

            }
            else if (errorData.errType != IFRegProtocol.ErrorType.NML)
            {
                // Other non-NML types use FENROREXProtocol's type text and the numeric command,
                // e.g. "<type text> (12)".
                message = $"{FENROREXProtocol.GetCommandTypeStr(errorData.errType)} ({(int)errorData.command})";
            }
            _log.Error($"{message} ({errorData.command.ToString()})");

            // 詳細メッセージで表示する文字列
            string[] param = { 18.ToString(), message };

            ShowDialogWindow(MessageType.Error, DefaultFocus.Cancel, "CommunicationErrorTitle", "CommunicationError",
                buttonName0: "OkButton", param);

            // 通信エラー発生
            if (errorData.errType == IFRegProtocol.ErrorType.Communication)
            {
                StartupData.IsConnectController = false;
                DataManagementInstance.ConnectedController = false;
            }
        }

        private void Copy(object item)
        {
            // Anything that is not an enumerable of diagram items, or an empty one, leaves the
            // previously stored selection unchanged.
            if (!(item is IEnumerable<IDiagramItemViewModel> selectedCommands) || selectedCommands.Count() == 0)
            {
                return;
            }
            // The ObservableCollection constructor copies the items, so later changes to the
            // caller's collection do not alter _selectedItems.
            _selectedItems = new ObservableCollection<IDiagramItemViewModel>(selectedCommands);
        }

        internal async void NewCreate()
        {
            // A missing resource gives an empty title rather than null.
            string title = ResourceService.GetString("NewCreateWindowTitle") ?? string.Empty;
            // The current project is closed first, with a save prompt if it was edited. Cancel
            // there leaves everything as it was.
            var ret = await CloseProject();
            if (ret == ReturnConfirmation.Cancel)
            {
                return;
            }

            // An empty name is passed for a new project. The dialog's outcome is read afterwards
            // through IsOK.
            ShowSaveDialog(title, "");

            // IsOK is only true if the save dialog was confirmed. Cancelling returns after the old
            // project has already been closed.
            if (!IsOK)
            {
                //キャンセルボタンを押下したので処理抜け
                return;
            }

            // プロジェクトフォルダパスの読み書きにテンポラリを使用しない
            FileIO.SetPrjFilePath(FileIO.TmpPrjFilePath);

            // CreatePrj returns null on success or a resource key on failure. After a failure the
            // method still goes on to update the name and open the first program.
            string createErrMessage = FileIO.CreatePrj();
            if (createErrMessage != null)
            {
                //存在する場合は既存のプロジェクトを選択してください
                //プロジェクトの作成に失敗しました

                ShowNewCreateErrorMessate(createErrMessage);
            }

            //保存後、以降、上書き保存
            FileIO.UpdateOpenedProjectName();
            // IsOK is reset so the next dialog starts from false and a stale confirmation cannot
            // carry over.
            IsOK = false;

            //コピー済みアイテムをクリア
            PasteService.ClearCopiedItems();
            // The subroutine view is hidden so the new project starts from the main editing area.
            IsSubroutineVisible = false;

            // With no program list or no programs there is nothing to open, and the method returns
            // before the toolbox, symbol and monitor updates below.
            if (ProgramListVM == null || ProgramListVM.Items == null || ProgramListVM.Items.Count == 0)
            {
                return ;
            }
            var firstProgram = ProgramListVM.Items.FirstOrDefault();
            if (firstProgram == null)
            {
                return;
            }
            //プログラムリスト1番目のプログラムを編集エリア上に表示する
            OpenEditArea(new OpenProgramValue(firstProgram.ProgNo));
            // The first program is marked as read in the program list data after it is opened in
            // the edit area.
            _progAreaData.ProgramListData.ChangeIsRead(firstProgram.ProgNo, true);
            //toolboxを操作させる
            IsFrontOfToolbox = true;
            // The remaining symbol count is recalculated for the new project before monitoring
            // starts.
            _progAreaData.RecalcSymbolRest();
            // The run monitor is told about the new project's internal programs, matching the call
            // made when a project is opened.
            ProgramArea.RunMonitor.RunMonitorThread.MonitorProjectOpen(ProgramArea.Models.FileIO.InternalProgCollection);

            // A newly created project is never treated as a sample project.
            IsUseSample = false;
        }

        internal async void OpenProject()
        {
            // An unsaved project is offered for saving first. RemindUnsavedPrj closes the project
            // itself when the user saves or discards.
            if (FileIO.IsEdited)
            {
                // 未保存ならば、メッセージを表示する
                if (RemindUnsavedPrj() == ReturnConfirmation.Cancel)
                {
                    return;
                }
            }

            //接続コマンドを投げてコントローラに接続しているかチェック
            await ExecuteFlashRomCheck();

            // ユーザー定義アイテムをクリア
            FENROREXDisplayIconItems.ClearUserDefinedItem();
            // User-defined items are cleared and the categories refreshed before the file dialog,
            // so this holds even when the user then cancels.
            ToolBoxViewModel.RaiseCategoryList();

            // Null means the dialog was cancelled or did not return true.
            string projectPath = ShowSelectDialog();
            if (projectPath == null)
            {
                return;
            }

            // Loading and result handling are done by the string overload below.
            OpenProject(projectPath);
        }

        private void OpenProject(string filePath)
        {
            // ColorSettingをかけるなきゃいけないので、プロジェクト操作をここに記述
            EditArea.Models.EditAreaModel.ClearUserItems();

            // This instance is replaced by ReadPrj's out value. It is still the object inspected
            // after a failed read.
            MissingFileDialogItem missCollection = new MissingFileDialogItem();
            string isMessage4 = null;
            string isMessage10 = null;
            bool isUserDefinedItemRead = false;
            bool isSubroutineRead = false;
            string[] errSubroutineNumbers = null;

            // ReadPrj reports through its out and ref values. On failure they choose which of
            // three error dialogs to show.
            if (!FileIO.ReadPrj(filePath, out missCollection, ref isMessage4, ref isMessage10, out isUserDefinedItemRead, out isSubroutineRead, out errSubroutineNumbers))
            {
                // A subroutine read problem takes priority; errSubroutineNumbers fills the message
                // placeholders.
                if (isSubroutineRead)
                {
                    ShowDialogWindow(MessageType.Error, DefaultFocus.Cancel, "titleSubroutineReadExceedError", "errSubroutineReadExceedError",
                        buttonName0: "OkButton", message0Params: errSubroutineNumbers);
                }
                else if (!isUserDefinedItemRead)
                {
                    //ユーザー定義アイテム番号の入力ミスのファイルを表示
                    ShowDialogWindow(MessageType.Error, DefaultFocus.Cancel, "titleUserDefItemNumberError", "errUserDefinedItemCannotReadError",
                        buttonName0: "OkButton", message0Params: new string[] { missCollection.MissingFileCollection.Last().MissingFileName });
                }
                else
                {
                    // Failures not flagged by either value get the generic read error with the
                    // selected path.
                    ShowReadErrorMessage(filePath);
                }
                return;
            }

            // Any missing file rejects the whole project. It is closed and copied items, user
            // items and toolbox categories are reset as on close.
            if (missCollection.MissingFileCollection.Count != 0)
            {
                ShowMissFileDialog(missCollection);
                _log.Error($"Failed to read program files. Path:{filePath}");
                FileIO.ClosePrj();
                PasteService.ClearCopiedItems();
                FENROREXDisplayIconItems.ClearUserDefinedItem();
                ToolBoxViewModel.RaiseCategoryList();
            }
            else
            {
                // Each non-blank message from ReadPrj shows its own warning. Loading goes on, and
                // both warnings may appear one after the other.
                if (!string.IsNullOrWhiteSpace(isMessage10))
                {
                    //行間にはつけかえられないコマンドがありました。該当のコマンド:【filePath】
                    ShowDialogWindow(MessageType.Warning, DefaultFocus.Cancel, 
                        "MissingFileWindowTitle", "ExistsIllegalItemsMessage",
                        buttonName0: "OkButton", message0Params: new string[] { isMessage10 });
                }

                // isMessage4 is shown under the "Message10" resource key, while isMessage10 above
                // uses "ExistsIllegalItemsMessage".
                if (!string.IsNullOrWhiteSpace(isMessage4))
                {
                    //制御装置に登録できないコマンドまたは最大数を超えるコマンドがあります。
                    //　・コマンドが登録できる最大数を超えているため、異常停止しました。\n\n【filePath】
                    ShowDialogWindow(MessageType.Warning, DefaultFocus.Cancel, "MissingFileWindowTitle", "Message10",
                        buttonName0: "OkButton", message0Params: new string[] { isMessage4 });
                }

                //シンボルの統合
                DisplayMergeSymbol(true);

                //コピー済みアイテムをクリア
                PasteService.ClearCopiedItems();
                // Hidden here as on new create, so a freshly opened project starts in the main
                // editing area.
                IsSubroutineVisible = false;

                // The toolbox is refreshed before its categories are raised again.
                UpdateToolBox();

                ToolBoxViewModel.RaiseCategoryList();

                FileIO.UpdateOpenedProjectName();

                // Only edit areas holding at least three items get their completion state updated
                // and their property window cleared; smaller ones are skipped.
                foreach (var item in EditAreaViewModelList)
                {
                    if (item.Items.Count >= 3)
                    {
                        item.UpdateItemsPropertyCompleted();
                        item.ClearPropertyWindow();
                    }
                }

                // Subroutine edit areas get the same treatment. Null or empty subroutine lists are
                // skipped.
                foreach (var items in ItemsSubroutineCollection)
                {
                    var list = items.SubroutineCollection;
                    if (list != null && list.Count != 0)
                    {
                        foreach (var item in list)
                        {
                            if (item.Items.Count >= 3)
                            {
                                item.UpdateItemsPropertyCompleted();
                                item.ClearPropertyWindow();
                            }
                        }
                    }
                }
                // The run monitor gets the loaded programs only on this success path, after all
                // edit areas are updated.
                ProgramArea.RunMonitor.RunMonitorThread.MonitorProjectOpen(ProgramArea.Models.FileIO.InternalProgCollection);

                //isUseSample更新
                IsUseSample = SelCommon.Models.StartupData.ExistUnderSampleProjectDir(filePath);
            }
        }

        /// <summary>
        /// "位置変更/シンボル変更/シンボル削除/シンボル保存禁止"の処理
        /// ※解釈変更を行った際にもシンボル対象になるかチェックしてください。
        /// </summary>
        private void DisplayMergeSymbol(bool isOpenProject = false)
        {

            //解釈変更を実施後のシンボルをチェックして、統合ダイアログを呼び出す
            if (_progAreaData.NeedsMergeSymbols())
            {
                // The dialog runs only when merging is needed. Otherwise no symbol recount or
                // overflow check is done here.
                _log.Info("Display merge symbol view.");
                MergeSymbolModel symbolModel = new MergeSymbolModel();
                symbolModel.SymbolList = _progAreaData.MergeSymbolCollection;
                using (var vm = new MergeSymbolViewModel(symbolModel))
                {
                    var conf = new Confirmation { Content = vm };
                    // The callback applies the symbols the user settled on. A Content that is not
                    // a MergeSymbolViewModel leaves the symbols as they were.
                    ShowMergeSymbolRequest.Raise(conf, n =>
                    {
                        var symbolVm = n.Content as MergeSymbolViewModel;
                        if (symbolVm == null) return;
                        _progAreaData.ApplyMergeSymbols(symbolVm.GetSymbolCollection());
                    });
                    // The pending merge list is cleared whatever the callback did, still inside
                    // the using block before vm is disposed.
                    _progAreaData.ClearMergeSymbols();
                }
                // The remaining count is recalculated after merging so the overflow check below
                // uses current data.
                _progAreaData.RecalcSymbolRest();

                if (isOpenProject)
                {
                    // シンボル残量チェック
                    if (SelCommon.Models.StartupData.CurrentSymbolRest < 0)
                    {
                        // A negative remainder is shown as a positive overshoot, e.g.
                        // CurrentSymbolRest of -7 is shown as "7".
                        ShowDialogWindow(MessageType.Warning, DefaultFocus.Cancel, "SymbolOverWarnTitle", "SymbolOverWarnMessage",
                            buttonName0: "OkButton",
                            message0Params: new string[] { Math.Abs((int)SelCommon.Models.StartupData.CurrentSymbolRest).ToString() });
                    }
                }
            }
        }

        internal async Task<ReturnConfirmation> CloseProject()
        {
            // Cancel stays the result only when the unsaved prompt returns it.
            ReturnConfirmation ret = ReturnConfirmation.Cancel;

            // An edited project goes through the prompt, which saves, discards or cancels and
            // closes the project itself unless cancelled.
            if (FileIO.IsEdited)
            {
                // 未保存ならば、メッセージを表示する
                ret = RemindUnsavedPrj();
            }
            else
            {
                // 保存済みならば、そのままClose処理を実行する
                FileIO.ClosePrj();
                // A saved project is closed straight away and counts as a Yes.
                ret = ReturnConfirmation.Yes;
            }

            if (ret != ReturnConfirmation.Cancel)
            {
                _log.Info("Closed Project.");
                // All cleanup below runs for both Yes and No. It stops monitoring before clearing
                // copied and user-defined items.
                ProgramArea.RunMonitor.RunMonitorThread.MonitorProjectClose();

                //コピー済みアイテムをクリア
                EditArea.Services.PasteService.ClearCopiedItems();

                // ユーザー定義アイテムをクリア
                SelCommon.FENROREXDisplayAndIconItems.FENROREXDisplayIconItems.ClearUserDefinedItem();
                ToolBoxViewModel.RaiseCategoryList();

                //接続コマンドを投げてコントローラに接続しているかチェック
                await ExecuteFlashRomCheck();
            }

            // Callers such as NewCreate go on only when this is not Cancel.
            return ret;
        }

        internal bool SaveNameSet()
        {
            // IsNameSave is true only while this save-as runs and is reset on both exits.
            FileIO.IsNameSave = true;
            string title = ResourceService.GetString("NameSaveWindowTitle") ?? string.Empty;
            // The current name is offered as the default in the dialog.
            string projectName = FileIO.ProjectName;

            ShowSaveDialog(title, projectName);

            // A cancelled dialog leaves the project untouched and returns false.
            if (!IsOK)
            {
                FileIO.IsNameSave = false;
                return false;
            }

            // 再作成する前の格納フォルダのパスを保持
            if (FileIO.PrjFolderPath != null)
            {
                // The old folder path is kept only when one exists, so a null path never
                // overwrites an earlier FormerPrjFolderPath.
                FileIO.FormerPrjFolderPath = FileIO.PrjFolderPath;
            }

            // プロジェクトフォルダパスの読み書きにテンポラリを使用しない
            FileIO.SetPrjFilePath(FileIO.TmpPrjFilePath);

            // isMessage receives the path or name used in the save error message.
            string isMessage = null;
            // A failed save-as shows an error, yet the method still goes on and returns true
            // because the dialog was confirmed.
            if (!FileIO.SaveAsPrj(out isMessage))
            {
                ShowSaveErrorMessage(isMessage);
            }

            //保存後、以降、上書き保存
            FileIO.UpdateOpenedProjectName();

            // Both flags are reset so the next dialog and save start from their default state.
            IsOK = false;
            FileIO.IsNameSave = false;

            // A project saved under a new name is no longer treated as a sample project.
            IsUseSample = false;

            _log.Info("Saved Project.");
            return true;
        }

        /// <summary>
        /// Plain save refuses projects under the sample folder. RemindUnsavedPrj sends those
        /// through SaveNameSet instead.
        /// </summary>
        internal bool SaveProject()
        {
            string isMessage = null;

            if (SelCommon.Models.StartupData.ExistUnderSampleProjectDir(ProgramArea.Models.FileIO.PrjFolderPath))
            {
                //module-project\0.サンプルプロジェクト配下に保存可能なデータが存在している場合はメッセージを表示
                ShowDialogWindow(MessageType.Error, DefaultFocus.Cancel, "ShowSaveErrorTitle", "ErrorSampleProjectDir",
                    buttonName0: "OkButton");
                // Returning false makes RemindUnsavedPrj report Cancel, so the project stays open.
                return false;
            }

            //保存
            if (!FileIO.SavePrj(out isMessage))
            {
                // isMessage is passed to the save error dialog as its path parameter.
                ShowSaveErrorMessage(isMessage);
                return false;
            }

            _log.Info("Saved Project.");

            return true;
        }

        /// <summary>
        /// SelectDestination(SelectDestination.xaml)を表示する
        /// </summary>
        /// <param name="title">ウィンドウタイトル</param>
        /// <param name="projectName">プロジェクト名</param>
        private void ShowSaveDialog(string title, string projectName)
        {
            //ファイルダイアログ生成
            using (SelectDestinationViewModel vm = new SelectDestinationViewModel(new SelectDestinationItem()))
            {
                // Title and default name are set before Raise, because vm is disposed when the
                // using block ends.
                vm.SelectDestinationWindowTitle = title;
                vm.ProjectName = projectName;

                // The dialog's outcome is read afterwards through IsOK, not through vm.
                ShowFileDialogRequest.Raise(new DialogWindowConfirmation
                {
                    Content = vm
                });
            }
        }

        /// <summary>
        /// （プロジェクト未保存時）確認ダイアログ表示
        /// </summary>
        /// <returns></returns>
        private ReturnConfirmation RemindUnsavedPrj()
        {
            // Three choices: save, discard or stop. Saving or discarding closes the project, while
            // stopping leaves it open.
            var ret = ShowDialogWindow(MessageType.Warning, DefaultFocus.NoButton, "RemindDialogWindowTitle", "Message2",
                buttonName0: "SaveButton", buttonName1: "DiscardButton", buttonName2: "StopButton");
            // Yes leads to saving. Projects under the sample folder must be saved under a new
            // name.
            if (ret == ReturnConfirmation.Yes)
            {
                if (StartupData.ExistUnderSampleProjectDir(FileIO.PrjFolderPath))
                {
                    //名前を付けて保存
                    if (SaveNameSet() == true)
                    {
                        //サンプルプロジェクト保存禁止
                        FileIO.ClosePrj();
                        // Closes the project only after a successful save-as. A cancelled save-as
                        // returns Cancel and keeps it open.
                        return ReturnConfirmation.Yes;
                    }
                    else
                    {
                        return ReturnConfirmation.Cancel;
                    }
                }
                else
                {
                    // The project is closed only after a successful plain save. A failure turns
                    // the result into Cancel.
                    if (SaveProject())
                    {
                        FileIO.ClosePrj();
                    }
                    else
                    {
                        ret = ReturnConfirmation.Cancel;
                    }
                }
            }
            else if (ret == ReturnConfirmation.No)
            {
                // プロジェクトを破棄すると選択された場合も保存済みにスルーしている
                FileIO.ClosePrj();
            }
            // Callers treat any result but Cancel as the project being closed.
            return ret;
        }

        private ReturnConfirmation RemindUnsavedPrjYesNo()
        {
            // Same prompt with only save and stop choices, and the project is never closed here on
            // any path.
            var ret = ShowDialogWindow(MessageType.Warning, DefaultFocus.Cancel, "RemindDialogWindowTitle", "Message2",
                buttonName0: "SaveButton", buttonName1: "StopButton");
            if (ret == ReturnConfirmation.Yes)
            {
                // Sample projects again need a save-as; its result maps straight to Yes or Cancel.
                if (StartupData.ExistUnderSampleProjectDir(FileIO.PrjFolderPath))
                {
                    //名前を付けて保存
                    if (SaveNameSet() == false)
                    {
                        return ReturnConfirmation.Cancel;
                    }
                    else
                    {
                        return ReturnConfirmation.Yes;
                    }
                }
                else
                {
                    if (!SaveProject())
                    {
                        ret = ReturnConfirmation.Cancel;
                    }
                }
            }
            // A failed plain save turns Yes into Cancel; other results are returned as they are.
            return ret;
        }



        /// <summary>
        /// プロパティが未入力の項目がある時に未入力項目の有る画面に遷移するかどうか
        /// </summary>
        /// <returns></returns>
        private bool RemindUnsetItemProperty(ProgramModel progModel)
        {
            // Here a null IsAllItemPropertyCompleted counts as incomplete, unlike the check in
            // GenerateAllSelPrograms, which lets null through.
            if (progModel.IsAllItemPropertyCompleted == true && progModel.IsSubroutinesComplete())
            {
                return true;
            }
            //データが不完全のため実行できません。
            //入力されていない情報があります。入力されていない場所に移動しますか？
            var ret = ShowDialogWindow(MessageType.Error, DefaultFocus.Cancel, "programTabRibbon", "Message7",
                buttonName0: "OkButton", buttonName1: "CancelButton");
            // Whatever the user picks, the method returns false once any property is missing. Yes
            // only adds navigation to the gap.
            if (ret == ReturnConfirmation.Yes)
            {
                //選択中のプロパティ情報を示すために、プロパティウィンドウを開く
                _ea.GetEvent<OpenProgramAreaWindowEvent>().Publish(new ProgramAreaWindowValue("PropertyWindow"));

                // Only indexes from 1 to SubroutineNum select a subroutine; other values skip
                // straight to selecting the item.
                int incompleteMaxIndex = progModel.GetInCompleteMainOrSub();
                if (incompleteMaxIndex > 0 && incompleteMaxIndex <= RuntimeConstants.GetInstance().SubroutineNum)
                {
                    // The subroutine view is opened only if allowed and not already shown, before
                    // the number is selected.
                    if(CanExecuteViewSubroutne() && !IsSubroutineVisible)
                    {
                        //サブルーチン表示
                        ExecuteViewSubroutine();
                    }
                    SelectedSubroutineNo = incompleteMaxIndex;
                }

                // The model then selects its incomplete item so the property window shows it.
                progModel.SelectedIncompletePropertyItem();
            }
            return false;
        }

        /// <summary>
        /// プロジェクトファイル選択ダイアログを表示させるメソッド
        /// </summary>
        /// <returns>ファイルパス</returns>
        private string ShowSelectDialog(string initialDirectory)
        {
            // The filter allows only files named Project.xml.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "Project files | Project.xml";
            // The start folder comes from OptionModel's check of the given path.
            openFileDialog.InitialDirectory = OptionModel.GetExistProjectFolderPath(initialDirectory);
            openFileDialog.Title = Resources.OpenProjectDialogTitle;
            bool? isSelect;
            try
            {
                // If ShowDialog throws, the dialog is shown once more from the default project
                // folder. A second exception is not caught.
                isSelect = openFileDialog.ShowDialog();
            }
            catch (Exception ex)
            {
                /* デジタル証明書不正時の例外回避処理 */
                _log.Info($"Exception openFileDialog.ShowDialog().{ex.Message}");
                // 格納先フォルダをデフォルトフォルダに変更
                openFileDialog.InitialDirectory = OptionModel.ProjectFolderPathString;
                // The retry uses OptionModel.ProjectFolderPathString as the start folder.
                isSelect = openFileDialog.ShowDialog();
            }
            // キャンセルなどをすると、初期フォルダに戻ってしまうので、変更後のフォルダをファイル変数に格納
            string fileName = openFileDialog.FileName;

            // Anything but true (false or null) counts as cancelled and gives null. The FileName
            // read above is then dropped.
            if (isSelect != true)
            {
                return null;
            }

            return fileName;
        }

        private string ShowSelectDialog()
        {
            // The last project save path is used as the start folder.
            return ShowSelectDialog(ProgramArea.Models.FileIO.PrjSavePath);
        }

        /// <summary>
        /// （ファイル読み込み時）ファイルダイアログ表示
        /// </summary>
        /// <param name="missCollection"></param>
        private void ShowMissFileDialog(MissingFileDialogItem missCollection)
        {
            // The dialog shows the files listed in missCollection. Its view model is disposed once
            // Raise returns.
            using (MissingFileDialogViewModel vm = new MissingFileDialogViewModel(missCollection))
            {
                ShowMissFileDialogRequest.Raise(new DialogWindowConfirmation
                {
                    Content = vm
                });
            }
        }

        /// <summary>
        /// （プロジェクト保存失敗時）失敗ダイアログ表示
        /// </summary>
        /// <param name="errFilePath"></param>
        private void ShowSaveErrorMessage(string errFilePath)
        {
            //10 Message14
            //プロジェクト保存先のフォルダに登録したオプションファイル／プログラムファイルがありません。
            //オプションファイル／プログラムファイルの格納状態を確認してください。
            //プロジェクトファイルは作成しました。【”以下であるフォルダ・ファイル名”】
            const int isMessageNum = 10;
            // The first parameter is the constant 10 as text, the second the path or name from the
            // failed save.
            string[] param = { isMessageNum.ToString(), errFilePath };
            ShowDialogWindow(MessageType.Error, DefaultFocus.Cancel, "ShowSaveErrorTitle", "Message14",
                buttonName0: "OkButton", param);
        }

        /// <summary>
        /// プロジェクト読み込みエラーメッセージ
        /// </summary>
        /// <param name="filePath"></param>
        private void ShowReadErrorMessage(string filePath)
        {
            //13 Message17
            //プロジェクトファイルの内容に不整合があります。
            //プロジェクトファイル名（「Project.xml」）を確認するか、
            //既定のファイルリストにある全てのファイル及びフォルダが格納されていることを確認してください。
            //【”選択したファイルのフォルダまでのパス”】
            const int isMessageNum = 13;
            // The constant 13 as text is passed with the selected path.
            string[] param = { isMessageNum.ToString(), filePath };
            ShowDialogWindow(MessageType.Error, DefaultFocus.Cancel, "ShowReadErrorTitle", "Message17",
                buttonName0: "OkButton", param);
        }

        private void ShowNewCreateErrorMessate(string errMessage)
        {
            // errMessage is a resource key; an unknown key gives an empty detail.
            errMessage = ResourceService.GetString(errMessage) ?? string.Empty;
            //14 Message20
            //プロジェクトファイルの作成に失敗しました。
            //【～をプロパティウィンドウで選択】
            const int isMessageNum = 14;
            // The constant 14 as text is passed with the localized detail.
            string[] param = { isMessageNum.ToString(), errMessage };
            ShowDialogWindow(MessageType.Error, DefaultFocus.Cancel, "ShowNewCreateErrorTitle", "Message20",
                buttonName0: "OkButton", param);
        }

        public void ShowNavigation_Execute()
        {
            _log.Info("Click show navigation button.");
            // The main area and the subroutine area each keep their own toggle state, while the
            // shared IsNavigation follows the last area toggled.
            if (!IsFocusSubroutine)
            {
                // The main-area toggle reads the isNavigation field, while the subroutine toggle
                // reads _isSubroutineNavigation.
                if (isNavigation)
                {
                    IsNavigation = false;
                    _isEditAreaNavigation = false;
                }
                else
                {
                    IsNavigation = true;
                    _isEditAreaNavigation = true;
                }
                // The event carries isNavigation as it is after IsNavigation was set.
                _ea.GetEvent<ShowNavigationEvent>().Publish(new ShowNavigationValue(isNavigation));
            }
            else
            {
                // Toggling the subroutine state leaves _isEditAreaNavigation unchanged.
                if (_isSubroutineNavigation)
                {
                    IsNavigation = false;
                    _isSubroutineNavigation = false;
                }
                else
                {
                    IsNavigation = true;
                    _isSubroutineNavigation = true;
                }
                // The subroutine area uses its own event, carrying the same shared isNavigation
                // value.
                _ea.GetEvent<ShowSubroutineNavigationEvent>().Publish(new ShowNavigationValue(isNavigation));
            }
        }

    }
}
