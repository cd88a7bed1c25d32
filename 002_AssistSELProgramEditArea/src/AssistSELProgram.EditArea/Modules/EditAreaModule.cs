/*
 * Two Prism modules that, when initialized, each register one view type with a named region
 * through the region manager passed to their constructor: EditAreaView with "EditAreaRegion" and
 * SubroutineView with "SubroutineRegion".
 */
using EditArea.Modules;
using EditArea.Views;
using EditArea.Services;
using EditArea.ViewModels;
using Prism.Modularity;
using Prism.Regions;

namespace EditArea.Modules
{
    public class EditAreaModule : IModule
    {
        IRegionManager _regionManager;

        public EditAreaModule(RegionManager regionManager)
        {
            _regionManager = regionManager;
        }

        public void Initialize()
        {
            // Registering by type lets Prism create the view when the named region appears, so the
            // region need not exist yet when this runs.
            _regionManager.RegisterViewWithRegion("EditAreaRegion", typeof(EditAreaView));
        }
    }

    public class SubroutineModule : IModule
    {
        IRegionManager _regionManager;

        public SubroutineModule(RegionManager regionManager)
        {
            _regionManager = regionManager;
        }

        public void Initialize()
        {
            _regionManager.RegisterViewWithRegion("SubroutineRegion", typeof(SubroutineView));
        }
    }
}
