/*
 * One row of flag cells. Its base creates FlagModel cells, and ExecuteUpdateValue writes a block
 * of consecutive flags in one request.
 */
using Microsoft.Practices.Unity;
using Monitor.Models.BasePortFlag;

namespace Monitor.Models.FlagMonitor
{
    /// <summary>
    /// フラグRowモデルクラス
    /// </summary>
    public class FlagRowModel : BasePortFlagRowModel
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">DIコンテナ</param>
        /// <param name="programNo">プログラム番号</param>
        /// <param name="no">番号配列</param>
        public FlagRowModel(IUnityContainer container, int programNo, int?[] no) : base(container, programNo, no, typeof(FlagModel))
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
            // The packed value is logged as eight hex digits, e.g. 5 as 00000005.
            Common.Logger.GetLogger().Info(string.Format("Update Flags. PrgNo.{0} StartNo.{1} Count:{2} Value:{3}", ProgramNo, startNo, count, value.ToString("X8")));

            IFRegProtocol.FENROREXProtocol protocol = new IFRegProtocol.FENROREXProtocol();
            IFRegProtocol.ErrorData result;

            // The write takes two steps: set the change condition, then issue the change command.
            // The short-circuit sends the command only after the condition succeeded. result holds
            // the error of whichever step failed, and the error report uses the inclusive range
            // from startNo and count.
            if (!protocol.SetFlagChangeConditiion((short)ProgramNo, startNo, count, value, out result) || !protocol.CommandFlagChange((short)ProgramNo, out result))
            {
                // エラーダイアログ表示要求
                ShowValueUpdateError(EventAggregator.MonitorKind.Flag, ProgramNo, startNo, count, result.errorNo);
            }
        }
    }
}
