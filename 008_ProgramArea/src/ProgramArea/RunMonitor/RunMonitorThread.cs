/*
 * Polls the controller on a background task and pushes the results into shared models. Three
 * static slots hold what is watched: a connection-status marker, the program-area data and the
 * open project's item list. The static project open and close methods switch the latter two on and
 * off from outside the loop. Each pass queries the controller through SelCommand or
 * FENROREXProtocol for every enabled slot, then sleeps for the rest of MonitorCycle. An Offline
 * error clears the global connected flags, and every handler then stops querying and disables its
 * item. StartMonitor creates the cancellation objects, so StopMonitor may only follow a successful
 * start.
 */
using Common;
using Common.FileIO;
using static DataManager.ParameterData;
using EditArea.Models;
using IFRegProtocol;
using log4net;
using ProgramArea.Models;
using SelCommand;
using SelCommon.Constants;
using SelCommon.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ProgramArea.RunMonitor
{
    /// <summary>
    /// RUN状態モニタ用スレッドです。
    /// </summary>
    public class RunMonitorThread
    {
        /// <summary>
        /// 実行中のプログラムが1つでも存在するかを取ります。
        /// </summary>
        public bool ExistRunningProgram { get; private set; }

        /// <summary>
        /// プログラム編成画面のプログラムリストコレクション
        /// </summary>
        static ProgramAreaData Data;

        /// <summary>
        /// モニタ対象の情報を格納したリストです。
        /// [0]に接続状態、[1]にプロジェクト情報、[2]にプログラム一覧情報を格納します。
        /// </summary>
        static object[] MonitorList = new object[3];

        /// <summary>
        /// モニタ間隔
        /// </summary>
        private int MonitorCycle { get; set; } = StartupData.MonitorCycle;

        /// <summary>
        /// プロセスキャンセル実行イベント
        /// </summary>
        private CancellationTokenSource TokenSource;

        /// <summary>
        /// プロセスキャンセル完了イベント
        /// </summary>
        private ManualResetEventSlim CancelCompleteSignal;

        /// <summary>
        /// タスク
        /// </summary>
        Task MonitorTask;

        /// <summary>
        /// ログをセットする
        /// </summary>
        ILog _log = Logger.GetLogger();

        /// <summary>
        /// 自動編成の通信系クラス
        /// </summary>
        FENROREXProtocol fenrorexPrtcl = new FENROREXProtocol();

        /// <summary>
        /// IAIの通信系クラス
        /// </summary>
        SelCommand.SelCommand selComm = new SelCommand.SelCommand();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RunMonitorThread(ProgramAreaData data)
        {
            // Data is static, so each new instance replaces the value that CreateMonitorList puts
            // into slot 1 for all instances.
            Data = data;
        }

        /// <summary>
        /// モニタリング開始
        /// </summary>
        public bool StartMonitor()
        {
            // Register情報がない場合は再度取得
            if ((FENROREXProtocol.SendableByteSize == 0) || (FENROREXProtocol.ReceivableByteSize == 0))
            {
                // Sizes are fetched only while either static size is still zero; if fetching
                // fails, StartMonitor returns false before any token source, signal or task is
                // created.
                uint sendable, receivable;
                SelCommand.ErrorData errData;
                if (!selComm.GetFENROREXProtocolReceivableByteNum(out sendable, out receivable, out errData))
                {
                    return false;
                }

                FENROREXProtocol.SendableByteSize = sendable;
                FENROREXProtocol.ReceivableByteSize = receivable;
            }

            // Fresh cancellation objects on each start let a stopped monitor be started again; the
            // token given to Task.Run only stops a task that has not begun, and the loop checks
            // the token itself.
            TokenSource = new CancellationTokenSource();
            CancelCompleteSignal = new ManualResetEventSlim();
            MonitorTask = Task.Run(() => { MonitorProcess(); }, TokenSource.Token);

            return true;
        }

        /// <summary>
        /// モニタリング停止
        /// </summary>
        public void StopMonitor()
        {
            // Blocks the caller until MonitorProcess returns; because cancellation is checked only
            // after a full pass, this can take up to one remaining sleep plus one pass.
            CancelCompleteSignal.Reset();
            TokenSource.Cancel();
            Task.WaitAny(MonitorTask);
        }

        // モニタリング対象のインスタンスを作成する処理
        private void CreateMonitorList()
        {
            // 信号ポートモニタ
            if (!(MonitorList[0] is MonitorItemConnectStatus connectStatus) || !connectStatus.IsMonitorItem)
            {
                // The marker is replaced when the slot is empty, holds another type or was
                // disabled after going offline, so each new start resumes connection polling; an
                // item that is still enabled is kept.
                MonitorList[0] = new MonitorItemConnectStatus();
            }

            // プロジェクト情報モニタ
            if (Data != null)
            {
                // With null Data, slot 1 keeps what it held; slot 2 is never set here, only by
                // MonitorProjectOpen and MonitorProjectClose.
                MonitorList[1] = Data;
            }
        }

        /// <summary>
        /// プロジェクトが開かれた際に呼ばれるメソッドです。
        /// モニタリングの情報を更新します。
        /// </summary>
        public static void MonitorProjectOpen(ObservableCollection<ItemArrayInfo> itemCollection)
        {
            // タスクをモニタ対象に変更
            if (MonitorList[1] is ProgramAreaData data)
            {
                // These static methods change the shared slots while the loop may be reading them,
                // and the loop sees the change on its next pass; if slot 1 holds no
                // ProgramAreaData yet, only the item list is set.
                data.IsMonitorItem = true;
            }

            // プログラム一覧をモニタ対象に変更
            MonitorList[2] = itemCollection;
        }

        /// <summary>
        /// プロジェクトが閉じられた際に呼ばれるメソッドです。
        /// モニタリングの情報を更新します。
        /// </summary>
        public static void MonitorProjectClose()
        {
            // タスクをモニタ対象外に変更
            if (MonitorList[1] is ProgramAreaData data)
            {
                // Slot 1 is disabled rather than cleared, so the same data is reused when a
                // project opens again; the null item list is skipped by the loop.
                data.IsMonitorItem = false;
            }

            // プログラム一覧をモニタ対象外に変更
            MonitorList[2] = null;
        }

        private void MonitorProcess()
        {
            _log.Info("Run monitor process start");

            // Runs once per start, before the first pass.
            CreateMonitorList();

            while (true)
            {
                // 1周の実行時間を狂わせないためにSleep前にStart済にする
                var sw = Stopwatch.StartNew();
                // Slots are visited in the order 0, 1, 2, so an Offline found by the connection
                // check makes the task and program handlers skip their queries in the same pass;
                // null slots and unknown types are ignored.
                foreach (object target in MonitorList)
                {
                    if (target == null) continue;
                    else if (target is MonitorItemConnectStatus) SetConnectStatus(target);
                    else if (target is ProgramAreaData) SetTaskStatus(target);
                    else if (target is ObservableCollection<ItemArrayInfo>) SetProgramStatus(target);
                }

                // キャンセル時にもう一つのスレッドを待たせる
                if (TokenSource.Token.IsCancellationRequested)
                {
                    // Cancellation is checked only here, after a complete pass, and the signal is
                    // set before the task ends.
                    CancelCompleteSignal.Set();
                    _log.Info("Run monitor process cancel");
                    return;
                }

                // 次のモニタ情報取得タイミングまでWait
                sw.Stop();
                // Example: with MonitorCycle 500 and a pass of 120 ms the loop sleeps 380 ms; a
                // 600 ms pass skips the sleep and the next pass starts at once. The sleep is not
                // interrupted by cancellation.
                if (sw.ElapsedMilliseconds < MonitorCycle)
                {
                    Thread.Sleep(MonitorCycle - (int)sw.ElapsedMilliseconds);
                }
            }
        }

        #region 信号ポートモニタリング

        /// <summary>
        /// 信号ポートをモニタするクラス
        /// </summary>
        private class MonitorItemConnectStatus
        {
            /// <summary>
            /// モニタ状態の可否を取得・設定する
            /// </summary>
            public bool IsMonitorItem { get; set; } = true;
        }

        /// <summary>
        /// 信号ポートのモニタ結果をセットします。
        /// </summary>
        private void SetConnectStatus(object obj)
        {
            // Queries run only while connected, so once offline this method never sets the
            // connected flag back to true.
            if (!(obj is MonitorItemConnectStatus monitor)) return;

            // プロジェクト終了した場合キャンセルする
            if (TokenSource.Token.IsCancellationRequested) return;

            // モニタ対象ではない場合
            if (!monitor.IsMonitorItem) return;

            if (StartupData.IsConnectController)
            {
                if (selComm.GetControllerCnctStatus(out bool status, out SelCommand.ErrorData err))
                {
                    // A successful query copies the reported state to StartupData,
                    // DataManagementInstance and the marker, so a false status also disables the
                    // marker.
                    StartupData.IsConnectController = status;
                    DataManagementInstance.ConnectedController = status;
                    monitor.IsMonitorItem = status;
                }
                else
                {
                    // Errors other than Offline leave every flag unchanged, and the next pass
                    // tries again.
                    if (err.errType == SelCommand.ErrorType.Offline)
                    {
                        ChangeOffline();
                    }
                }
            }

            // Offline時の処理
            if (!StartupData.IsConnectController)
            {
                // A disabled marker stays disabled until CreateMonitorList replaces it on the next
                // StartMonitor.
                monitor.IsMonitorItem = false;
            }
        }
        #endregion

        #region タスク状態モニタリング

        /// <summary>
        /// タスク状態をモニタリングする処理です。
        /// </summary>
        private void SetTaskStatus(object obj)
        {
            if (!(obj is ProgramAreaData monitor)) return;

            // プロジェクト終了した場合キャンセルする
            if (TokenSource.Token.IsCancellationRequested) return;

            // モニタ対象ではない場合
            if (!monitor.IsMonitorItem) return;

            if (StartupData.IsConnectController)
            {
                if (fenrorexPrtcl.GetTaskStatus(out List<FENROREXProtocol.TaskStatus> taskStatus, out IFRegProtocol.ErrorData err))
                {
                    // ExistRunningProgram is true when at least one task status comes back, and
                    // every returned status counts as running.
                    ExistRunningProgram = taskStatus.Any();

                    List<int> runningTaskNos = new List<int>();
                    foreach (FENROREXProtocol.TaskStatus taskSts in taskStatus)
                    {
                        runningTaskNos.Add(taskSts.PrgNo);
                        monitor.SetProgramTaskStatus(taskSts);
                    }
                    // The running-number list is replaced by a new list rather than changed in
                    // place.
                    monitor.RunningTaskNoList = runningTaskNos;
                }
                else
                {
                    if (err.errType == IFRegProtocol.ErrorType.Offline)
                    {
                        ChangeOffline();
                    }
                }
            }

            // Offline時の処理
            if (!StartupData.IsConnectController)
            {
                // Offline clears the running flag and list and disables the data until
                // MonitorProjectOpen enables it again.
                monitor.IsMonitorItem = false;
                ExistRunningProgram = false;
                monitor.RunningTaskNoList = new List<int>();
            }
        }
        #endregion

        #region プログラム状態モニタリング

        /// <summary>
        /// プログラム状態をモニタリングする処理です。
        /// </summary>
        private void SetProgramStatus(object obj)
        {
            if (!(obj is ObservableCollection<ItemArrayInfo> items)) return;

            if (StartupData.IsConnectController)
            {
                // Cancellation is checked before each item, so a stop does not wait for the whole
                // list.
                for (var i = 0; i < items.Count; i++)
                {
                    // プロジェクト終了した場合キャンセルする
                    if (TokenSource.Token.IsCancellationRequested) return;

                    var item = items.ElementAt(i);

                    if (item.ProgModel.IsMonitorItem)
                    {
                        // ProgramId is cast to short for the request; a failure other than Offline
                        // leaves that item's status unchanged and moves on.
                        if (fenrorexPrtcl.GetProgramStatus((short)((DiagramModelBase)item.ProgModel).ProgramId, out FENROREXProtocol.ProgramStatus pgmStatus, out IFRegProtocol.ErrorData err))
                        {
                            item.ProgModel.SetProgramStatus(pgmStatus);
                        }
                        else
                        {
                            if (err.errType == IFRegProtocol.ErrorType.Offline)
                            {
                                // Remaining items are skipped, and the block below then disables
                                // every item because the connected flag is now false.
                                ChangeOffline();
                                item.ProgModel.IsMonitorItem = false;
                                break;
                            }
                        }
                    }
                }
            }
            // Offline時の処理
            if (!StartupData.IsConnectController)
            {
                // Iterates over a copied list, and nothing in this class enables these items
                // again.
                items.ToList().ForEach(item =>
                {
                    item.ProgModel.IsMonitorItem = false;
                });
            }
        }
        #endregion

        /// <summary>
        /// Offline状態に変更した際の処理
        /// </summary>
        private void ChangeOffline()
        {
            // Every handler checks StartupData.IsConnectController before querying, so clearing it
            // stops all controller traffic from the next check on.
            StartupData.IsConnectController = false;
            DataManagementInstance.ConnectedController = false;
        }
    }
}
