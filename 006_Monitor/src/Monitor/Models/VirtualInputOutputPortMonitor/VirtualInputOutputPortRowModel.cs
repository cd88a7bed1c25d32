/*
 * A row of virtual input/output port cells that its base creates as VirtualInputOutputPortModel.
 * ExecuteUpdateValue writes several consecutive ports in one request.
 */
using Microsoft.Practices.Unity;
using Monitor.Models.BasePortFlag;

namespace Monitor.Models.VirtualInputOutputPortMonitor
{
    /// <summary>
    /// 仮想入出力ポートRowモデルクラス
    /// </summary>
    public class VirtualInputOutputPortRowModel : BasePortFlagRowModel
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">DIコンテナ</param>
        /// <param name="programNo">プログラム番号</param>
        /// <param name="no">番号配列</param>
        public VirtualInputOutputPortRowModel(IUnityContainer container, int programNo, int?[] no) : base(container, programNo, no, typeof(VirtualInputOutputPortModel))
        {

        }

        /// <summary>
        /// 値を更新する
        /// </summary>
        /// <param name="startNo">開始番号</param>
        /// <param name="count">取得する数</param>
        /// <param name="value">設定する値</param>
        internal override void ExecuteUpdateValue(short startNo, short count, uint value)
        {
            // The packed value is logged as eight hex digits, e.g. 3 as 00000003.
            Common.Logger.GetLogger().Info(string.Format("Update Virtual Ports. StartNo.{0} Count:{1} Value:{2}", startNo, count, value.ToString("X8")));

            IFRegProtocol.FENROREXProtocol protocol = new IFRegProtocol.FENROREXProtocol();
            IFRegProtocol.ErrorData result;

            // Sets the change condition with the packed value, then sends the change command only
            // if the condition was accepted. Either failure reports the inclusive number range
            // under the virtual port kind.
            if (!protocol.SetPortChangeConditiion(startNo, count, value, out result) || !protocol.CommandPortChange(out result))
            {
                // エラーダイアログ表示要求
                ShowValueUpdateError(EventAggregator.MonitorKind.VirtualInputOutputPort, ProgramNo, startNo, count, result.errorNo);
            }
        }
    }
}
