/*
 * A single flag cell that writes 0 or 1 to the controller for its own program and flag number. If
 * the write fails, it reports the error through the shared error dialog with the flag number as
 * four-digit text.
 */
using Microsoft.Practices.Unity;
using Monitor.Models.BasePortFlag;
using System.Windows.Controls;

namespace Monitor.Models.FlagMonitor
{
    /// <summary>
    /// フラグモデルクラス
    /// </summary>
    public class FlagModel : BasePortFlagModel
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">DIコンテナ</param>
        /// <param name="programNo">プログラム番号</param>
        /// <param name="no">番号</param>
        public FlagModel(IUnityContainer container, int programNo, int no) : base(container, programNo, no)
        { 
            
        }

        /// <summary>
        /// 値を0に更新する
        /// </summary>
        internal override void ExecuteToZero()
        {
            ExecuteTo(0);
        }
        /// <summary>
        /// 値を1に更新する
        /// </summary>
        internal override void ExecuteToOne()
        {
            ExecuteTo(1);
        }
        /// <summary>
        /// 指定した値に更新
        /// </summary>
        /// <param name="state">状態(0 or 1)</param>
        private void ExecuteTo(int state)
        {
            // The request is logged before the write, e.g. Update Flag to 1. PrgNo.2 No.15.
            Common.Logger.GetLogger().Info(string.Format("Update Flag to {0}. PrgNo.{1} No.{2}", state, ProgramNo, No));

            // A new protocol object is created for each write, and its error data is read only
            // when the write fails.
            IFRegProtocol.FENROREXProtocol protocol = new IFRegProtocol.FENROREXProtocol();
            IFRegProtocol.ErrorData result;

            // 値の更新
            if (!protocol.SetFlagOne((short)ProgramNo, (short)No, state, out result))
            {
                // エラーダイアログ表示要求
                ShowValueUpdateError(EventAggregator.MonitorKind.Flag, ProgramNo, No, result.errorNo);
            }
        }
    }
}
