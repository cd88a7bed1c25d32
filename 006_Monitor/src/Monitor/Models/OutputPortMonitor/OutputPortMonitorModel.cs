/*
 * Builds the output port monitor from the controller's output port number limits, with
 * OutputPortRowModel as the row type.
 */
using Microsoft.Practices.Unity;
using Monitor.Models.BasePortFlag;

namespace Monitor.Models.OutputPortMonitor
{
    /// <summary>
    /// 出力ポート監視モデルクラス
    /// </summary>
    public class OutputPortMonitorModel : BasePortFlagMonitorModel
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">DIコンテナ</param>
        public OutputPortMonitorModel(IUnityContainer container) : base(container)
        {
            var minNo = SelCommon.Constants.StaticConstants.ControllerData.MinNoOutPort;
            var maxNo = SelCommon.Constants.StaticConstants.ControllerData.MaxNoOutPort;

            // ローカルレンジは存在しない
            var localRange = GetNumberRanges(minNo, maxNo);
            // The port ranges go in the first range argument and null in the second.
            Initialized(container, typeof(OutputPortRowModel), localRange, null);
        }
    }
}
