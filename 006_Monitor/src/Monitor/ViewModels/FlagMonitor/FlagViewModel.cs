/*
 * One flag bit view model on the port/flag base. In design mode its value is set to 0 so the
 * designer shows a cleared flag.
 */
namespace Monitor.ViewModels.FlagMonitor
{
    using System.ComponentModel;
    using System.Windows;
    using Microsoft.Practices.Unity;
    using Monitor.ViewModels.BasePortFlag;
    using SelCommon.Define;

    public class FlagViewModel : BasePortFlagViewModel
    {
        public FlagViewModel(int no) : base(no)
        {
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                this.Value = 0;
            }
        }

        public FlagViewModel(IUnityContainer container, int no) : base(container, no)
        {
        }
    }
}
