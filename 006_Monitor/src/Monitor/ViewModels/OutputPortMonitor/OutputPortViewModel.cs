using Microsoft.Practices.Unity;
using Monitor.ViewModels.BasePortFlag;

namespace Monitor.ViewModels.OutputPortMonitor
{
    /// <summary>
    /// 出力ポートビューモデル
    /// </summary>
    public class OutputPortViewModel : BasePortFlagViewModel
	{
		#region Constructor
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="container">カンテイナー</param>
		/// <param name="no">番号</param>
		public OutputPortViewModel(IUnityContainer container, int no) : base(container, no)
		{
		}
		#endregion
	}
}
