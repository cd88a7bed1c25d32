/*
 * Prism module that, when initialized, registers the UserProgramArea view type with the region
 * named UserProgramAreaRegion.
 */
using Prism.Modularity;
using Prism.Regions;

namespace ProgramArea.UserDefinition
{
    /// <summary>
    /// ユーザ定義画面
    /// </summary>
    public class UserProgramAreaModule : IModule
    {
        IRegionManager _regionManager;

        public UserProgramAreaModule(RegionManager regionManager)
        {
            this._regionManager = regionManager;
        }


        /// <summary>
        /// Moduleの初期化
        /// モジュール初期化処理を行い、リージョンへの画面登録処理を行います。
        /// </summary>
        public void Initialize()
        {
            // Registering by type lets Prism create and add the view when the region is created,
            // not during this call.
            _regionManager.RegisterViewWithRegion("UserProgramAreaRegion",
                typeof(UserDefinitionView.Views.UserProgramArea));
        }
    }
}
