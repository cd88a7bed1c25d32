/*
 * Prism module that puts VirtualInputOutputPortMonitorView into the region named
 * "VirtualInputOutputPortMonitorRegion" when Prism initializes it; it keeps no state other than
 * the region manager.
 */
using Microsoft.Practices.Unity;

using Prism.Modularity;
using Prism.Regions;

using Monitor.Views;

namespace Monitor.Modules
{
    /// <summary>
    /// 入出力兼用ポート監視モジュールクラス
    /// </summary>
    public class VirtualInputOutputPortMonitorModule : IModule
    {
        /// <summary>
        /// リージョンマネージャー
        /// </summary>
        IRegionManager regionManager;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">UnityConteiner</param>
        public VirtualInputOutputPortMonitorModule(IUnityContainer container)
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
            regionManager.RegisterViewWithRegion("VirtualInputOutputPortMonitorRegion", typeof(VirtualInputOutputPortMonitorView));
        }
    }
}
