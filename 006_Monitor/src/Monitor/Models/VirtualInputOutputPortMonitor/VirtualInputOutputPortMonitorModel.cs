/*
 * Builds the virtual input/output port monitor from the controller's virtual port number limits,
 * with VirtualInputOutputPortRowModel as the row type.
 */
using Microsoft.Practices.Unity;
using Monitor.Models.BasePortFlag;

namespace Monitor.Models.VirtualInputOutputPortMonitor
{
    /// <summary>
    /// 仮想入出力ポート監視モデルクラス
    /// </summary>
    public class VirtualInputOutputPortMonitorModel : BasePortFlagMonitorModel
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">DIコンテナ</param>
        public VirtualInputOutputPortMonitorModel(IUnityContainer container) : base(container)
        {
            var minNo = SelCommon.Constants.StaticConstants.ControllerData.MinNoVirtualInOutPort;
            var maxNo = SelCommon.Constants.StaticConstants.ControllerData.MaxNoVirtualInOutPort;

            var localRange = GetNumberRanges(minNo, maxNo);
            // The port ranges go in the first range argument and null in the second.
            Initialized(container, typeof(VirtualInputOutputPortRowModel), localRange, null);

        }
    }
}
