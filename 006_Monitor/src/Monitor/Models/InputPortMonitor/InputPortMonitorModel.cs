/*
 * Builds the input port monitor from the controller's input port number limits. It routes incoming
 * monitor data to the row that contains the start number. It can also release the data filter of
 * every input port with one controller call, reporting a failure through the error dialog with the
 * global range text.
 */
using Microsoft.Practices.Unity;
using Monitor.Models.BasePortFlag;
using System.Linq;

namespace Monitor.Models.InputPortMonitor
{
    /// <summary>
    /// 入力ポート監視モデルクラス
    /// </summary>
    public class InputPortMonitorModel : BasePortFlagMonitorModel
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">DIコンテナ</param>
        public InputPortMonitorModel(IUnityContainer container) : base(container)
        {
            var minNo = SelCommon.Constants.StaticConstants.ControllerData.MinNoInPort;
            var maxNo = SelCommon.Constants.StaticConstants.ControllerData.MaxNoInPort;

            // ローカルレンジは存在しない
            var localRange = GetNumberRanges(minNo, maxNo);
            // The port ranges go in the first range argument and null in the second.
            Initialized(container, typeof(InputPortRowModel), localRange, null);
        }

        /// <summary>
        /// 監視値を設定する
        /// </summary>
        /// <param name="programNo">プログラム番号</param>
        /// <param name="startNo">開始番号</param>
        /// <param name="value">値</param>
        /// <param name="debugFilter">データフィルタ</param>
        public void SetMonitoringValue(int programNo, int startNo, ushort value, uint debugFilter)
        {
            // Rows of the given program are searched for the one whose cells include startNo;
            // empty cells give null numbers and never match. SingleOrDefault yields null when no
            // row matches, which makes the next line do nothing, and throws if more than one row
            // matches.
            var row = RowModels.Where(rowModel => rowModel.ProgramNo == programNo).SingleOrDefault(rowModel => rowModel.Models.Select(model => model?.No).Contains(startNo)) as InputPortRowModel;
            row?.Set(value, debugFilter);
        }

        /// <summary>
        /// 全てのフィルタ解除する
        /// </summary>
        /// <param name="programNo">プログラム番号</param>
        /// <returns>結果</returns>
        internal bool ExecuteAllRelease(int programNo)
        {
            Common.Logger.GetLogger().Info("Release All Input Ports.");

            IFRegProtocol.FENROREXProtocol protocol = new IFRegProtocol.FENROREXProtocol();
            IFRegProtocol.ErrorData result;
            // 0x02 is the release state, matching ExecuteRelease on single ports.
            if (!protocol.SetPortDebugFilterAll(0x02, out result))
            {
                // A null result is reported as error code 0.
                ShowValueUpdateError(EventAggregator.MonitorKind.InputPort, programNo, GlobalRangeString, result?.errorNo ?? 0);
                return false;
            }
            return true;
        }
        
    }
}
