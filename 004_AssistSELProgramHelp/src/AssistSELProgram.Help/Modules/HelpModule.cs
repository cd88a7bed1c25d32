/*
 * When Prism initializes the module, it registers HelpView with the region named HelpRegion, using
 * the region manager resolved from the Unity container at construction.
 */
using Help.Views;
using Prism.Modularity;
using Prism.Regions;
using Microsoft.Practices.Unity;

namespace Help.Modules
{
	public class HelpModule : IModule
	{
		IRegionManager regionManager;

		public HelpModule(IUnityContainer container)
		{
			this.regionManager = container.Resolve<IRegionManager>();
		}

		public void Initialize()
		{
			this.regionManager.RegisterViewWithRegion("HelpRegion", typeof(Views.HelpView));
		}
	}
}
