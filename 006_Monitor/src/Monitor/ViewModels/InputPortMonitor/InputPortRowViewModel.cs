/*
 * One row of input port bits, built from a row model by the port/flag row base, with a sample
 * array of port view models in design mode.
 */
namespace Monitor.ViewModels.InputPortMonitor
{
    using System.ComponentModel;
    using System.Windows;
    using Microsoft.Practices.Unity;
    using Monitor.Models.InputPortMonitor;
    using Monitor.ViewModels.BasePortFlag;
    using SelCommon.Define;

    public class InputPortRowViewModel : BasePortFlagRowViewModel
    {
        public InputPortRowViewModel() : base()
        {
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                this.Bit = new InputPortViewModel[16];

                // The loop stops at Length - 1, so slots 0 to 14 get view models and slot 15 stays
                // null.
                for (int index = 0; index < this.Bit.Length - 1; index++)
                {
                    this.Bit[index] = new InputPortViewModel(index);
                }
            }
        }

        public InputPortRowViewModel(IUnityContainer container, InputPortRowModel rowModel)
            : base(container, rowModel, typeof(InputPortViewModel))
        {
        }
    }
}
