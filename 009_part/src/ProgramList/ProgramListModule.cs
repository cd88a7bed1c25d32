/*
 * Prism module whose Initialize registers the ProgramList view type with the region named
 * ProgramListRegion, so the region manager creates and shows it there.
 */
using Prism.Modularity;
using Prism.Regions;
using ProgramList.Views;

namespace ProgramList
{
    public class ProgramListModule : IModule
    {
        private IRegionManager _regionManager;

        public ProgramListModule(RegionManager regionManager)
        {
            _regionManager = regionManager;
        }

        public void Initialize()
        {
            _regionManager.RegisterViewWithRegion("ProgramListRegion", typeof(Views.ProgramList));
        }
    }
}
