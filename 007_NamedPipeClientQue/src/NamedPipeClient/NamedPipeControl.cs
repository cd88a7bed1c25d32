/*
 * Sends text requests over one shared named pipe and returns each reply, running every caller's
 * request one at a time through a priority queue. SendAndReceiveData wraps each request in an
 * unstarted Task whose state holds a CommData and the current CancellationTokenSource, then adds
 * it to PriorityQueue and blocks until it finishes. A single background loop in PriorityQueue
 * starts the queued tasks in turn, and each one runs commFunc, which writes, reads and checks the
 * reply under a Mutex. The pipe, mutex, token source, pause flag, fatal flag, queue and wait
 * handle are all static, so every NamedPipeControl and MessageBase instance shares them.
 * Disconnect tears that shared state down.
 */
namespace NamedPipeClient
{
    using System;
    using System.Collections.Generic;
    using System.IO.Pipes;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Named pipeクライアントクラス
    /// </summary>
    public class NamedPipeControl
    {
        /*----------------------------------------------------
         * public
         * typedef / struct
         * const
         * var
         */
        /// <summary>
        /// Pipeバッファサイズ
        /// </summary>
        private const int pipeBufSize = 0x1000;

        /// <summary>
        /// Pipe名
        /// </summary>
        private string pipeName;

        /// <summary>
        /// Pipeクライアント
        /// </summary>
        private static NamedPipeClientStream pipeClient;

        /// <summary>
        /// Pipe通信 同期オブジェクト
        /// </summary>
        public static Mutex pipeMutex;

        /// <summary>
        /// Pipe通信キャンセル
        /// </summary>
        public static CancellationTokenSource TokenSource;

        /// <summary>
        /// ロガー
        /// </summary>
        private log4net.ILog _log = Common.Logger.GetLogger();

        /// <summary>
        /// キュー
        /// </summary>
        private PriorityQueue que = new PriorityQueue();

        /// <summary>
        /// 重故障タイムアウト
        /// </summary>
        private int fatalErrTimeout = Constants.DefaultFatalErrTimeOut;

        /// <summary>
        /// 一時停止状態
        /// </summary>
        private static bool isPausing;

        /// <summary>
        /// 重故障発生状態
        /// </summary>
        private static bool isOccurFatalError;

        /*----------------------------------------------------
         * public method
         */
        /// <summary>
        /// Pipe名設定
        /// </summary>
        public string PipeName
        {
            // Only this instance's name is stored, and Connect reads it when it creates the shared
            // client. Whichever instance connects first therefore decides the pipe that all
            // instances use.
            set { this.pipeName = value; }
        }

        /// <summary>
        /// 重故障タイムアウト設定
        /// </summary>
        public int FatalErrTimeout
        {
            // The SendAndReceiveData overload that takes no timeout uses this value as both the
            // write and the read timeout, in milliseconds. It starts at
            // Constants.DefaultFatalErrTimeOut (30000 ms).
            get { return this.fatalErrTimeout; }
            set { this.fatalErrTimeout = value; }
        }

        /// <summary>
        /// Pipeクライアント
        /// </summary>
        public NamedPipeClientStream PipeClient
        {
            // Reads and replaces the static client shared by all instances, not a per-instance
            // one.
            get { return pipeClient; }
            set { pipeClient = value; }
        }

        /// <summary>
        /// 一時停止
        /// </summary>
        public static void Suspend()
        {
            // The flag is set before the cancel. Tasks already waiting stop through the token, and
            // a task that still reaches commFunc sees the flag after taking the mutex and ends as
            // cancelled without sending.
            isPausing = true;
            // The null-conditional skips the cancel when Disconnect has already cleared
            // TokenSource.
            TokenSource?.Cancel();
        }

        /// <summary>
        /// 再開
        /// </summary>
        public static void Resume()
        {
            // Only the flag is cleared and TokenSource is not touched. The cancelled source is
            // swapped for a fresh one inside SendAndReceiveData when a caller catches the
            // cancellation.
            isPausing = false;
        }

        /*----------------------------------------------------
         * private method
         */
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NamedPipeControl()
        {
            // The mutex and token source are static, so only the first instance, or the first one
            // after Disconnect set them to null, creates them. Later instances reuse the same
            // objects.
            if (pipeMutex == null)
            {
                pipeMutex = new Mutex();
            }

            if (TokenSource == null)
            {
                TokenSource = new CancellationTokenSource();
            }

            // init starts the shared executor only while the static wait handle is null, so many
            // instances still feed one executor.
            this.que.init();
        }

        /// <summary>
        /// 接続
        /// </summary>
        /// <returns>true:成功, false:失敗</returns>
        public bool Connect()
        {
            this._log.Debug("IN");

            bool ret = true;

            // Returns true without reconnecting when the shared client is already connected, even
            // if this instance's pipe name differs.
            if ((pipeClient != null) && (pipeClient.IsConnected))
            {
                this._log.Debug("already connected.");
                return ret;
            }

            try
            {
                // ローカルPCのPipeサーバーに"."を指定することによって、そのコンピュータを指定
                pipeClient = new NamedPipeClientStream(".", this.pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
                // Waits at most 500 ms for the server. A timeout or any other failure is caught
                // below and leaves pipeClient null, so the next SendAndReceiveData tries to
                // connect again.
                pipeClient.Connect(500);
            }
            catch (Exception ex)
            {
                ret = false;
                pipeClient = null;
                this._log.Error(string.Format("Connect fail: {0}", ex.Message));
            }

            this._log.Debug("OUT");
            return ret;
        }

        /// <summary>
        /// 切断
        /// </summary>
        public void Disconnect()
        {
            // The queue's shared wait handle is disposed first. The mutex and token source are
            // then disposed and set to null, so the next NamedPipeControl constructor recreates
            // them.
            this.que.dispose();

            if (pipeClient != null)
            {
                pipeClient.Close();
            }

            if (pipeMutex != null)
            {
                pipeMutex.Dispose();
                pipeMutex = null;
            }

            if (TokenSource != null)
            {
                TokenSource.Dispose();
                TokenSource = null;
            }
        }

        /// <summary>
        /// データ送受信
        /// <para>IAIプロトコルデータ相手先番号(1-F)で始まる</para>
        /// </summary>
        /// <param name="protocolId">プロトコルID</param>
        /// <param name="sendData">送信データ</param>
        /// <param name="priority">プライオリティ</param>
        /// <param name="receiveData">受信データ</param>
        /// <param name="isFatal">重故障発生状態</param>
        /// <param name="isCancel">キャンセル状態</param>
        /// <returns>true:成功, false:失敗</returns>
        public bool SendAndReceiveData(string protocolId, string sendData, Priority priority, out string receiveData, out bool isFatal, out bool isCancel)
        {
            // The call below sets every out value itself, so these assignments are overwritten.
            // This overload passes FatalErrTimeout as the timeout for each step.
            receiveData = string.Empty;
            isFatal = false;
            return this.SendAndReceiveData(protocolId, sendData, priority, this.FatalErrTimeout, out receiveData, out isFatal, out isCancel);
        }

        /// <summary>
        /// データ送受信
        /// <para>IAIプロトコルデータ相手先番号(1-F)で始まる</para>
        /// </summary>
        /// <param name="protocolId">プロトコルID</param>
        /// <param name="sendData">送信データ</param>
        /// <param name="priority">プライオリティ</param>
        /// <param name="timeout">タイムアウト</param>
        /// <param name="receiveData">受信データ</param>
        /// <param name="isFatal">重故障発生状態</param>
        /// <param name="isCancel">キャンセル状態</param>
        /// <returns>true:成功, false:失敗</returns>
        public bool SendAndReceiveData(string protocolId, string sendData, Priority priority, int timeout, out string receiveData, out bool isFatal, out bool isCancel)
        {
            this._log.Debug(string.Format("IN: {0}", sendData.Replace("\r\n", string.Empty)));

            bool ret = false;
            receiveData = string.Empty;
            isFatal = false;
            isCancel = false;

            // A missing or dropped connection is retried once here. If Connect fails, the method
            // returns false with empty receiveData and both flags false.
            if ((pipeClient == null) || (!pipeClient.IsConnected))
            {
                if (!this.Connect())
                {
                    return false;
                }
            }

            // Command-format requests (protocol ID "1") get a trailing CRLF, and commFunc trims
            // CR, LF and NUL off the reply for the same ID.
            if (protocolId == Constants.CommandFormat)
            {
                sendData += "\r\n";
            }

            // The protocol ID becomes the first character on the wire. For example, ID "1" with
            // data "ABC" sends "1ABC\r\n", and commFunc later expects the reply to start with the
            // matching ID.
            string sending = protocolId + sendData;
            // The tuple holds the token source as it is now, so the catch below can tell whether
            // another caller has already replaced it.
            Tuple<CommData, CancellationTokenSource> state = new Tuple<CommData, CancellationTokenSource>(
                new CommData()
                {
                    priority = priority,
                    timeout = timeout,
                    protocolId = protocolId,
                    sendData = sending,
                },
                TokenSource
            );

            // The task is created unstarted with the shared token, and the queue's executor starts
            // it. If the token is cancelled first, the task moves straight to Canceled and the
            // executor skips it.
            Task<CommResult> task = new Task<CommResult>((object d) => this.commFunc((Tuple<CommData, CancellationTokenSource>)d), state, TokenSource.Token);

            // キューに追加
            this.que.Add(task);

            // キュー実行待ち
            try
            {
                // Blocks the calling thread until the executor has run this task. A token cancel,
                // from Suspend or from the executor after a fatal or rejected CONNECT reply, ends
                // the wait early with OperationCanceledException.
                task.Wait(TokenSource.Token);
            }
            catch (OperationCanceledException e)
            {
                this._log.Info(string.Format("{0}", e.Message));
                isCancel = true;

                // Several waiters can catch the same cancel. CompareExchange lets only the one
                // whose saved source is still current install a fresh source and dispose the old
                // one, so later requests get an uncancelled token. Example: A and B both hold
                // source S; A swaps S for S2 and disposes S, then B's compare sees S2 and does
                // nothing.
                if (Interlocked.CompareExchange(ref TokenSource, new CancellationTokenSource(), state.Item2) == state.Item2)
                {
                    this._log.Info("Reset CancellationTokenSource.");
                    state.Item2.Dispose();
                }
            }

            // Results are copied only when commFunc returned normally. A cancelled or faulted task
            // leaves ret false and keeps isCancel as set above.
            if (task.Status == TaskStatus.RanToCompletion)
            {
                receiveData = task.Result.receiveData;
                isFatal = task.Result.isFatal;
                isCancel = task.Result.isCanceled;
                ret = task.Result.ret;
            }

            this._log.Debug(string.Format("OUT: {0}", sendData.Replace("\r\n", string.Empty)));
            return ret;
        }

        /// <summary>
        /// データ送受信処理
        /// </summary>
        /// <param name="param">パラメータ</param>
        /// <returns>処理結果</returns>
        public CommResult commFunc(Tuple<CommData, CancellationTokenSource> param)
        {
            // The flag is static, and only the general catch below assigns it, which this early
            // return keeps from running. So after one send or receive timeout, every later request
            // fails at once with isFatal true and nothing is written to the pipe.
            if (isOccurFatalError)
            {
                // 重故障中は送受信に失敗するので、早期終了
                return new CommResult()
                {
                    ret = false,
                    receiveData = string.Empty,
                    isFatal = true,
                    isCanceled = false
                };
            }

            CommData arg = param.Item1;
            CancellationToken ct = param.Item2.Token;

            bool ret = true;
            bool isFatal = false;
            bool isCanceled = false;
            string receiveData = string.Empty;

            // The mutex keeps one request's write and read from interleaving with another's. It is
            // released in finally on the same thread, which Mutex requires of its owner.
            pipeMutex.WaitOne();
            try
            {
                this._log.Debug(string.Format("IN: {0}", arg.sendData.Replace("\r\n", string.Empty)));

                // The flag is checked after taking the mutex, so a request already queued when
                // Suspend ran ends as cancelled instead of being sent.
                if (isPausing)
                {
                    throw new OperationCanceledException("一時停止中のため、送信キャンセル");
                }

                // send data
                byte[] sendBuf = Encoding.Unicode.GetBytes(arg.sendData);
                // Text is sent as UTF-16 little-endian (Encoding.Unicode), two bytes per
                // character; for example, "1ABC\r\n" is 12 bytes.
                Task writeTask = pipeClient.WriteAsync(sendBuf, 0, sendBuf.Length);
                this._log.Debug(string.Format("Send data={0}", arg.sendData.Replace("\r\n", string.Empty)));
                // Wait returns false on timeout and throws OperationCanceledException if ct is
                // cancelled first. A timeout is marked fatal and thrown to the general catch,
                // which latches isOccurFatalError.
                if (writeTask.Wait(arg.timeout, ct))
                {
                    // WaitForPipeDrain is supported on Windows only
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                        pipeClient.WaitForPipeDrain();
                }
                else
                {
                    isFatal = true;
                    throw new Exception("Send data timeout");
                }

                // receive data
                string rcvstr = string.Empty;
                // A single read of at most 4096 bytes, which is 2048 UTF-16 characters, is taken
                // as the whole reply.
                byte[] rcvBuf = new byte[Constants.PipeBufferSize];
                Task<int> readTask = pipeClient.ReadAsync(rcvBuf, 0, rcvBuf.Length);
                if (readTask.Wait(arg.timeout, ct))
                {
                    // Decodes only the bytes actually read, as reported by readTask.Result.
                    rcvstr = Encoding.Unicode.GetString(rcvBuf, 0, readTask.Result);
                    string judgeProtocolId = arg.protocolId;
                    // Requests sent with ID "2" are answered with ID "0", so the expected first
                    // character is switched before the comparison.
                    if (judgeProtocolId == Constants.FENROREXProtocolHighPriority)
                    {
                        judgeProtocolId = Constants.FENROREXProtocolFormat;
                    }

                    // The reply must be at least two characters long and start with the expected
                    // ID. For example, after sending with "2", the reply "0ABC" gives receiveData
                    // "ABC", while "1ABC" gives ret false without being fatal.
                    if ((rcvstr.Length > 1) && (rcvstr.Substring(0, 1) == judgeProtocolId))
                    {
                        receiveData = rcvstr.Substring(1);
                    }
                    else
                    {
                        // プロトコルIDが不正
                        ret = false;
                        receiveData = string.Empty;
                        this._log.Error(string.Format("Protocol id mismatch. send={0} rcv={1}", arg.protocolId, rcvstr.Substring(0, 1)));
                    }
                }
                else
                {
                    // A read timeout is treated as fatal in the same way as a write timeout.
                    isFatal = true;
                    throw new Exception("Receive data timeout");
                }

                this._log.Debug(string.Format("Receive data={0}", rcvstr.Replace("\r\n", string.Empty)));
            }
            catch (OperationCanceledException e)
            {
                // Cancellation, from a pause or from the token, is reported as isCanceled rather
                // than fatal, and leaves the static fatal flag unchanged.
                ret = false;
                receiveData = string.Empty;
                isCanceled = true;
                this._log.Debug(e.Message);
            }
            catch (Exception ex)
            {
                // Copies isFatal into the static flag: a timeout sets it to true, and any other
                // exception assigns false.
                isOccurFatalError = isFatal;
                ret = false;
                receiveData = string.Empty;
                this._log.Error(ex.Message);
            }
            finally
            {
                this._log.Debug(string.Format("OUT: {0}", arg.sendData.Replace("\r\n", string.Empty)));
                // Releasing in finally means a timeout or cancel never leaves the mutex held and
                // blocking the next request.
                pipeMutex.ReleaseMutex();
            }

            // CrLf削除
            if (arg.protocolId == Constants.CommandFormat)
            {
                // Trims only trailing characters after the reply ID has been stripped; for
                // example, "OK\r\n\0" becomes "OK".
                char[] trim = { '\r', '\n', '\0' };
                receiveData = receiveData.TrimEnd(trim);
            }

            return new CommResult()
            {
                ret = ret,
                receiveData = receiveData,
                isFatal = isFatal,
                isCanceled = isCanceled
            };
        }
    }

    /// <summary>
    /// メッセージ基底クラス
    /// </summary>
    public class MessageBase
    {
        /// <summary>
        /// Pipeクライアント
        /// </summary>
        protected NamedPipeControl pipeControl = new NamedPipeControl();

        /// <summary>
        /// Pipe名設定
        /// </summary>
        public string PipeName
        {
            set
            {
                // Each MessageBase owns its own NamedPipeControl, but the pipe it talks over is
                // the shared static one.
                if (this.pipeControl != null)
                {
                    this.pipeControl.PipeName = value;
                }
            }
        }

        /// <summary>
        /// 重故障タイムアウト設定
        /// </summary>
        public int FatalErrTimeout
        {
            get { return this.pipeControl.FatalErrTimeout; }
            set
            {
                if (this.pipeControl != null)
                {
                    this.pipeControl.FatalErrTimeout = value;
                }
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <returns>true:成功, false:失敗</returns>
        public virtual bool Initialize()
        {
            // Returns Connect's result. SendAndReceiveData also connects on demand if this was not
            // called or failed.
            return this.pipeControl.Connect();
        }

        /// <summary>
        /// 終了
        /// </summary>
        /// <returns>true:成功, false:失敗</returns>
        public virtual bool Termination()
        {
            try
            {
                // Taking the shared mutex makes teardown wait for any request inside commFunc to
                // finish. Disconnect then disposes that mutex, and an exception in either step is
                // reported as false.
                NamedPipeControl.pipeMutex.WaitOne();
                this.pipeControl.Disconnect();
            }
            catch
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// 優先度付きキュー
    /// </summary>
    public class PriorityQueue
    {
        /*----------------------------------------------------
         * private
         * typedef / struct
         * const
         * var
         */
        /// <summary>
        /// ロガー
        /// </summary>
        private log4net.ILog _log = Common.Logger.GetLogger();

        /// <summary>
        /// 同期オブジェクト
        /// </summary>
        private static object initLock = new object();

        /// <summary>
        /// 同期オブジェクト
        /// </summary>
        private static object queueLock = new object();

        /// <summary>
        /// 待ち合わせハンドル
        /// </summary>
        private static EventWaitHandle ewh = null;

        /// <summary>
        /// キュー
        /// </summary>
        private static List<Task<CommResult>> queue = new List<Task<CommResult>>();

        /*----------------------------------------------------
         * public method
         */
        /// <summary>
        /// 初期化
        /// </summary>
        public void init()
        {
            lock (initLock)
            {
                // The executor starts only when the handle is null, which is on the first init or
                // after dispose. The lock stops two constructors from starting two executors.
                if (ewh == null)
                {
                    // 待ち合わせハンドル
                    ewh = new EventWaitHandle(false, EventResetMode.AutoReset);

                    // キュー実行用スレッド
                    Task.Run(() =>
                    {
                        // The executor loop runs on a thread-pool thread and has no exit
                        // condition.
                        this.TaskExecutor();
                    });
                }
            }
        }

        /// <summary>
        /// 解放
        /// </summary>
        public void dispose()
        {
            lock (initLock)
            {
                // Clears the shared handle so that a later init creates a new handle and starts a
                // new executor.
                ewh?.Dispose();
                ewh = null;
            }
        }

        /// <summary>
        /// エンキュー
        /// </summary>
        /// <param name="task">パラメータ</param>
        /// <returns>true:成功,false:失敗</returns>
        public bool Add(Task<CommResult> task)
        {
            // The task's AsyncState is the tuple built in SendAndReceiveData, and the request's
            // priority is read from it.
            Tuple<CommData, CancellationTokenSource> param = ((Tuple<CommData, CancellationTokenSource>)task.AsyncState);
            CommData arg = param.Item1;

            lock (queueLock)
            {
                // キューにデータがない場合は登録して終了
                if (queue.Count == 0)
                {
                    // Each enqueue signals the auto-reset handle, so the executor wakes and takes
                    // the front task.
                    queue.Add(task);
                    ewh.Set();
                    return true;
                }

                // キューにデータがある場合は優先度に従ってエンキュー
                for (int i = 0; i < queue.Count; i++)
                {
                    Tuple<CommData, CancellationTokenSource> p2 = ((Tuple<CommData, CancellationTokenSource>)queue[i].AsyncState);
                    CommData a2 = p2.Item1;
                    // Lower enum values run first, and the new task goes before the first task
                    // with a strictly larger value, so equal priorities stay in arrival order.
                    // Example: adding Middle to [High, Middle, Low] stops at index 2 and gives
                    // [High, Middle, Middle(new), Low].
                    if (arg.priority < a2.priority)
                    {
                        this._log.Debug(string.Format("queue order changed: {0}={1}", i, arg.sendData.Replace("\r\n", string.Empty)));
                        queue.Insert(i, task);
                        ewh.Set();
                        return true;
                    }

                    // 最後尾まで行き着いた場合はそのまま末尾に追加する
                    if (i == (queue.Count - 1))
                    {
                        // Reached at the last element when no larger priority was found; for
                        // example, adding Low to [High, Middle] appends it.
                        queue.Add(task);
                        ewh.Set();
                        return true;
                    }
                }
            }

            // ここには来ない
            return true;
        }

        /// <summary>
        /// デキュー
        /// </summary>
        /// <returns>タスク</returns>
        public Task<CommResult> Take()
        {
            Task<CommResult> task = null;
            lock (queueLock)
            {
                // Returns null when the queue is empty, and the executor then waits for the next
                // Add to signal.
                if (queue.Count > 0)
                {
                    task = queue.First();
                    queue.RemoveAt(0);
                }
            }

            return task;
        }

        /// <summary>
        /// キュー全体をクリア
        /// </summary>
        public void Clear()
        {
            // Drops queued tasks without starting or cancelling them. Callers waiting on those
            // tasks stay blocked until the token is cancelled.
            lock (queueLock)
            {
                queue.Clear();
            }
        }

        /*----------------------------------------------------
         * private method
         */
        /// <summary>
        /// Taskのデキューを行うスレッド
        /// </summary>
        private void TaskExecutor()
        {
            while (true)
            {
                // The handle is auto-reset, so each Set releases one WaitOne. The executor sets it
                // again after every task, so the loop keeps draining the queue until Take returns
                // null.
                ewh.WaitOne();
                Task<CommResult> task = this.Take();

                if (task != null)
                {
                    Tuple<CommData, CancellationTokenSource> p1 = ((Tuple<CommData, CancellationTokenSource>)task.AsyncState);

                    // A task whose token was cancelled while it was queued is already Canceled, so
                    // it is only logged; Start would throw InvalidOperationException for it.
                    if (task.Status != TaskStatus.Canceled)
                    {
                        try
                        {
                            // Running each task to the end before taking the next keeps requests
                            // one at a time in priority order. Start can still throw
                            // InvalidOperationException if a cancel lands after the status check,
                            // and Wait throws AggregateException for a faulted or cancelled task;
                            // both are only logged.
                            task.Start();
                            task.Wait();
                        }
                        catch (Exception e) when (e is InvalidOperationException || e is AggregateException)
                        {
                            this._log.Info(string.Format("Task already canceled: {0}", p1.Item1.sendData.Replace("\r\n", string.Empty)));
                        }
                    }
                    else
                    {
                        this._log.Info(string.Format("Task already canceled: {0}", p1.Item1.sendData.Replace("\r\n", string.Empty)));
                    }

                    // After a fatal result or a rejected CONNECT, the shared token is cancelled
                    // only when more tasks are waiting. Those queued tasks then become Canceled,
                    // and their callers return with isCancel true.
                    if (!this.CanContinue(task))
                    {
                        if (queue.Count > 0)
                        {
                            // 次が有る場合のみキャンセル
                            NamedPipeControl.TokenSource.Cancel();
                        }
                    }

                    ewh.Set();
                }
            }
        }

        /// <summary>
        /// 処理を継続できるか判定
        /// <para>通信に成功してもPLCからのレスポンスでエラー発生(pause has established など)の場合は、タスクをキャンセルする</para>
        /// </summary>
        /// <param name="t">タスク</param>
        /// <returns>true:継続可,false:継続不可</returns>
        private bool CanContinue(Task<CommResult> t)
        {
            bool ret = true;
            Tuple<CommData, CancellationTokenSource> p1 = ((Tuple<CommData, CancellationTokenSource>)t.AsyncState);
            CommData arg = p1.Item1;

            // Cancelled tasks count as able to continue. The queue is stopped only by a completed,
            // non-cancelled result with isFatal set, or by a "CONTROLLER CNCT" request answered
            // with "0".
            if ((t.Status != TaskStatus.Canceled) && (!t.Result.isCanceled))
            {
                if (t.Result.isFatal)
                {
                    ret = false;
                }
                else if ((arg.sendData.Contains("CONTROLLER CNCT"))
                    && (t.Result.receiveData == "0"))
                {
                    // CONNECT要求の場合は、NG応答でも重故障にしない
                    ret = false;
                }
            }

            return ret;
        }
    }

    /// <summary>
    /// 通信データ構造体
    /// </summary>
    public class CommData
    {
        /// <summary>
        /// プライオリティ
        /// </summary>
        public Priority priority;

        /// <summary>
        /// 通信タイムアウト
        /// </summary>
        public int timeout;

        /// <summary>
        /// プロトコルID
        /// </summary>
        public string protocolId;

        /// <summary>
        /// 送信データ
        /// </summary>
        public string sendData = string.Empty;
    }

    /// <summary>
    /// 通信結果構造体
    /// </summary>
    public class CommResult
    {
        /// <summary>
        /// 重故障発生状態
        /// </summary>
        public bool isFatal = false;

        /// <summary>
        /// キャンセル発生状態
        /// </summary>
        public bool isCanceled = false;

        /// <summary>
        /// 送受信結果
        /// </summary>
        public bool ret = true;

        /// <summary>
        /// 受信データ
        /// </summary>
        public string receiveData = string.Empty;
    }

    /// <summary>
    /// プライオリティ
    /// </summary>
    public enum Priority
    {
        /// <summary>高優先度</summary>
        High = 1,

        /// <summary>中優先度</summary>
        Middle,

        /// <summary>低優先度</summary>
        Low,

        /// <summary>中優先度 (IFRegProtocol の呼び名)</summary>
        Normal = Middle,

        /// <summary>中優先度 (SelCommand の呼び名)</summary>
        CommandLevelMid = Middle,
    };

    /// <summary>
    /// 定数値定義
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// 送信バッファサイズ
        /// </summary>
        public const int SendBufferSize = 4096;

        /// <summary>
        /// Pipeバッファサイズ
        /// </summary>
        public const int PipeBufferSize = 4096;

        /// <summary>
        /// デフォルト重故障タイムアウト 単位:ms
        /// </summary>
        public const int DefaultFatalErrTimeOut = 30000;

        /// <summary>
        /// IAIプロトコルフォーマット
        /// </summary>
        public const string FENROREXProtocolFormat = "0";

        /// <summary>
        /// コマンドフォーマット
        /// </summary>
        public const string CommandFormat = "1";

        /// <summary>
        /// IAIプロトコル緊急格納命令、緊急格納位置復元命令
        /// </summary>
        public const string FENROREXProtocolHighPriority = "2";
    }
}
