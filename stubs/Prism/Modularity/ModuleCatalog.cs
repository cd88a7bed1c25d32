// Stands in for Prism 6 (Prism.Modularity): modules and a module catalog that the bootstrapper initialises in order.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }

    public enum InitializationMode { WhenAvailable, OnDemand }

    public class ModuleInfo
    {
        public ModuleInfo() { }
        public ModuleInfo(string name, string type) { ModuleName = name; ModuleType = type; }
        public string ModuleName { get; set; }
        public string ModuleType { get; set; }
        public InitializationMode InitializationMode { get; set; }
        public ICollection<string> DependsOn { get; set; } = new List<string>();
        internal bool Initialized { get; set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }
        void AddModule(ModuleInfo moduleInfo);
    }

    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> _modules = new List<ModuleInfo>();

        public IEnumerable<ModuleInfo> Modules => _modules;

        public void AddModule(ModuleInfo moduleInfo)
        {
            // This stub throws InvalidOperationException for a duplicate name as soon as it is
            // added. Prism accepts the duplicate here and reports it when the catalog is
            // validated.
            if (_modules.Any(m => m.ModuleName == moduleInfo.ModuleName))
                throw new InvalidOperationException("Duplicate module: " + moduleInfo.ModuleName);
            _modules.Add(moduleInfo);
        }

        public ModuleCatalog AddModule(Type moduleType, params string[] dependsOn)
            => AddModule(moduleType, InitializationMode.WhenAvailable, dependsOn);

        public ModuleCatalog AddModule(Type moduleType, InitializationMode initializationMode, params string[] dependsOn)
        {
            AddModule(new ModuleInfo(moduleType.Name, moduleType.AssemblyQualifiedName)
            {
                InitializationMode = initializationMode,
                DependsOn = new List<string>(dependsOn ?? new string[0]),
            });
            return this;
        }
    }

    public interface IModuleManager
    {
        void Run();
        void LoadModule(string moduleName);
    }

    /// <summary>Creates each module through the given factory and calls Initialize, dependencies first.</summary>
    public class ModuleManager : IModuleManager
    {
        private readonly IModuleCatalog _catalog;
        private readonly Func<Type, object> _factory;

        public ModuleManager(IModuleCatalog catalog, Func<Type, object> factory)
        {
            _catalog = catalog;
            _factory = factory;
        }

        public void Run()
        {
            foreach (var m in _catalog.Modules.Where(m => m.InitializationMode == InitializationMode.WhenAvailable).ToList())
                Load(m);
        }

        public void LoadModule(string moduleName)
        {
            var m = _catalog.Modules.FirstOrDefault(x => x.ModuleName == moduleName);
            if (m == null) throw new InvalidOperationException("Module not found: " + moduleName);
            Load(m);
        }

        private void Load(ModuleInfo info)
        {
            if (info.Initialized) return;
            info.Initialized = true;
            // This stub checks neither cycles nor modes. In a cycle the module already marked is
            // skipped, and an OnDemand dependency is simply loaded; Prism throws in both cases.
            foreach (var dep in info.DependsOn) LoadModule(dep);
            var module = (IModule)_factory(Type.GetType(info.ModuleType, true));
            module.Initialize();
        }
    }
}
