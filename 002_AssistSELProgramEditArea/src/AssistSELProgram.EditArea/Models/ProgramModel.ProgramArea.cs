/*
 * Gives the program area its bridge to the controller. Step data is turned into SEL lines or a
 * hash and sent or compared through SelCommand. Continue, step, pause and stop requests go through
 * FENROREXProtocol, and WaitController polls the controller on the thread pool until a state is
 * reached. Monitored task and program status are written into non-serialized running fields, which
 * notify through SetProperty, and mark the matching item. Step numbers map to items through
 * GetRoutineAndItem and the cached _stepDataGenerator, which ClearStepDataGenerator drops after
 * diagram edits. The remaining members serve file loading: resizing the subroutine array, the
 * serializer, and expanding user defined item instances.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using IFRegProtocol;
using EditArea.Constants;
using Fenrorex.Sel.Property;
using Fenrorex.Sel.SelFunctionBlock;

namespace EditArea.Models
{
    /// <summary>
    /// プログラムエリア（008）が使うメンバ：コントローラへの転送・比較・実行制御、実行状態のモニタ結果、
    /// 実行中アイテムの表示、ファイル読み込みの補助
    /// </summary>
    public partial class ProgramModel
    {
        /// <summary>プログラム転送の結果（呼び出し側の各呼び名を含む）</summary>
        public enum TransferProgramResult
        {
            Success, NoStep, Hash, TransferFail,
            /// <summary>
            /// Alias names share the underlying values, so EMPTY_DATA == NO_STEP_DATA == NoStep,
            /// and GENERATE_MAIN_ERROR and CONVERT_STEP_DATA_FAIL both equal Hash.
            /// </summary>
            SUCCESS = Success, EMPTY_DATA = NoStep, NO_STEP_DATA = NoStep, GENERATE_MAIN_ERROR = Hash, CONVERT_STEP_DATA_FAIL = Hash,
            TRANSFER_FAIL = TransferFail, TRANSFER_PROGRAM_FAIL = TransferFail
        }

        /// <summary>プログラム比較の結果：一致 / 不一致（更新あり）/ ハッシュ生成失敗 / ステップなし / 通信失敗</summary>
        public enum CompareProgramResult
        {
            /// <summary>
            /// Update means the hash comparison ran and the controller's program differs;
            /// ExecutionFailed is the only member without an alias.
            /// </summary>
            Success, Update, Hash, NoStep, ExecutionFailed,
            Succeeded = Success, ConvertToHashFailed = Hash, StepDataIsEmpty = NoStep
        }

        /// <summary>停止・ステップ実行の完了を待つ時間（ミリ秒）と確認間隔</summary>
        private const int WaitTimeoutMilliseconds = 5000, WaitIntervalMilliseconds = 50;

        [NonSerialized]
        private bool _isExecutingCommand;

        /// <summary>プログラムのファイル名（ファイルから開いたタブのみ）</summary>
        [XmlIgnore]
        public string FileName { get; set; }

        /// <summary>最後に実行したプログラムか</summary>
        [XmlIgnore]
        public bool IsRecentProgram { get; set; }

        [NonSerialized]
        private bool _isBreakPointChanged;

        /// <summary>ブレークポイントの設定が変わったことの通知（値が変わるたびにリボンが再評価する）</summary>
        [XmlIgnore]
        public bool IsBreakPointChanged { get { return _isBreakPointChanged; } set { SetProperty(ref _isBreakPointChanged, value); } }

        /// <summary>コントローラへのコマンド実行中か</summary>
        [XmlIgnore]
        public bool IsExecutingCommand { get { return _isExecutingCommand; } set { SetProperty(ref _isExecutingCommand, value); } }

        #region コントローラ：転送・比較
        /// <summary>ステップデータをSEL命令に変換してこのプログラム番号へ転送する</summary>
        public TransferProgramResult TransferAll(Collection<StepData> steps, out SelCommand.ErrorData errData)
        {
            // The out parameter is set before the early returns, so it is non-null only when the
            // controller transfer itself failed and filled it.
            errData = null;
            if (steps == null || steps.Count == 0) return TransferProgramResult.NoStep;
            var command = new SelCommand.SelCommand();
            // A failed conversion is reported as Hash, not TransferFail, and nothing is sent to
            // the controller.
            if (!command.ConvertStepDataToProgram(steps, out List<string> lines)) return TransferProgramResult.Hash;
            return command.ProgramTransfer(ProgramId, lines, out errData) ? TransferProgramResult.Success : TransferProgramResult.TransferFail;
        }

        public TransferProgramResult ProgramTransfer(Collection<StepData> steps)
        {
            // Drops the error detail; callers that need it use TransferAll.
            return TransferAll(steps, out SelCommand.ErrorData errData);
        }

        /// <summary>コントローラ上のプログラムとステップデータをハッシュで比較する</summary>
        public CompareProgramResult CompareProgram(Collection<StepData> steps, out SelCommand.ErrorData errData)
        {
            errData = null;
            if (steps == null || steps.Count == 0) return CompareProgramResult.NoStep;
            var command = new SelCommand.SelCommand();
            // The hash is computed locally first, so an empty or unconvertible step list returns
            // before any controller communication.
            if (!command.ConvertStepDataToHash(steps, out string hash)) return CompareProgramResult.Hash;
            if (!command.CompareProgram(ProgramId, hash, out bool isMatch, out errData)) return CompareProgramResult.ExecutionFailed;
            // isMatch is only read after CompareProgram succeeded; a mismatch yields Update.
            return isMatch ? CompareProgramResult.Success : CompareProgramResult.Update;
        }

        /// <summary>プログラム記号をコントローラと同期する</summary>
        public static bool ProgramSymbolSync(ref string[] symbols, Dictionary<string, string> mergedDictionary, out bool isChange, out SelCommand.ErrorData errData)
        {
            // symbols is passed by ref, so the caller's array may be replaced with the
            // synchronized one.
            return new SelCommand.SelCommand().ProgramSymbolSync(ref symbols, mergedDictionary, out isChange, out errData);
        }
        #endregion

        #region コントローラ：実行制御（エラーなしは null）
        /// <summary>一時停止中のプログラムを再開する</summary>
        public ErrorData RequestContinue(int timeout)
        {
            // Each request builds its own protocol object and narrows ProgramId to short; success
            // returns null, failure returns the protocol's error data.
            return new FENROREXProtocol().RestartProgram((short)ProgramId, out ErrorData errData) ? null : errData;
        }

        /// <summary>1ステップ実行する（停止中なら先頭の1ステップ）</summary>
        public ErrorData RequestStepContinue(int timeout)
        {
            return new FENROREXProtocol().ExecuteStepProgram((short)ProgramId, out ErrorData errData) ? null : errData;
        }

        public ErrorData RequestPause(int timeout)
        {
            return new FENROREXProtocol().PauseProgram((short)ProgramId, out ErrorData errData) ? null : errData;
        }

        public ErrorData RequestStop(int timeout)
        {
            return new FENROREXProtocol().StopProgram((short)ProgramId, out ErrorData errData) ? null : errData;
        }

        /// <summary>プログラムが非稼働になるまで待つ</summary>
        public Task<bool> WaitStop()
        {
            // The status query returns true when the program is Inactive and false while it is
            // still active, which keeps polling. A failed query returns null, which ends the wait
            // with false.
            return WaitController(protocol =>
                protocol.GetProgramStatus((short)ProgramId, out FENROREXProtocol.ProgramStatus status, out ErrorData errData)
                    ? status.Status == FENROREXProtocol.ProgramStatusType.Inactive : (bool?)null);
        }

        /// <summary>ステップ実行の後、現在ステップ以外で一時停止する（または終了する）まで待つ</summary>
        public Task<bool> WaitStepRun(int currentStepNo)
        {
            return WaitController(protocol =>
            {
                // A failed task query returns null, which ends the wait with false.
                if (!protocol.GetTaskStatus(out List<FENROREXProtocol.TaskStatus> tasks, out ErrorData errData)) return null;
                var task = tasks.FirstOrDefault(t => t.PrgNo == ProgramId);
                // No task for this program means it has already finished, so the step run counts
                // as done.
                if (task == null) return true;
                // Still running, or paused on the same step, means the step has not advanced yet,
                // so polling continues.
                if (task.Status != FENROREXProtocol.TaskStatusType.Pause || task.StepNo == currentStepNo) return false;
                // This runs inside Task.Run, so RunningStepNo and its change notification are set
                // from a thread-pool thread.
                RunningStepNo = task.StepNo;
                return true;
            });
        }

        /// <summary>
        /// Polls isDone until it gives true, which returns true, or null, which returns false at
        /// once. Otherwise it stops at the timeout. waited goes 0, 50, …, 5000, giving 101 checks
        /// each followed by a 50 ms delay, then returns false.
        /// </summary>
        private static Task<bool> WaitController(Func<FENROREXProtocol, bool?> isDone)
        {
            return Task.Run(async () =>
            {
                var protocol = new FENROREXProtocol();
                for (int waited = 0; waited <= WaitTimeoutMilliseconds; waited += WaitIntervalMilliseconds)
                {
                    var done = isDone(protocol);
                    if (done != false) return done == true;
                    await Task.Delay(WaitIntervalMilliseconds);
                }
                return false;
            });
        }

        /// <summary>実行開始時：前回のエラーを消して実行中にする</summary>
        public void InitializeRunnningProgram()
        {
            // Clears the previous run's error so stale error code and step are not shown while the
            // new run starts.
            RunningErrorCode = 0;
            RunningErrorStepNo = 0;
            TaskStatus = FENROREXProtocol.TaskStatusType.Run;
        }
        #endregion

        #region ステップとアイテム
        /// <summary>ダイアグラム変更後：ステップの対応を作り直させる</summary>
        public void ClearStepDataGenerator()
        {
            // The next call that passes _stepDataGenerator by ref rebuilds the mapping from the
            // current diagram.
            _stepDataGenerator = null;
        }

        public RoutineAndItem GetRoutineAndItemFromStepNo(int stepNo)
        {
            return GetRoutineAndItem(stepNo);
        }

        public IEnumerable<short> GetNextStepNumbers(int currentStepNo)
        {
            // The cache is passed by ref so the helper can create it when null and keep it for
            // later calls; the EXSR result is discarded here.
            return GetNextStepNumbers(currentStepNo, ref _stepDataGenerator, out IEnumerable<short> nextOfExSR);
        }

        /// <summary>EXSR上のステップなら呼び出すサブルーチンの先頭、そうでなければ次のステップ</summary>
        public IEnumerable<short> GetNextStepNumbersOfExSR(int currentStepNo)
        {
            var next = GetNextStepNumbers(currentStepNo, ref _stepDataGenerator, out IEnumerable<short> nextOfExSR);
            // ?? binds tighter than ?:, so a non-empty EXSR target wins, else next, else an empty
            // array when next is null.
            return nextOfExSR != null && nextOfExSR.Any() ? nextOfExSR : next ?? new short[0];
        }

        public bool IsThisEndOfSubroutine(int currentStepNo)
        {
            // A null answer from the helper is treated as false.
            return IsThisEndOfSubroutine(currentStepNo, ref _stepDataGenerator) == true;
        }

        /// <summary>エラーが起きたステップのアイテムにエラー表示を付ける</summary>
        public ItemModelBase ShowProgramErrorItem(int stepNo)
        {
            // Returns null without marking anything when the step maps to no item.
            var item = GetItemFromStepNo(stepNo);
            if (item != null) item.IsProgramError = true;
            return item;
        }
        #endregion

        [NonSerialized]
        private bool _isMonitorItem = true;
        [NonSerialized]
        private int _runningStepNo;
        [NonSerialized]
        private int _runningErrorCode;
        [NonSerialized]
        private int _runningErrorStepNo;
        [NonSerialized]
        private ItemModelBase _runningItem;

        /// <summary>プログラム状態のモニタ対象か（オフラインで false）</summary>
        [XmlIgnore]
        public bool IsMonitorItem { get { return _isMonitorItem; } set { _isMonitorItem = value; } }

        /// <summary>コントローラで実行中のステップ番号</summary>
        [XmlIgnore]
        public int RunningStepNo { get { return _runningStepNo; } set { SetProperty(ref _runningStepNo, value); } }

        /// <summary>プログラムエラーのエラーコード（0: エラーなし）</summary>
        [XmlIgnore]
        public int RunningErrorCode { get { return _runningErrorCode; } set { SetProperty(ref _runningErrorCode, value); } }

        /// <summary>プログラムエラーが起きたステップ番号</summary>
        [XmlIgnore]
        public int RunningErrorStepNo { get { return _runningErrorStepNo; } set { SetProperty(ref _runningErrorStepNo, value); } }

        /// <summary>開始・終了以外のアイテムが置かれているか</summary>
        [XmlIgnore]
        public bool IsInUse => ProgramBlock != null && ProgramBlock.ContainingItems.Any(i =>
            i.ItemCategory != ItemModelBase.ItemCategories.DummyItem && i.ItemCategory != ItemModelBase.ItemCategories.SequenceManagement);

        /// <summary>全サブルーチンのプロパティが入力済みか</summary>
        public bool IsSubroutinesComplete()
        {
            // A null array counts as complete and null entries are skipped. Only an explicit false
            // in a subroutine's completion flag makes this false.
            return Subroutines == null || Subroutines.Where(s => s != null).All(s => s.IsAllItemPropertyCompleted != false);
        }

        /// <summary>空いている（開始・終了だけの）サブルーチンの番号（1から）</summary>
        public bool IsSubroutineSpaceAvailable(out int subroutineNo)
        {
            var subs = Subroutines ?? new SubroutineModel[0];
            // Takes the first subroutine whose IdDictionary holds at most five entries.
            // FindIndex's -1 becomes 0 and false. Example: subs[0] has 8 entries and subs[1] has
            // 4, so index 1 gives subroutineNo 2.
            subroutineNo = Array.FindIndex(subs, s => s != null && s.IdDictionary.Count <= 5) + 1;
            return subroutineNo > 0;
        }

        /// <summary>プロパティ未入力のアイテムがあるルーチン：メイン 0、サブルーチンはその番号（最大のもの）、なければ -1</summary>
        public int GetInCompleteMainOrSub()
        {
            // Main takes precedence: if it is incomplete, 0 is returned even when subroutines are
            // also incomplete.
            if (IsAllItemPropertyCompleted == false) return 0;
            var subs = Subroutines ?? new SubroutineModel[0];
            // FindLastIndex picks the highest-numbered incomplete subroutine. Example: subs[1] and
            // subs[3] incomplete gives 3, returned as 4; none gives -1.
            return Array.FindLastIndex(subs, s => s != null && s.IsAllItemPropertyCompleted == false) is int i && i >= 0 ? i + 1 : -1;
        }

        /// <summary>
        /// ユーザ定義アイテムのインスタンスを定義の中身に置き換える（RunAsDeleteMode ならインスタンスを削除するだけ）。
        /// エディットエリアを開いていないプログラム用：EditAreaViewModel.ReplaceUserItemWithDefinition と同じ手順をモデルで行う
        /// </summary>
        public void ReplaceUserItemWithDefinition(IEnumerable<UserDefinedItemInstanceModel> udefItems, bool RunAsDeleteMode)
        {
            var targets = udefItems.ToList();   // before the edit area below renumbers the IDs a caller's query may select by
            var area = new EditAreaModel(this, ProgramId);
            // Nest levels and grid coordinates are refreshed before the edit area builds its node
            // and connector collections from the model; the drop and delete below work on those
            // collections.
            UpdateNestLevelInfo(ProgramBlock.branch[0], 0, 0);
            UpdateGridCoordinate();
            area.BuildNodeCollectionFromModel();
            area.BuildConnectorCollectionFromModel();
            foreach (var udefItem in targets)
            {
                if (!RunAsDeleteMode)
                {
                    // The insertion point for the definition's items is the connector whose target
                    // is the instance.
                    var connector = area.ConnectorCollection.FirstOrDefault(con => con.toItem.Id == udefItem.Id);
                    if (connector == null)
                    {
                        LOG.Fatal($"Connector to supposedly existing UserDefinedItem Instance is not found Program {ProgramId}, item ID = {udefItem.Id}");
                        // Returns outright, so later targets are left untouched while earlier ones
                        // have already been replaced.
                        return;
                    }
                    // Deep-copies the definition's main branch so the definition itself is not
                    // altered, and leaves out its sequence edge items.
                    var definitionItems = Common.Helper.CopyObject.DeepCopy(udefItem.Definition.ProgramBlock.branch[0]).Where(item => !(item is ItemSequenceEdgeItemModel));
                    area.ExecuteDropFromBuffer(area.BlockItemizeSelection(definitionItems.ToList(), false), connector, false);
                }
                // Runs in both modes; in delete mode this is the only step.
                area.ExecuteDelete(area.BlockItemizeSelection(new List<ItemModelBase> { udefItem }));
            }
        }

        /// <summary>プロジェクトファイル Prg&lt;n&gt;.xml の XmlSerializer</summary>
        public static XmlSerializer GetProgramModelXMLSerializer()
        {
            // Program files use the same serializer as the diagram base type.
            return GetDiagramModelBaseXMLSerializer();
        }

        /// <summary>読み込んだサブルーチン配列をシステムのサブルーチン数まで広げる</summary>
        public void ResizeSubroutine()
        {
            var subs = Subroutines ?? new SubroutineModel[0];
            int readCount = subs.Length;
            // Array.Resize also shrinks, so a file holding more subroutines than SubroutineNum is
            // cut down and the loop below adds nothing.
            Array.Resize(ref subs, RuntimeConstants.GetInstance().SubroutineNum);
            // Only the slots added by the resize are filled. Example: 3 read and 8 required fills
            // indices 3–7 with subroutines numbered 4–8, each with its BGSR number matching and
            // sharing this model's undo manager.
            for (int i = readCount; i < subs.Length; i++)
            {
                subs[i] = new SubroutineModel(_UndoManager) { ProgramId = i + 1 };
                (subs[i].ProgramBlock.blockStartItem.ItemInstance as BGSRItem).NoSubRoutine = i + 1;
                subs[i].ProgramBlock.blockStartItem.GenerateBgsrSupplementData();
            }
            Subroutines = subs;
        }

        /// <summary>タスク状態（実行中・一時停止のタスク）を反映し、実行中のアイテムに印を付ける</summary>
        public void SetProgramTaskStatus(FENROREXProtocol.TaskStatus taskStatus)
        {
            RunningStepNo = taskStatus.StepNo;
            TaskStatus = taskStatus.Status;
            // A paused task marks its item PAUSED; any other status marks it EXECUTING.
            MarkRunningItem(GetItemFromStepNo(taskStatus.StepNo),
                taskStatus.Status == FENROREXProtocol.TaskStatusType.Pause ? ItemModelBase.RuntimeState.PAUSED : ItemModelBase.RuntimeState.EXECUTING);
        }

        /// <summary>プログラム状態を反映する：非稼働なら待機中（タスクなし）、エラーコードとエラーステップを更新</summary>
        public void SetProgramStatus(FENROREXProtocol.ProgramStatus programStatus)
        {
            // Error code and step are updated on every status; the running mark is cleared only
            // when the program is Inactive.
            RunningErrorStepNo = programStatus.ErrorStepNo;
            RunningErrorCode = programStatus.ErrorCode;
            if (programStatus.Status == FENROREXProtocol.ProgramStatusType.Inactive)
            {
                TaskStatus = FENROREXProtocol.TaskStatusType.Ready;
                MarkRunningItem(null, ItemModelBase.RuntimeState.NONE);
            }
        }

        /// <summary>ステップ番号を含むアイテム（メインまたはサブルーチン）</summary>
        public ItemModelBase GetItemFromStepNo(int stepNo)
        {
            var routineAndItem = GetRoutineAndItem(stepNo);
            ItemModelBase item = null;
            // If the routine lookup gives null, the null-conditional skips TryGetValue and item
            // stays null.
            if (routineAndItem != null) Routine(routineAndItem.Routine)?.IdDictionary.TryGetValue(routineAndItem.ItemId, out item);
            return item;
        }

        private void MarkRunningItem(ItemModelBase item, ItemModelBase.RuntimeState state)
        {
            // The previous item is reset only when it differs, so re-marking the same item with a
            // new state does not pass through NONE.
            if (_runningItem != null && _runningItem != item) _runningItem.ItemRunState = ItemModelBase.RuntimeState.NONE;
            _runningItem = item;
            if (item != null) item.ItemRunState = state;
        }
    }
}
