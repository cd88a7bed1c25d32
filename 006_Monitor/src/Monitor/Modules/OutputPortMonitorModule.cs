/*
 * Prism module that puts OutputPortMonitorView into the region named "OutputPortMonitorRegion"
 * when Prism initializes it; it keeps no state other than the region manager.
 */
using Microsoft.Practices.Unity;

using Prism.Modularity;
using Prism.Regions;

using Monitor.Views;

namespace Monitor.Modules
{
    /// <summary>
    /// 出力ポート監視モジュールクラス
    /// </summary>
    public class OutputPortMonitorModule : IModule
    {
        /// <summary>
        /// リージョンマネージャー
        /// </summary>
        IRegionManager regionManager;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">UnityConteiner</param>
        public OutputPortMonitorModule(IUnityContainer container)
        {
            // The region manager is resolved here so that Initialize, which Prism calls later, can
            // use it.
            regionManager = container.Resolve<IRegionManager>();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            // The region name must match the one used by the hosting view exactly, or the view is
            // never shown.
            regionManager.RegisterViewWithRegion("OutputPortMonitorRegion", typeof(OutputPortMonitorView));
        }
    }
}
