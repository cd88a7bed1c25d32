/*
 * One row of the flag monitor, holding per-bit flag view models built by the port/flag row base.
 * In design mode it fills sixteen sample flags so the row has content in the designer.
 */
namespace Monitor.ViewModels.FlagMonitor
{
    using System.ComponentModel;
    using System.Windows;
    using Microsoft.Practices.Unity;
    using Monitor.Models.FlagMonitor;
    using Monitor.ViewModels.BasePortFlag;
    using SelCommon.Define;

    public class FlagRowViewModel : BasePortFlagRowViewModel
    {
        public FlagRowViewModel() : base()
        {
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                // Sixteen slots, numbered 0 to 15, one per bit of the row.
                this.Bit = new FlagViewModel[16];

                for (int index = 0; index < this.Bit.Length; index++)
                {
                    this.Bit[index] = new FlagViewModel(index);
                }
            }
        }

        public FlagRowViewModel(IUnityContainer container, FlagRowModel rowModel)
            : base(container, rowModel, typeof(FlagViewModel))
        {
        }
    }
}
