/*
 * Builds a monitor's group view models from a monitor model that it resolves through the Unity
 * container. When that model has a local value, a group with a null program number is added first.
 * A group for program 0 is then added in every case. The event aggregator is resolved once and
 * kept for subclasses. A StartupData handler relays changes of IsConnectController as this view
 * model's own change notification, so bindings read the property again.
 */
using Common;
using Microsoft.Practices.Unity;
using Monitor.Models.Base;
using Monitor.ViewModels.Base;
using Monitor.Views.Base;
using Prism.Events;
using SelCommon.Models;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Monitor.ViewModels.Base
{
    public abstract class BaseMonitorViewModel : BaseViewModel
    {
        /// <summary>
        /// Set only by the container constructor; it stays null when the parameterless constructor
        /// is used.
        /// </summary>
        protected IEventAggregator eventAggregator;

        /// <summary>
        /// Read from StartupData on each access; it has no backing field, so only the handler in
        /// the constructor tells bindings that it changed.
        /// </summary>
        public bool IsConnectController => StartupData.IsConnectController;

        public string Explanation { get; protected set; } = string.Empty;

        public abstract System.Windows.Visibility Visibility { get; set; }
        protected System.Windows.Visibility visibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// Filled in order: the local-value group, if there is one, and then the program 0 group,
        /// so index 0 is not always program 0.
        /// </summary>
        public List<BaseGroupViewModel> GroupViewModels { get; } = new List<BaseGroupViewModel>();

        public BaseMonitorViewModel() : base() { }

        public BaseMonitorViewModel(IUnityContainer container, Type monitorModelType, Type groupViewModelType)
        {
            eventAggregator = container.Resolve<IEventAggregator>();

            var monitorModel = (BaseMonitorModel)container.Resolve(monitorModelType);

            // The null program number is wrapped in an InjectionParameter so that the override
            // carries the int? type along with its null value.
            if (monitorModel.HasLocalValue)
            {
                var vm = (BaseGroupViewModel)container.Resolve(
                    groupViewModelType,
                    new ParameterOverrides
                    {
                        { "monitorModel", monitorModel },
                        { "programNo", new InjectionParameter(typeof(int?), null) },
                    });
                GroupViewModels.Add(vm);
            }

            // This group is added whatever HasLocalValue is, so the list always holds one or two
            // groups.
            var vm2 = (BaseGroupViewModel)container.Resolve(
                groupViewModelType,
                new ParameterOverrides
                {
                    { "monitorModel", monitorModel },
                    { "programNo", 0 },
                });
            GroupViewModels.Add(vm2);

            StartupData.PropertyChanged += (sender, e) =>
            {
                // The check works because this property and the one on StartupData share the name
                // IsConnectController.
                if (e.PropertyName == nameof(IsConnectController))
                {
                    RaisePropertyChanged(nameof(IsConnectController));
                }
            };
        }
    }
}
