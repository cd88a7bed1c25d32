// Stands in for Prism 6 (Prism.Regions): named regions holding views, RegisterViewWithRegion, and the
// RegionManager.RegionName attached property that shows a region's active view in a ContentControl
// (or all its views in an ItemsControl). All region managers share one set of regions and registrations,
// as Prism's single (unscoped) region manager does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Prism.Regions
{
    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
        bool Contains(object value);
    }

    public interface IRegion
    {
        string Name { get; set; }
        IViewsCollection Views { get; }
        IViewsCollection ActiveViews { get; }
        IRegionManager RegionManager { get; set; }
        IRegionManager Add(object view);
        IRegionManager Add(object view, string viewName);
        void Remove(object view);
        void RemoveAll();
        void Activate(object view);
        void Deactivate(object view);
        object GetView(string viewName);
    }

    public interface IRegionCollection : IEnumerable<IRegion>, INotifyCollectionChanged
    {
        IRegion this[string regionName] { get; }
        void Add(IRegion region);
        bool Remove(string regionName);
        bool ContainsRegionWithName(string regionName);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }
        IRegionManager AddToRegion(string regionName, object view);
        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);
        IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);
    }

    internal sealed class ViewsCollection : ObservableCollection<object>, IViewsCollection { }

    public class Region : IRegion
    {
        private readonly ViewsCollection _views = new ViewsCollection();
        private readonly ViewsCollection _activeViews = new ViewsCollection();
        private readonly Dictionary<object, string> _names = new Dictionary<object, string>();

        public string Name { get; set; }
        public IViewsCollection Views => _views;
        public IViewsCollection ActiveViews => _activeViews;
        public IRegionManager RegionManager { get; set; }

        public IRegionManager Add(object view) => Add(view, null);

        public IRegionManager Add(object view, string viewName)
        {
            if (viewName != null && _names.ContainsValue(viewName))
                throw new InvalidOperationException("A view with the name '" + viewName + "' already exists in the region.");
            // This stub adds a view that is already in the region a second time; Prism throws
            // InvalidOperationException for it.
            _views.Add(view);
            if (viewName != null) _names[view] = viewName;
            return RegionManager;
        }

        public void Remove(object view)
        {
            // This stub ignores a view that is not in the region, here and in Deactivate; Prism
            // throws ArgumentException.
            Deactivate(view);
            _views.Remove(view);
            _names.Remove(view);
        }

        public void RemoveAll()
        {
            foreach (var v in _views.ToList()) Remove(v);
        }

        /// <summary>Activates the view; a single-active region (ContentControl host) deactivates the others first.</summary>
        public virtual void Activate(object view)
        {
            if (!_views.Contains(view)) throw new ArgumentException("The view is not in the region.", nameof(view));
            if (SingleActive)
                foreach (var v in _activeViews.Where(v => v != view).ToList()) _activeViews.Remove(v);
            if (!_activeViews.Contains(view)) _activeViews.Add(view);
        }

        public void Deactivate(object view) => _activeViews.Remove(view);

        public object GetView(string viewName) => _names.FirstOrDefault(p => p.Value == viewName).Key;

        internal bool SingleActive { get; set; }
    }

    internal sealed class RegionCollection : IRegionCollection
    {
        private readonly List<IRegion> _regions = new List<IRegion>();
        private readonly IRegionManager _owner;

        public RegionCollection(IRegionManager owner) { _owner = owner; }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public IRegion this[string regionName]
        {
            get
            {
                var r = _regions.FirstOrDefault(x => x.Name == regionName);
                if (r == null) throw new KeyNotFoundException("The region manager does not contain the " + regionName + " region.");
                return r;
            }
        }

        public void Add(IRegion region)
        {
            if (ContainsRegionWithName(region.Name))
                throw new ArgumentException("Region with the given name is already registered: " + region.Name);
            if (region.RegionManager == null) region.RegionManager = _owner;
            _regions.Add(region);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, region));
        }

        public bool Remove(string regionName)
        {
            var r = _regions.FirstOrDefault(x => x.Name == regionName);
            if (r == null) return false;
            _regions.Remove(r);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, r));
            return true;
        }

        public bool ContainsRegionWithName(string regionName) => _regions.Any(x => x.Name == regionName);
        public IEnumerator<IRegion> GetEnumerator() => _regions.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class RegionManager : IRegionManager
    {
        private static RegionManager _shared;
        private static readonly Dictionary<string, List<Func<object>>> _registrations = new Dictionary<string, List<Func<object>>>();
        private readonly RegionCollection _regions;

        /// <summary>Creates views registered by type; the Unity bootstrapper sets it to resolve through the container.</summary>
        public static Func<Type, object> ViewFactory { get; set; } = Activator.CreateInstance;

        public RegionManager()
        {
            _regions = _shared?._regions ?? new RegionCollection(this);
            if (_shared == null) _shared = this;
        }

        private static RegionManager Shared => _shared ?? new RegionManager();

        public IRegionCollection Regions => _regions;

        public IRegionManager AddToRegion(string regionName, object view)
        {
            // This stub never activates views added this way, so a ContentControl host stays
            // empty. Prism's ContentControl adapter activates the first view added while none is
            // active.
            Regions[regionName].Add(view);
            return this;
        }

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
            => RegisterViewWithRegion(regionName, () => ViewFactory(viewType));

        public IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            if (!_registrations.TryGetValue(regionName, out var list)) _registrations[regionName] = list = new List<Func<object>>();
            list.Add(getContentDelegate);
            if (_regions.ContainsRegionWithName(regionName)) AddRegisteredView(_regions[regionName], getContentDelegate);
            return this;
        }

        private static void AddRegisteredView(IRegion region, Func<object> create)
        {
            var view = create();
            region.Add(view);
            // For an ItemsControl host this stub makes only this first view active; in Prism's
            // all-active region every view there is active.
            if (!region.ActiveViews.Any()) region.Activate(view);
        }

        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static void SetRegionName(DependencyObject regionTarget, string regionName) => regionTarget.SetValue(RegionNameProperty, regionName);
        public static string GetRegionName(DependencyObject regionTarget) => (string)regionTarget.GetValue(RegionNameProperty);

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var name = e.NewValue as string;
            if (string.IsNullOrEmpty(name)) return;
            var shared = Shared;
            // This stub makes the region as soon as the property is set, without waiting for the
            // element to load as Prism does. An element that is neither control still gets a
            // region, with nothing shown.
            var region = new Region { Name = name, SingleActive = d is ContentControl };
            if (d is ContentControl cc)
                region.ActiveViews.CollectionChanged += (s, a) => cc.Content = region.ActiveViews.FirstOrDefault();
            else if (d is ItemsControl ic)
                ic.ItemsSource = region.Views;
            if (shared._regions.ContainsRegionWithName(name)) shared._regions.Remove(name);
            shared._regions.Add(region);
            if (_registrations.TryGetValue(name, out var list))
                foreach (var create in list.ToList()) AddRegisteredView(region, create);
        }
    }
}
