/*
 * Dialog view model that collects monitor write errors into a list the view can bind to while
 * errors keep arriving from other threads. The collection is registered with WPF collection
 * synchronization under a private lock. AddError and ClearError change it only inside
 * AccessCollection, and after each add every entry is renumbered by position. In design mode it
 * fills itself with sample errors, some added over time from a background task.
 */
namespace Monitor.ViewModels.Dialog
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using EventAggregator;
    using Common;
    using Common.BaseModel;
    using Common.DialogWindow.ViewModels;
    using static IFRegProtocol.FENROREXProtocol;
    using SelCommon;
    using SelCommon.BitAccessor;
    using SelCommon.Define;
    using SelCommon.Models;

    /// <summary>
    /// モニタ書込エラーダイアログのViewModel
    /// </summary>
    public class ValueUpdateErrorDialogViewModel : DialogWindowViewModel
    {
        public ICollectionView Errors
        {
            get
            {
                // Returns the default WPF view over the error list, so sorting or grouping set by
                // the view applies to that shared view.
                return System.Windows.Data.CollectionViewSource.GetDefaultView(this.errors);
            }
        }

        ObservableCollection<ValueUpdateErrorViewModel> errors = new ObservableCollection<ValueUpdateErrorViewModel>();
        /// <summary>
        /// Lock shared by WPF binding and by the AccessCollection calls below, so changes from
        /// background threads do not race with the view reading the list.
        /// </summary>
        object lockObj = new object();

        public ValueUpdateErrorDialogViewModel()
            : base(
            MessageType.Ok,
            DefaultFocus.Ok,
            "MonitorUpdateErrorTitle",
            "MonitorUpdateErrorMessage",
            "OkButton")
        {
            System.Windows.Data.BindingOperations.EnableCollectionSynchronization(this.errors, this.lockObj);

            // This design mode check is true only inside a designer. The sample errors below then
            // show the layout, with later entries arriving every three seconds.
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(System.Windows.DependencyObject)).DefaultValue)
            {
                this.AddError(MonitorKind.InputPort, 0, "0000", 1000);
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(3000);
                    this.AddError(MonitorKind.OutputPort, 0, "0000-0015", 3000);
                    Thread.Sleep(3000);
                    this.AddError(MonitorKind.Register, 0, "0016", 4000);
                    Thread.Sleep(3000);
                    this.AddError(MonitorKind.Flag, 0, "0000", 5000);
                    Thread.Sleep(3000);
                    this.AddError(MonitorKind.Flag, 1, "0000", 6000);
                    Thread.Sleep(3000);
                    this.AddError(MonitorKind.Variable, 0, "0000", 7000);
                    Thread.Sleep(3000);
                    this.AddError(MonitorKind.Variable, 1, "0000", 8000);
                    Thread.Sleep(3000);
                    this.AddError(MonitorKind.Robot, 0, "0000", 9000);
                    Thread.Sleep(3000);
                    this.AddError(MonitorKind.Robot, 1, "0000-0015", 2000);
                });
            }
        }

        internal void AddError(MonitorKind kind, int programNo, string range, int code)
        {
            System.Windows.Data.BindingOperations.EnableCollectionSynchronization(this.errors, this.lockObj);

            // The write access flag makes the add and renumber run under the lock as one step, so
            // the view never sees duplicate or missing order numbers.
            System.Windows.Data.BindingOperations.AccessCollection(this.errors, () =>
            {
                var newError = new ValueUpdateErrorViewModel(0, kind, programNo, range, code);
                this.errors.Add(newError);

                // Order numbers are rebuilt from list position, 1 to n. For example, after a third
                // error the orders read 1, 2, 3 and the new entry's initial 0 is replaced by 3.
                for (int index = 0; index < this.errors.Count; index++)
                {
                    this.errors[index].Order = index + 1;
                }
            }, true);
        }

        internal void ClearError()
        {
            System.Windows.Data.BindingOperations.EnableCollectionSynchronization(this.errors, this.lockObj);

            System.Windows.Data.BindingOperations.AccessCollection(this.errors, () =>
            {
                this.errors.Clear();
            }, true);
        }
    }
}
