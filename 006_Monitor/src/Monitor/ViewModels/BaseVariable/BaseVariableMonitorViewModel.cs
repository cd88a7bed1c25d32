/*
 * Forwards the container, the monitor model type and the group view model type to
 * BaseMonitorViewModel unchanged. Unlike the port flag base, it has no parameterless constructor.
 */
using Monitor.ViewModels.Base;
using Monitor.Views.Base;
using System;
using Microsoft.Practices.Unity;
using Prism.Events;
using Monitor.Models.BaseVariable;

namespace Monitor.ViewModels.BaseVariable
{
    public abstract class BaseVariableMonitorViewModel : BaseMonitorViewModel
    {
        public BaseVariableMonitorViewModel(IUnityContainer container, Type monitorModelType,
            Type groupViewModelType)
            : base(container, monitorModelType, groupViewModelType)
        {
        }
    }
}
