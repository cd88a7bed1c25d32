/*
 * View model for one input port bit, with design-time sample values. It forwards a release request
 * to its receive model when that model is an input port model.
 */
namespace Monitor.ViewModels.InputPortMonitor
{
    using System.ComponentModel;
    using System.Windows;
    using Microsoft.Practices.Unity;
    using Monitor.Models.InputPortMonitor;
    using Monitor.ViewModels.BasePortFlag;
    using SelCommon.Define;

    public class InputPortViewModel : BasePortFlagViewModel
    {
        public InputPortViewModel(int no) : base(no)
        {
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                // Alternates sample values by number: even ports show 0 and odd ports show 1, so
                // port 3 shows 1.
                this.Value = no % 2;
                this.Filter = null;
            }
        }

        public InputPortViewModel(IUnityContainer container, int no) : base(container, no)
        {
        }

        internal void ExecuteRelease()
        {
            (this.receiveModel as InputPortModel)?.ExecuteRelease();
        }
    }
}
