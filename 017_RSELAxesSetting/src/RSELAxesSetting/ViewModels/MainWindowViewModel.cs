/*
 * Wraps a MainViewModel for the main window and keeps both busy flags in step. Changes raised by
 * the inner model are copied up, and changes set here are pushed down. Closing asks the inner
 * model whether it may terminate, then tells it to.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace RselAxesSetting.ViewModels
{
    public class MainWindowViewModel : BindableBase
    {
        private bool _isBusy = false;

        public MainWindowViewModel()
        {
            MainViewModel = new MainViewModel();
            MainViewModel.IsBusy = IsBusy;
            // Copies the inner flag up. The setter pushes back only when SetProperty reports a
            // change, so the round trip stops after one pass.
            MainViewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(MainViewModel.IsBusy))
                {
                    this.IsBusy = ((MainViewModel)sender).IsBusy;
                }
            };

            ClosingCommand = new DelegateCommand(ExecuteClosingCommand, CanExecuteClosingCommand);
        }

        private bool CanExecuteClosingCommand()
        {
            // With no inner model, closing is allowed.
            return MainViewModel?.CanTerminate() ?? true;
        }

        private void ExecuteClosingCommand()
        {
            MainViewModel?.Terminate();
        }

        #region プロパティ
        public DelegateCommand ClosingCommand { get; }
        public bool IsBusy
        {
            get
            {
                return this._isBusy;
            }

            private set
            {
                if (this.SetProperty(ref this._isBusy, value))
                {
                    if (this.MainViewModel != null)
                        this.MainViewModel.IsBusy = this.IsBusy;
                }
            }
        }
        public MainViewModel MainViewModel { get; }
        #endregion
    }
}
