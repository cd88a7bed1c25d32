using Microsoft.Practices.Unity;
using Monitor.Models.OutputPortMonitor;
using Monitor.ViewModels.BasePortFlag;

namespace Monitor.ViewModels.OutputPortMonitor
{
    /// <summary>
    /// 出力ポート行ビューモデル
    /// </summary>
    public class OutputPortRowViewModel : BasePortFlagRowViewModel
    {
        #region Constructor 
        /// <summary>
        /// コンストラクタ (デザイナ用)
        /// </summary>
        public OutputPortRowViewModel()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">カンテイナー</param>
        /// <param name="rowModel">行モデル</param>
        public OutputPortRowViewModel(IUnityContainer container, OutputPortRowModel rowModel)
            : base(container, rowModel, typeof(OutputPortViewModel))
        {
        }
		#endregion
	}
}
