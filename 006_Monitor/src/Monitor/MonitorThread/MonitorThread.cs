/*
 * Runs a background polling loop that reads port, flag, integer-variable and real-variable values
 * from the controller through the FENROREX protocol object and writes them into monitor models
 * resolved from the Unity container. StartMonitor first makes sure the shared send and receive
 * byte sizes are known, then starts MonitorProcess on the thread pool; StopMonitor cancels the
 * token and waits for that task to end. Each pass refreshes the static model list, hands every
 * model to its matching reader while the controller is marked connected, and sleeps out the rest
 * of MonitorCycle. A communication error in any reader calls ChangeOffline, which clears the
 * connected flags so later reads are skipped.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

using log4net;

using Microsoft.Practices.Unity;

using Monitor.Models.InputPortMonitor;
using Monitor.Models.OutputPortMonitor;
using Monitor.Models.VirtualInputOutputPortMonitor;
using Monitor.Models.FlagMonitor;
using Monitor.Models.IntegerVariableMonitor;
using Monitor.Models.RealNumberVariableMonitor;

using SelCommon.Models;
using ErrorData = SelCommand.ErrorData;

namespace Monitor.MonitorThread
{
    /// <summary>
    /// 監視用スレッドクラス
    /// </summary>
    public class MonitorThread
    {
        /// <summary>
        /// ログ
        /// </summary>
        private ILog _log = Common.Logger.GetLogger();

        /// <summary>
        /// キャンセルトークン制御クラス
        /// </summary>
        private CancellationTokenSource TokenSource;

        /// <summary>
        /// マルチスレッドタスク
        /// </summary>
        private Task MonitorTask;

        /// <summary>
        /// キャンセル完了同期シグナル
        /// </summary>
        private ManualResetEventSlim CancelCompleteSignal;

        /// <summary>
        /// 監視間隔[ms]
        /// </summary>
        private int MonitorCycle { get; set; } = StartupData.MonitorCycle;

        /// <summary>
        /// 監視モデル一覧
        /// </summary>
        private static List<object> MonitorList = new List<object>();

        /// <summary>
        /// IAIプロトコルクラス
        /// </summary>
        private IFRegProtocol.FENROREXProtocol fenrorexPrtcl = new IFRegProtocol.FENROREXProtocol();

        /// <summary>
        /// SELコマンドクラス
        /// </summary>
        private SelCommand.SelCommand selComm = new SelCommand.SelCommand();

        /// <summary>
        /// Unityインスタンス
        /// </summary>
        private IUnityContainer Container;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container"></param>
        public MonitorThread(IUnityContainer container)
        {
            // The container is kept instead of resolving models now, because CreateMonitorList
            // looks models up again on every pass of the loop.
            this.Container = container;
        }

        /// <summary>
        /// 監視スレッドを起動する。
        /// </summary>
        /// <returns>true:起動成功, false:起動失敗</returns>
        public bool StartMonitor()
        {
            // 転送データ設定＋サイズの確認及び取得
            // ならびに、送信可能サイズと受信可能サイズを取得
            if ((IFRegProtocol.FENROREXProtocol.SendableByteSize == 0) || (IFRegProtocol.FENROREXProtocol.ReceivableByteSize == 0))
            {
                // The sizes are static and shared by every protocol instance, so the controller is
                // asked for them only while either one is still zero; once both are set, later
                // starts skip this round trip.
                if (!selComm.GetFENROREXProtocolReceivableByteNum(out uint sendableSize, out uint receivableSize, out ErrorData err))
                {
                    // Returning here happens before any token, signal or task is created, so the
                    // loop is not started.
                    return false;
                }

                IFRegProtocol.FENROREXProtocol.SendableByteSize = sendableSize;
                IFRegProtocol.FENROREXProtocol.ReceivableByteSize = receivableSize;
            }

            // キャンセルトークンを作成
            TokenSource = new CancellationTokenSource();
            // A fresh token source and signal are made on each start; MonitorProcess sets the
            // signal just before it returns on cancellation.
            CancelCompleteSignal = new ManualResetEventSlim();

            // スレッドプールからスレッド作成
            MonitorTask = Task.Run(() => MonitorProcess(), TokenSource.Token);

            // True only means the task was queued; connection problems met later are handled
            // inside the loop through ChangeOffline and are not reported to the caller.
            return true;
        }

        /// <summary>
        /// 監視スレッドを停止する。
        /// </summary>
        public void StopMonitor()
        {
            if (CancelCompleteSignal != null)
            {
                // The signal is reset before cancelling so a Set left from an earlier stop is
                // cleared before the loop sets it again.
                CancelCompleteSignal.Reset();
            }
            if (TokenSource != null)
            {
                // Cancellation is cooperative: readers check the token before each range and the
                // loop checks it after each pass, so the task may still finish the current
                // controller request and any remaining sleep before it ends.
                TokenSource.Cancel();
            }
            // A non-null signal means StartMonitor got past the size check at least once, and the
            // same start assigned MonitorTask.
            if (CancelCompleteSignal != null)
            {
                // ループが例外で終わった場合や二度目の呼び出しでも待ち続けないよう、タスクの終了を待つ
                MonitorTask.ContinueWith(task => { }).Wait();
            }
        }

        /// <summary>
        /// 監視モデル一覧を作成する。
        /// </summary>
        private void CreateMonitorList()
        {
            // 数で分かるように
            if (MonitorList.Count >= 6)
            {
                // MonitorList is static, shared by every MonitorThread instance, and only grows;
                // once it holds six entries, one per model type, the container lookups are skipped
                // on later passes.
                return;
            }

            // Only types already registered in the container are resolved, so a monitor whose
            // model is registered later is picked up on a later pass; the Contains check keeps an
            // equal model from being added twice.
            if (Container.IsRegistered(typeof(InputPortMonitorModel)))
            {
                var monModel = Container.Resolve<InputPortMonitorModel>();
                if (!MonitorList.Contains(monModel))
                {
                    MonitorList.Add(monModel);
                }
            }

            if (Container.IsRegistered(typeof(OutputPortMonitorModel)))
            {
                var monModel = Container.Resolve<OutputPortMonitorModel>();
                if (!MonitorList.Contains(monModel))
                {
                    MonitorList.Add(monModel);
                }
            }

            if (Container.IsRegistered(typeof(VirtualInputOutputPortMonitorModel)))
            {
                var monModel = Container.Resolve<VirtualInputOutputPortMonitorModel>();
                if (!MonitorList.Contains(monModel))
                {
                    MonitorList.Add(monModel);
                }
            }

            if (Container.IsRegistered(typeof(FlagMonitorModel)))
            {
                var monModel = Container.Resolve<FlagMonitorModel>();
                if (!MonitorList.Contains(monModel))
                {
                    MonitorList.Add(monModel);
                }
            }

            if (Container.IsRegistered(typeof(IntegerVariableMonitorModel)))
            {
                var monModel = Container.Resolve<IntegerVariableMonitorModel>();
                if (!MonitorList.Contains(monModel))
                {
                    MonitorList.Add(monModel);
                }
            }

            if (Container.IsRegistered(typeof(RealNumberVariableMonitorModel)))
            {
                var monModel = Container.Resolve<RealNumberVariableMonitorModel>();
                if (!MonitorList.Contains(monModel))
                {
                    MonitorList.Add(monModel);
                }
            }
        }

        /// <summary>
        /// 監視メソッド
        /// </summary>
        private void MonitorProcess()
        {
            _log.Info("Monitor process start");

            // The only normal exit is the cancellation check after the model loop; an exception
            // thrown by a reader ends the task, and StopMonitor still waits for that ending.
            while (true)
            {
                // 1ループの時間計測用
                var sw = Stopwatch.StartNew();

                // 監視モデル一覧の作成
                CreateMonitorList();

                // Model内に存在する範囲で監視を行う
                foreach (var model in MonitorList)
                {
                    // 接続中状態を判定する
                    if ((model != null) && StartupData.IsConnectController)
                    {
                        // IsConnectController is checked for each model, so after a reader calls
                        // ChangeOffline the remaining models in the same pass are skipped as well
                        // as all later passes until the flag is true again.
                        if (model is InputPortMonitorModel)
                        {
                            // Input ports have their own reader because they fetch the
                            // debug-filter state as well as the port bits.
                            SetInputPortMonitorInfo(model);
                        }
                        else if ((model is OutputPortMonitorModel) || (model is VirtualInputOutputPortMonitorModel))
                        {
                            // Output and virtual I/O ports share one reader, which handles them
                            // through their common BasePortFlagMonitorModel base.
                            SetOutputVitualPortMonitorModel(model);
                        }

                        // This second chain is independent of the port chain above, so a model is
                        // tested against both; a model of no listed type is simply not read.
                        if (model is FlagMonitorModel)
                        {
                            SetFlagMonitorModel(model);
                        }
                        else if (model is IntegerVariableMonitorModel)
                        {
                            SetIntegerVariableMonitorModel(model);
                        }
                        else if (model is RealNumberVariableMonitorModel)
                        {
                            SetRealVariableMonitorModel(model);
                        }
                    }
                }

                // キャンセル処理
                if (TokenSource.Token.IsCancellationRequested)
                {
                    // The signal is set only on this path, after a pass that saw the cancellation;
                    // readers that stopped early on the token just return to the loop, which then
                    // arrives here.
                    CancelCompleteSignal.Set();
                    _log.Info("Monitor process cancel");
                    return;
                }

                // 1ループの時間計測終了
                sw.Stop();

                // 1ループの時間が監視間隔に満たない場合は残りを等待
                if (sw.ElapsedMilliseconds < MonitorCycle)
                {
                    // Example: with MonitorCycle 100 ms and a pass taking 30 ms the thread sleeps
                    // 70 ms, giving about one pass every 100 ms; a pass of 120 ms is followed at
                    // once by the next one with no sleep.
                    Thread.Sleep(MonitorCycle - (int)sw.ElapsedMilliseconds);
                }
            }
        }

        /// <summary>
        /// 入力ポートの監視値を取得し、Modelに反映します。
        /// </summary>
        /// <param name="obj">Modelのインスタンス</param>
        private void SetInputPortMonitorInfo(object obj)
        {
            // Each visible range needs two requests, the port bits and the debug-filter bits, and
            // both must succeed before anything is written to the model.
            var inputPortMonitorModel = obj as InputPortMonitorModel;
            if (inputPortMonitorModel == null)
            {
                return;
            }

            //モニター情報処理開始
            foreach (var model in inputPortMonitorModel.VisibleNumberRanges)
            {
                // キャンセル要求時は処理中断
                if (TokenSource.Token.IsCancellationRequested)
                {
                    return;
                }

                _log.Debug($"[{MethodBase.GetCurrentMethod()}] range min={model.MinNo} max={model.MaxNo}");

                // A reversed range would give a zero or negative count, so it is logged and
                // skipped without contacting the controller.
                if (model.MinNo > model.MaxNo)
                {
                    _log.Error($"[{MethodBase.GetCurrentMethod()}] range error min={model.MinNo} max={model.MaxNo}");
                    continue;
                }

                // Count of ports including both ends: MinNo 0 and MaxNo 31 give 32, which comes
                // back as two 16-port data words.
                short qnt = (short)(model.MaxNo - model.MinNo + 1);
                int respDbFltPort = 0;
                int respDbFltQnt = 0;
                uint[] dbgFltData = null;
                // 監視範囲分を取得
                bool result = fenrorexPrtcl.GetPortData((short)model.MinNo, qnt,
                    out int respPort,
                    out int respQnt,
                    out ushort[] data,
                    out IFRegProtocol.ErrorData err);

                // キャンセル要求時は処理中断
                if (TokenSource.Token.IsCancellationRequested)
                {
                    return;
                }

                // 入ポートデバック用IOフィルタ状態取得
                result = result && fenrorexPrtcl.GetInPortDebugFilter((short)model.MinNo, qnt,
                    out respDbFltPort,
                    out respDbFltQnt,
                    out dbgFltData,
                    out err);

                //結果取得してModelへデータ設定
                if (result)
                {
                    var offset = 0;
                    var offsetFilter = 0;
                    // The number of 16-port words in the filter reply, rounded up: a filter count
                    // of 20 gives 20 / 16 + 1 = 2 words.
                    int dataCnt = respDbFltQnt / 16 + (respDbFltQnt % 16 == 0 ? 0 : 1);

                    // Port words and filter words are paired by position, so their start ports
                    // must line up.
                    if (respPort != respDbFltPort)
                    {
                        // The one mismatch accepted is a filter reply starting exactly one word
                        // later and ending inside the port reply; offset 1 then skips the first
                        // port word. Example: ports from 0 with 48 ports and filter from 16 with
                        // 32 ports pair data[1] and data[2] with filter words 0 and 1.
                        if ((respDbFltPort - respPort == 16) && (respDbFltPort + respDbFltQnt <= respPort + respQnt))
                        {
                            offset += 1;
                        }
                        else
                        {
                            _log.Error($"[{MethodBase.GetCurrentMethod()}] receive port and debug filter port does not match. portno={respPort} debugfilter={respDbFltPort}");
                            // Any other misalignment skips only this range, and its model values
                            // keep their previous contents.
                            continue;
                        }
                    }

                    for (var i = offsetFilter; i < dataCnt + offsetFilter; i++)
                    {
                        // Each call passes one 16-port word of values and its matching filter
                        // word, keyed by the first port number of that word; respDbFltPort and
                        // offset then advance together by one word.
                        inputPortMonitorModel.SetMonitoringValue(
                            model.ProgramNo,
                            respDbFltPort,
                            data[offset],
                            dbgFltData[i]);

                        respDbFltPort += 16;
                        ++offset;
                    }
                }
                else
                {
                    // The filter request runs only after a successful port read, so err here
                    // belongs to whichever of the two requests failed.
                    _log.Error($"[{MethodBase.GetCurrentMethod()}] {err.command.ToString()} failed. errType={err.errType.ToString()} reqPort={model.MinNo} reqQnt={qnt}");

                    // Only a communication error takes the tool offline and abandons the remaining
                    // ranges; other error types are logged and the next range is tried.
                    if (err.errType == IFRegProtocol.ErrorType.Communication) // 通信エラー
                    {
                        ChangeOffline();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 出力ポートの監視値を取得し、Modelに反映します。
        /// </summary>
        /// <param name="obj">Modelのインスタンス</param>
        private void SetOutputVitualPortMonitorModel(object obj)
        {
            // Output and virtual I/O ports are read with a single GetPortData call per visible
            // range; unlike input ports there is no debug-filter step.
            var basePortFlagMonitorModel = obj as Models.BasePortFlag.BasePortFlagMonitorModel;
            if (basePortFlagMonitorModel == null)
            {
                return;
            }

            //モニター情報処理開始
            foreach (var model in basePortFlagMonitorModel.VisibleNumberRanges)
            {
                // キャンセル要求時は処理中断
                if (TokenSource.Token.IsCancellationRequested)
                {
                    return;
                }

                _log.Debug($"[{MethodBase.GetCurrentMethod()}] programNo={model.ProgramNo} range min={model.MinNo} max={model.MaxNo}");

                if (model.MinNo > model.MaxNo)
                {
                    _log.Error($"[{MethodBase.GetCurrentMethod()}] range error min={model.MinNo} max={model.MaxNo}");
                    continue;
                }

                short qnt = (short)(model.MaxNo - model.MinNo + 1);
                //監視範囲分を取得
                bool result = fenrorexPrtcl.GetPortData((short)model.MinNo, qnt,
                    out int respPort,
                    out int respQnt,
                    out ushort[] data,
                    out IFRegProtocol.ErrorData err);

                //結果取得してModelへデータ設定
                if (result)
                {
                    // Each returned word carries 16 ports: a reply of 40 ports starting at 300
                    // gives 3 words, stored under ports 300, 316 and 332.
                    var dataCnt = respQnt / 16 + (respQnt % 16 == 0 ? 0 : 1);

                    for (int i = 0; i < dataCnt; i++)
                    {
                        basePortFlagMonitorModel.SetMonitoringValue(model.ProgramNo, respPort, data[i]);
                        respPort += 16;
                    }
                }
                else
                {
                    _log.Error($"[{MethodBase.GetCurrentMethod()}] {err.command.ToString()} failed. errType={err.errType.ToString()} reqPort={model.MinNo} reqQnt={qnt}");

                    if (err.errType == IFRegProtocol.ErrorType.Communication) // 通信エラー
                    {
                        ChangeOffline();
                        return;
                    }

                }
            }
        }

        /// <summary>
        /// 汎用フラグの監視値を取得し、Modelに反映します。
        /// </summary>
        /// <param name="obj">Modelのインスタンス</param>
        private void SetFlagMonitorModel(object obj)
        {
            // Flags are requested per program number through GetFlagData; the reply is unpacked
            // into 16-flag words the same way as port data.
            var basePortFlagMonitorModel = obj as Models.BasePortFlag.BasePortFlagMonitorModel;
            if (basePortFlagMonitorModel == null)
            {
                return;
            }

            //モニター情報処理開始
            foreach (var model in basePortFlagMonitorModel.VisibleNumberRanges)
            {
                // キャンセル要求時は処理中断
                if (TokenSource.Token.IsCancellationRequested)
                {
                    return;
                }

                _log.Debug($"[{MethodBase.GetCurrentMethod()}] programNo={model.ProgramNo} range min={model.MinNo} max={model.MaxNo}");

                if (model.MinNo > model.MaxNo)
                {
                    _log.Error($"[{MethodBase.GetCurrentMethod()}] range error min={model.MinNo} max={model.MaxNo}");
                    continue;
                }

                // The count is unsigned here, unlike in the port readers, matching the GetFlagData
                // parameter; the range check above keeps it at 1 or more.
                ushort qnt = (ushort)(model.MaxNo - model.MinNo + 1);
                //監視対象範囲分を取得
                bool result = fenrorexPrtcl.GetFlagData((short)model.ProgramNo, (ushort)model.MinNo, qnt,
                    out int respPort,
                    out int respQnt,
                    out ushort[] data,
                    out IFRegProtocol.ErrorData err);

                //結果取得してModelへデータ設定
                if (result)
                {
                    // Same rounding as for ports: 17 flags come back in 2 words, keyed by the
                    // first flag number and by that number plus 16.
                    var dataCnt = respQnt / 16 + (respQnt % 16 == 0 ? 0 : 1);
                    for (int i = 0; i < dataCnt; i++)
                    {
                        basePortFlagMonitorModel.SetMonitoringValue(model.ProgramNo, respPort, data[i]);
                        respPort += 16;
                    }
                }
                else
                {
                    _log.Error($"[{MethodBase.GetCurrentMethod()}] {err.command.ToString()} failed. errType={err.errType.ToString()} reqPort={model.MinNo} reqQnt={qnt}");

                    if (err.errType == IFRegProtocol.ErrorType.Communication) // 通信エラー
                    {
                        ChangeOffline();
                        return;
                    }

                }
            }
        }

        /// <summary>
        /// 整数型変数の監視値を取得し、Modelに反映します。
        /// </summary>
        /// <param name="obj">Modelのインスタンス</param>
        private void SetIntegerVariableMonitorModel(object obj)
        {
            // Integer variables are read per program number, one 32-bit word per variable, so no
            // bit unpacking is needed.
            var integerVariableMonitorModel = obj as Models.IntegerVariableMonitor.IntegerVariableMonitorModel;
            if (integerVariableMonitorModel == null)
            {
                return;
            }

            //モニター情報処理開始
            foreach (var model in integerVariableMonitorModel.VisibleNumberRanges)
            {
                // キャンセル要求時は処理中断
                if (TokenSource.Token.IsCancellationRequested)
                {
                    return;
                }

                _log.Debug($"[{MethodBase.GetCurrentMethod()}] programNo={model.ProgramNo} range min={model.MinNo} max={model.MaxNo}");

                if (model.MinNo > model.MaxNo)
                {
                    _log.Error($"[{MethodBase.GetCurrentMethod()}] range error min={model.MinNo} max={model.MaxNo}");
                    continue;
                }

                short qnt = (short)(model.MaxNo - model.MinNo + 1);

                bool result = fenrorexPrtcl.GetIntVarData((short)model.ProgramNo, (short)model.MinNo, qnt,
                    out int respIndex,
                    out int respQnt,
                    out uint[] data,
                    out IFRegProtocol.ErrorData err);

                if (result)
                {
                    // The loop is driven by the reply count, not the requested qnt, so only the
                    // variables actually returned are updated.
                    for (int i = 0; i < respQnt; i++)
                    {
                        // The cast reinterprets each unsigned word as signed in the default
                        // unchecked context, so 0xFFFFFFFF becomes -1; respIndex++ numbers the
                        // values consecutively from the first returned index.
                        integerVariableMonitorModel.SetMonitoringValue(model.ProgramNo, respIndex++, (int)data[i]);
                    }
                }
                else
                {
                    _log.Error($"[{MethodBase.GetCurrentMethod()}] {err.command.ToString()} failed. errType={err.errType.ToString()} prgNo={model.ProgramNo} reqVar={model.MinNo} reqQnt={qnt}");

                    if (err.errType == IFRegProtocol.ErrorType.Communication) // 通信エラー
                    {
                        ChangeOffline();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 実数型変数の監視値を取得し、Modelに反映します。
        /// </summary>
        /// <param name="obj">Modelのインスタンス</param>
        private void SetRealVariableMonitorModel(object obj)
        {
            // Real variables arrive as two 32-bit words per variable, so data must hold 2 ×
            // respQnt words; each pair is rebuilt into an IEEE 754 double.
            var realNumberVariableMonitorModel = obj as Models.RealNumberVariableMonitor.RealNumberVariableMonitorModel;
            if (realNumberVariableMonitorModel == null)
            {
                return;
            }

            //モニター情報処理開始
            foreach (var model in realNumberVariableMonitorModel.VisibleNumberRanges)
            {
                // キャンセル要求時は処理中断
                if (TokenSource.Token.IsCancellationRequested)
                {
                    return;
                }

                _log.Debug($"[{MethodBase.GetCurrentMethod()}] programNo={model.ProgramNo} range min={model.MinNo} max={model.MaxNo}");

                if (model.MinNo > model.MaxNo)
                {
                    _log.Error($"[{MethodBase.GetCurrentMethod()}] range error min={model.MinNo} max={model.MaxNo}");
                    continue;
                }

                short qnt = (short)(model.MaxNo - model.MinNo + 1);

                bool result = fenrorexPrtcl.GetRealVarData((short)model.ProgramNo, (short)model.MinNo, qnt,
                    out int respIndex,
                    out int respQnt,
                    out uint[] data,
                    out IFRegProtocol.ErrorData err);

                if (result)
                {
                    // 該当する変数番号の実数型変数値を取得するまで繰り返し
                    int index = 0;
                    // i counts variables while index counts words, so index advances by two for
                    // each variable.
                    for (int i = 0; i < respQnt; i++)
                    {
                        byte[] bytes1st = System.BitConverter.GetBytes(data[index++]);
                        byte[] bytes2nd = System.BitConverter.GetBytes(data[index++]);
                        byte[] bytes = new byte[bytes1st.Length + bytes2nd.Length];
                        // The second word goes into the low four bytes and the first word into the
                        // high four, so on a little-endian machine the first word holds the sign,
                        // exponent and top of the mantissa. Example: words 0x3FF00000 then
                        // 0x00000000 give 1.0.
                        bytes2nd.CopyTo(bytes, 0);
                        bytes1st.CopyTo(bytes, bytes2nd.Length);

                        double val = System.BitConverter.ToDouble(bytes, 0);
                        // respIndex++ gives each decoded value the next variable number after the
                        // first index in the reply.
                        realNumberVariableMonitorModel.SetMonitoringValue(model.ProgramNo, respIndex++, val);
                    }
                }
                else
                {
                    _log.Error($"[{MethodBase.GetCurrentMethod()}] {err.command.ToString()} failed. errType={err.errType.ToString()} prgNo={model.ProgramNo} reqVar={model.MinNo} reqQnt={qnt}");

                    if (err.errType == IFRegProtocol.ErrorType.Communication) // 通信エラー
                    {
                        ChangeOffline();
                        return;
                    }

                }
            }
        }

        /// <summary>
        /// オフラインに遷移処理
        /// </summary>
        private void ChangeOffline()
        {
            // Clearing the static flag makes the loop skip every model, while the loop itself
            // keeps running and resumes reading once the flag becomes true again; the data-manager
            // instance is told in the same step that the controller is no longer connected.
            StartupData.IsConnectController = false;
            DataManager.ParameterData.DataManagementInstance.ConnectedController = false;
        }
    }
}
