using Microsoft.Practices.Unity;
using Monitor.Models.VirtualInputOutputPortMonitor;
using Monitor.ViewModels.BasePortFlag;

namespace Monitor.ViewModels.VirtualInputOutputPortMonitor
{
    /// <summary>
    /// 仮想入出力ポート行ビューモデル
    /// </summary>
    public class VirtualInputOutputPortRowViewModel : BasePortFlagRowViewModel
    {
        #region Constructor 
        /// <summary>
        /// コンストラクタ (デザイナ用)
        /// </summary>
        public VirtualInputOutputPortRowViewModel()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">カンテイナー</param>
        /// <param name="rowModel">行モデル</param>
        public VirtualInputOutputPortRowViewModel(IUnityContainer container, VirtualInputOutputPortRowModel rowModel)
            : base(container, rowModel, typeof(VirtualInputOutputPortViewModel))
        {
        }
        #endregion
    }
}
