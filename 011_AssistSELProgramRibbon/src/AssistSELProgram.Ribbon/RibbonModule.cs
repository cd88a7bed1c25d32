/*
 * Prism module whose Initialize call registers the Ribbon view with the region named
 * "RibbonRegion", using the region manager passed to its constructor.
 */
using Prism.Modularity;
using Prism.Regions;

namespace Ribbon
{
    public class RibbonModule : IModule
    {
        private IRegionManager _regionManager;

        public RibbonModule(RegionManager regionManager)
        {
            _regionManager = regionManager;
        }

        public void Initialize()
        {
            _regionManager.RegisterViewWithRegion("RibbonRegion", typeof(Views.Ribbon));
        }
    }
}
