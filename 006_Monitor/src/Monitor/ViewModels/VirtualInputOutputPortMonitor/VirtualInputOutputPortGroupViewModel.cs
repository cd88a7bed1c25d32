using Common.Globalization;
using Microsoft.Practices.Unity;
using Monitor.Models.VirtualInputOutputPortMonitor;
using Monitor.ViewModels.Base;
using Monitor.ViewModels.BasePortFlag;

namespace Monitor.ViewModels.VirtualInputOutputPortMonitor
{
    /// <summary>
    /// 仮想入出力ポートグループビューモデル
    /// </summary>
    public class VirtualInputOutputPortGroupViewModel : BasePortFlagGroupViewModel
    {
        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">カンテイナー</param>
        /// <param name="monitorModel">モニターモデル</param>
        /// <param name="programNo">プログラム番号</param>
        public VirtualInputOutputPortGroupViewModel(IUnityContainer container, VirtualInputOutputPortMonitorModel monitorModel,
            int? programNo)
            : base(container, monitorModel, programNo, typeof(VirtualInputOutputPortRowViewModel))
        {
            // 本来はBasePortMonitorGroupViewModelコンストラクタで行うべきだが、抽象クラスのため、ここで行っている。
            GroupName = ResourceService.GetString("VirtualInputOutputPortGroup");
        }
        #endregion
    }
}
