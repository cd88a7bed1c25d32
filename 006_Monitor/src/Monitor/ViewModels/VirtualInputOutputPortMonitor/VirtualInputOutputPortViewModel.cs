using Microsoft.Practices.Unity;
using Monitor.ViewModels.BasePortFlag;

namespace Monitor.ViewModels.VirtualInputOutputPortMonitor
{
    /// <summary>
    /// 仮想入出力ポートビューモデル
    /// </summary>
    public class VirtualInputOutputPortViewModel : BasePortFlagViewModel
    {
        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">カンテイナー</param>
        /// <param name="no">番号</param>
        public VirtualInputOutputPortViewModel(IUnityContainer container, int no) : base(container, no)
        {
        }
        #endregion
    }
}
