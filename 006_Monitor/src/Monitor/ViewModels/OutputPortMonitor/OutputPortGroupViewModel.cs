using Common.Globalization;
using Microsoft.Practices.Unity;
using Monitor.Models.OutputPortMonitor;
using Monitor.ViewModels.Base;
using Monitor.ViewModels.BasePortFlag;

namespace Monitor.ViewModels.OutputPortMonitor
{
    /// <summary>
    /// 出力ポートグループビューモデル
    /// </summary>
    public class OutputPortGroupViewModel : BasePortFlagGroupViewModel
    {
        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">カンテイナー</param>
		/// <param name="monitorModel">モニターモデル</param>
        /// <param name="programNo">プログラム番号</param>
        public OutputPortGroupViewModel(IUnityContainer container, OutputPortMonitorModel monitorModel,
            int? programNo)
            : base(container, monitorModel, programNo, typeof(OutputPortRowViewModel))
        {
            // 本来はBasePortMonitorGroupViewModelコンストラクタで行うべきだが、抽象クラスのため、ここで行っている。
            GroupName = ResourceService.GetString("OutputPortGroup");
        }
        #endregion
    }
}
