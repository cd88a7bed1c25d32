/*
 * Prism module that puts FlagMonitorView into the region named "FlagMonitorRegion" when Prism
 * initializes it; it keeps no state other than the region manager.
 */
using Microsoft.Practices.Unity;

using Prism.Modularity;
using Prism.Regions;

using Monitor.Views;

namespace Monitor.Modules
{  
    /// <summary>
    /// 汎用フラグ監視モジュールクラス
    /// </summary>
    public class FlagMonitorModule : IModule
    {
        /// <summary>
        /// リージョンマネージャー
        /// </summary>
        IRegionManager regionManager;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">UnityConteiner</param>
        public FlagMonitorModule(IUnityContainer container)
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
            // The view is tied to the region name, so it is created whenever a region with exactly
            // that name appears.
            regionManager.RegisterViewWithRegion("FlagMonitorRegion", typeof(FlagMonitorView));
        }
    }
}
