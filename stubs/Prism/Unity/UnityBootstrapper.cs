// Stands in for Prism 6 (Prism.Unity.UnityBootstrapper): builds the container, the module catalog, the shell,
// and initialises the modules.
using System;
using System.Windows;
using Microsoft.Practices.Unity;
using Prism.Events;
using Prism.Modularity;
using Prism.Regions;

namespace Prism.Unity
{
    public abstract class UnityBootstrapper
    {
        public IUnityContainer Container { get; protected set; }
        protected IModuleCatalog ModuleCatalog { get; set; }
        protected DependencyObject Shell { get; set; }

        public void Run() => Run(true);

        public virtual void Run(bool runWithDefaultConfiguration)
        {
            ModuleCatalog = CreateModuleCatalog();
            ConfigureModuleCatalog();
            Container = CreateContainer();
            ConfigureContainer();
            RegionManager.ViewFactory = t => Container.Resolve(t);
            Shell = CreateShell();
            if (Shell != null) InitializeShell();
            InitializeModules();
        }

        protected virtual IModuleCatalog CreateModuleCatalog() => new ModuleCatalog();
        protected virtual void ConfigureModuleCatalog() { }
        protected virtual IUnityContainer CreateContainer() => new UnityContainer();

        /// <summary>
        /// This stub registers only these; Prism also registers a module manager, region adapters
        /// and more. Prism skips its defaults when runWithDefaultConfiguration is false, which this
        /// stub ignores.
        /// </summary>
        protected virtual void ConfigureContainer()
        {
            var regionManager = new RegionManager();
            Container.RegisterInstance(ModuleCatalog);
            Container.RegisterInstance<IRegionManager>(regionManager);
            Container.RegisterInstance(regionManager);
            Container.RegisterInstance<IEventAggregator>(new EventAggregator());
        }

        protected abstract DependencyObject CreateShell();
        protected virtual void InitializeShell() { }

        protected virtual void InitializeModules()
        {
            new ModuleManager(ModuleCatalog, t => Container.Resolve(t)).Run();
        }
    }
}
