/*
 * Passes both constructor forms through to BaseMonitorViewModel unchanged, giving port and flag
 * monitors a common base type with no added state or behavior.
 */
using Monitor.ViewModels.Base;
using Monitor.Views.Base;
using System;
using Microsoft.Practices.Unity;

namespace Monitor.ViewModels.BasePortFlag
{
    public abstract class BasePortFlagMonitorViewModel : BaseMonitorViewModel
    {
        public BasePortFlagMonitorViewModel()
            : base()
        {
        }

        public BasePortFlagMonitorViewModel(IUnityContainer container, Type monitorModelType,
            Type groupViewModelType)
            : base(container, monitorModelType, groupViewModelType)
        {
        }
    }
}
