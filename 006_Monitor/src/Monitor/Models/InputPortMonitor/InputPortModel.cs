/*
 * A single input port cell that keeps the port's data filter state next to the value held by its
 * base. It updates both from monitor data and sends per-port filter writes to the controller:
 * state 0 or 1 from ExecuteToZero and ExecuteToOne, and 2 from ExecuteRelease.
 */
using Microsoft.Practices.Unity;
using Monitor.Models.BasePortFlag;
using System.Windows.Controls;

namespace Monitor.Models.InputPortMonitor
{
    /// <summary>
    /// 入力ポートモデルクラス
    /// </summary>
    public class InputPortModel : BasePortFlagModel
    {
        /// <summary>
        /// データフィルタ
        /// </summary>
        private int? debugFilter;
        public int? DebugFilter
        {
            get { return debugFilter; }
            private set
            {
                debugFilter = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">DIコンテナ</param>
        /// <param name="programNo">プログラム番号</param>
        /// <param name="no">番号</param>
        public InputPortModel(IUnityContainer container, int programNo, int no) : base(container, programNo, no)
        { 

        }

        /// <summary>
        /// 指定した値に更新
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="debugFilter">データフィルタ値</param>
        internal void Set(int? value, uint? debugFilter)
        {
            // 値がある場合
            if (value != null)
            {
                // With a null value only the filter below is updated.
                Set(value.Value);
            }

            // Only the two lowest bits count: 00 maps to 0, 01 to 1, and 10, 11 or a null filter
            // map to null, since null & 0x03 stays null. Example: 0x06 has low bits 10, so
            // DebugFilter becomes null.
            switch (debugFilter & 0x03)
            {
                case 0x00:
                    DebugFilter = 0x00;
                    break;
                case 0x01:
                    DebugFilter = 0x01;
                    break;
                default:
                    DebugFilter = null;
                    break;
            }
        }

        /// <summary>
        /// 値を0に更新する
        /// </summary>
        internal override void ExecuteToZero()
        {
            Common.Logger.GetLogger().Info(string.Format("Update Input Port to 0. PrgNo.{0} No.{1}", ProgramNo, No));
            Execute(0);
        }
        /// <summary>
        /// 値を1に更新する
        /// </summary>
        internal override void ExecuteToOne()
        {
            Common.Logger.GetLogger().Info(string.Format("Update Input Port to 1. PrgNo.{0} No.{1}", ProgramNo, No));
            Execute(1);
        }

        /// <summary>
        /// フィルタ解除する
        /// </summary>
        internal void ExecuteRelease()
        {
            Common.Logger.GetLogger().Info(string.Format("Release Input Port. PrgNo.{0} No.{1}", ProgramNo, No));
            // State 2 is the release request, the same code ExecuteAllRelease sends for all ports
            // at once.
            Execute(2);
        }

        /// <summary>
        /// 指定した値に更新
        /// </summary>
        /// <param name="state">ポート値(0 or 1 or 2)</param>
        private void Execute(int state)
        {
            // The write addresses the port by number only. ProgramNo is used only in the log and
            // the error report.
            IFRegProtocol.FENROREXProtocol protocol = new IFRegProtocol.FENROREXProtocol();
            IFRegProtocol.ErrorData result;

            // 値の更新
            if(!protocol.SetPortDebugFilterOne((short)No, state, out result))
            {
                // エラーダイアログ表示要求
                ShowValueUpdateError(EventAggregator.MonitorKind.InputPort, ProgramNo, No, result.errorNo);
            }
        }
    }
}
