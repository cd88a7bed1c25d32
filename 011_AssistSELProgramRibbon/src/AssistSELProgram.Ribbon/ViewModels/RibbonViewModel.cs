/*
 * Backs the ribbon by turning button commands into event-aggregator publications that open, close
 * or reset program-area windows, and by mirroring state sent back from elsewhere.
 * Transfer-complete, symbol-change and monitor-visibility events arrive on the UI thread and
 * update the write-ROM flags and the monitor check states. PropertyChanged on
 * ExecuteProgramInfo.Instance sets the run/edit mode and picks the mode and trace captions. The
 * write-ROM flags are static, so all instances share them, and both write-ROM paths clear them
 * after a flash write whether it succeeded or not. The constructor registers this instance in the
 * Unity container as RibbonViewModel.
 */
using Common;
using Common.DialogWindow.ViewModels;
using Common.Globalization;
using DataManager;
using EventAggregator;
using Microsoft.Practices.Unity;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Regions;
using SelCommand;
using SelCommon.Models;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Ribbon.ViewModels
{
    public class RibbonViewModel : DialogWindowBaseViewModel
    {
        #region Properties

        /// <summary>
        /// アプリケーション情報ウィンドウを表示する要求。
        /// </summary>
        public static InteractionRequest<Confirmation> ShowAppInfoRequest { get; }
            = new InteractionRequest<Confirmation>();

        /// <summary>
        /// Navigation button caption.
        /// </summary>
        private string _navigationButton = ResourceService.GetString("NavigationCloseCaption");
        /// <summary>
        /// Navigation button caption.
        /// </summary>
        public string NavigationButton
        {
            get { return this._navigationButton; }
            set { this.SetProperty(ref this._navigationButton, value); }
        }

        /// <summary>
        /// Static, so every instance and the static IsWriteRomButtonEnable read one shared value.
        /// Change notification is raised only by the instance whose IsWriteROM setter is used.
        /// </summary>
        private static Boolean _isWriteROM = false;

        /// <summary>
        /// Static flag passed as the second argument of each FlashRomWrite call. SymbolChanged sets
        /// it, and a cancelled transfer or the end of any write-ROM attempt clears it. It raises no
        /// change notification.
        /// </summary>
        public static bool IsWriteROMSymbol { get; set; } = false;

        public bool IsWriteROM
        {
            get => _isWriteROM;
            set { this.SetProperty(ref _isWriteROM, value); }
        }

        /// <summary>
        /// Static read of the shared write-ROM flag for callers that hold no instance.
        /// </summary>
        public static bool IsWriteRomButtonEnable() { return _isWriteROM; }

        private object programAreaViewModel;
        public object ProgramAreaViewModel
        {
            get => this.programAreaViewModel;
            set
            {
                this.SetProperty(ref this.programAreaViewModel, value);
            }
        }

        private bool _isRunMode;

        /// <summary>
        /// Derived from _isRunMode, so the IsRunMode setter has to raise a second notification for
        /// it.
        /// </summary>
        public bool IsEditMode => !this._isRunMode;

        public bool IsRunMode
        {
            get => this._isRunMode;
            private set
            {
                // SetProperty returns true only when the value actually changed, so IsEditMode is
                // notified only in that case.
                if (this.SetProperty(ref this._isRunMode, value))
                    this.RaisePropertyChanged(nameof(IsEditMode));
            }
        }

        /// <summary>
        /// Starts with the same caption that ExecuteProgramInfo_PropertyChanged picks when the mode
        /// is not RUN.
        /// </summary>
        private string switchModelRibbon = ResourceService.GetString(nameof(SelCommon.Properties.Resources.RunModeRibbon));
        public string SwitchModeRibbon
        {
            get => this.switchModelRibbon;
            set { SetProperty(ref this.switchModelRibbon, value); }
        }

        /// <summary>
        /// Starts with the caption that ExecuteProgramInfo_PropertyChanged picks while IsTraceOn is
        /// true.
        /// </summary>
        private string switchTraceModeRibbon = ResourceService.GetString(nameof(SelCommon.Properties.Resources.SwitchTraceModeOffRibbon));
        public string SwitchTraceModeRibbon
        {
            get => this.switchTraceModeRibbon;
            set { SetProperty(ref this.switchTraceModeRibbon, value); }
        }

        /// <summary>
        /// The six IsChecked properties hold the monitor menu check states. SetMonitorMenuIsChecked
        /// writes them from MonitorVisibilityChangeEvent, and ToggleMonitorVisibilityCmd reads them
        /// to choose between publishing open and publishing close.
        /// </summary>
        private bool isCheckedInputPortMonitor;
        public bool IsCheckedInputPortMonitor
        {
            get => this.isCheckedInputPortMonitor;
            set { SetProperty(ref this.isCheckedInputPortMonitor, value); }
        }
        public bool isCheckedOutputPortMonitor;
        public bool IsCheckedOutputPortMonitor
        {
            get => this.isCheckedOutputPortMonitor;
            set { SetProperty(ref this.isCheckedOutputPortMonitor, value); }
        }
        private bool isCheckedVirtualInputOutputPortMonitor;
        public bool IsCheckedVirtualInputOutputPortMonitor
        {
            get => this.isCheckedVirtualInputOutputPortMonitor;
            set { SetProperty(ref this.isCheckedVirtualInputOutputPortMonitor, value); }
        }
        private bool isCheckedFlagMonitor;
        public bool IsCheckedFlagMonitor
        {
            get => this.isCheckedFlagMonitor;
            set { SetProperty(ref this.isCheckedFlagMonitor, value); }
        }
        private bool isCheckedIntegerVariableMonitor;
        public bool IsCheckedIntegerVariableMonitor
        {
            get => this.isCheckedIntegerVariableMonitor;
            set { SetProperty(ref this.isCheckedIntegerVariableMonitor, value); }
        }
        private bool isCheckedRealNumberVariableMonitor;
        public bool IsCheckedRealNumberVariableMonitor
        {
            get => this.isCheckedRealNumberVariableMonitor;
            set { SetProperty(ref this.isCheckedRealNumberVariableMonitor, value); }
        }
        /// <summary>
        /// Kept from the constructor for publishing window events and resolving services after
        /// construction.
        /// </summary>
        private IEventAggregator Ea;
        private IUnityContainer Container;

        #endregion

        #region Constructor
        public RibbonViewModel(IEventAggregator ea, IUnityContainer container)
        {
            this.Ea = ea;
            this.Container = container;

            // Looks up the program-area view model once. If the region has no active view yet, it
            // subscribes so that the first added view supplies the model.
            this.GetProgramAreaViewModel();

            // プログラム保存完了イベント
            ea.GetEvent<TransferCompleteEvent>().Subscribe(this.TransferComplete, ThreadOption.UIThread);
            // ファンクション登録でSYMBOL更新イベント
            ea.GetEvent<SymbolChangeEvent>().Subscribe(this.SymbolChanged, ThreadOption.UIThread);
            // モニタ表示変更状態イベント
            ea.GetEvent<MonitorVisibilityChangeEvent>().Subscribe(this.SetMonitorMenuIsChecked, ThreadOption.UIThread);

            // ExecuteProgramInfoの初期化
            container.Resolve<ExecuteProgramInfo>();
            // モード変更の呼び出し
            ExecuteProgramInfo.Instance.PropertyChanged += this.ExecuteProgramInfo_PropertyChanged;
            // RibbonViewModelインスタンスの登録
            this.Container.RegisterInstance<RibbonViewModel>(this);
        }
        #endregion

        #region Command
        /// <summary>
        /// Each read builds a new DelegateCommand whose CanExecute always returns true. The string
        /// parameter is passed unchanged as the window name in OpenProgramAreaWindowEvent.
        /// </summary>
        public ICommand OpenWindowCommand
        {
            get => new DelegateCommand<string>(OpenProgramAreaWindowCmd, (name) => true);
        }

        /// <summary>
        /// The parameter is expected to be a MonitorKind name such as "FlagMonitor".
        /// ToggleMonitorVisibilityCmd decides what gets published.
        /// </summary>
        public ICommand ToggleMonitorVisibilityCommand
        {
            get => new DelegateCommand<string>(this.ToggleMonitorVisibilityCmd, (name) => true);
        }

        public ICommand ResetWindowCommand
        {
            get => new DelegateCommand(this.ResetWindowCmd, () => true);
        }
        #endregion

        #region Private Method

        private void GetProgramAreaViewModel()
        {
            var regionManager = Container.Resolve<IRegionManager>();
            // Returns without setting anything when there is no region manager or no region named
            // ProgramAreaRegion.
            if (regionManager == null || !regionManager.Regions.ContainsRegionWithName("ProgramAreaRegion"))
                return;

            var region = regionManager.Regions["ProgramAreaRegion"];
            if (region.ActiveViews.Any())
                ProgramAreaViewModel = (region.ActiveViews.First() as FrameworkElement).DataContext;
            // A null value here means no active view was found, or the first view has a null
            // DataContext. In either case the handler waits for the next view to be added.
            if (ProgramAreaViewModel == null)
                region.ActiveViews.CollectionChanged += ActiveViews_CollectionChanged;
        }

        private void ActiveViews_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var collection = (IViewsCollection)sender;
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Unsubscribes on the first Add even when NewItems is empty, so at most one added
                // view ever supplies the view model.
                collection.CollectionChanged -= ActiveViews_CollectionChanged;
                if (e.NewItems != null && e.NewItems.Count > 0)
                    ProgramAreaViewModel = (e.NewItems[0] as FrameworkElement).DataContext;
            }
        }

        #region Monitor表示制御
        /// <summary>
        /// Snapshots the six check states and publishes an open event when the named monitor is
        /// checked and a close event when it is not. Example: with "FlagMonitor" and
        /// IsCheckedFlagMonitor true, it publishes OpenProgramAreaWindowEvent carrying
        /// "FlagMonitor". A name that does not parse, or that parses to a kind outside the six,
        /// publishes nothing.
        /// </summary>
        private void ToggleMonitorVisibilityCmd(string name)
        {
            var dicMonitorMenuIsChecked = new Dictionary<MonitorKind, bool>
            {
                { MonitorKind.InputPortMonitor, IsCheckedInputPortMonitor },
                { MonitorKind.OutputPortMonitor, IsCheckedOutputPortMonitor },
                { MonitorKind.VirtualInputOutputPortMonitor, IsCheckedVirtualInputOutputPortMonitor },
                { MonitorKind.FlagMonitor, IsCheckedFlagMonitor },
                { MonitorKind.IntegerVariableMonitor, IsCheckedIntegerVariableMonitor },
                { MonitorKind.RealNumberVariableMonitor, IsCheckedRealNumberVariableMonitor },
            };

            MonitorKind kind;
            if (Enum.TryParse(name, out kind) && dicMonitorMenuIsChecked.Keys.Contains(kind))
            {
                if (dicMonitorMenuIsChecked[kind])
                {
                    // Monitor表示
                    Ea.GetEvent<OpenProgramAreaWindowEvent>().Publish(new ProgramAreaWindowValue(name));
                }
                else
                {
                    // Monitor非表示
                    Ea.GetEvent<CloseProgramAreaWindowEvent>().Publish(new ProgramAreaWindowValue(name));
                }
            }
        }

        /// <summary>
        /// Sets only the check property that matches the incoming kind. Kinds outside the six are
        /// ignored.
        /// </summary>
        private void SetMonitorMenuIsChecked(MonitorVisibilityChangeValue value)
        {
            switch (value.MonitorKind)
            {
                case MonitorKind.InputPortMonitor:
                    IsCheckedInputPortMonitor = value.IsVisible;
                    break;
                case MonitorKind.OutputPortMonitor:
                    IsCheckedOutputPortMonitor = value.IsVisible;
                    break;
                case MonitorKind.VirtualInputOutputPortMonitor:
                    IsCheckedVirtualInputOutputPortMonitor = value.IsVisible;
                    break;
                case MonitorKind.FlagMonitor:
                    IsCheckedFlagMonitor = value.IsVisible;
                    break;
                case MonitorKind.IntegerVariableMonitor:
                    IsCheckedIntegerVariableMonitor = value.IsVisible;
                    break;
                case MonitorKind.RealNumberVariableMonitor:
                    IsCheckedRealNumberVariableMonitor = value.IsVisible;
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Ribbonから電文を送りライブラリから返却された結果を表示する
        /// </summary>
        private void DisplayCommandError(ErrorData errorData)
        {
            // A null errorData is only logged, and no dialog is shown.
            if (errorData == null)
            {
                _log.Info("DisplayCommandError: errorData == null");
                return;
            }
            var errorInfo = string.Empty;

            // A parameter error shows the error number, the error name and the numeric command.
            // Any other non-Normal type shows the library's text for that type. A Normal type
            // leaves errorInfo empty but still logs and shows the dialog.
            if (errorData.errType == ErrorType.ParameterError)
            {
                errorInfo = string.Format("ERROR-{0} {1} ({2})", errorData.errorNo, errorData.errorName, (Int32)errorData.command);
            }
            else if (errorData.errType != ErrorType.Normal)
            {
                errorInfo = string.Format("{0} ({1})", SelCommand.SelCommand.GetCommandTypeStr(errorData.errType), (Int32)errorData.command);
            }
            _log.Error(string.Format("{0} ({1})", errorInfo, errorData.command.ToString()));

            // The fixed value 18 and errorInfo become the format arguments of the
            // CommunicationError message.
            string[] formatParameter = { 18.ToString(), errorInfo };
            this.ShowDialogWindow(MessageType.Error,
                                  DefaultFocus.NoButton,
                                  "CommunicationErrorTitle",
                                  "CommunicationError",
                                  "OkButton",
                                  formatParameter);

            // Only a timeout marks the controller as disconnected, and it does so both in
            // StartupData and in the data manager.
            if (errorData.errType == ErrorType.TimeoutError)
            {
                StartupData.IsConnectController = false;
                ParameterData.DataManagementInstance.ConnectedController = false;
            }
        }

        private void ExecuteProgramInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // On a Mode change, IsRunMode becomes true only for Mode.RUN. The caption key is
            // RunModeRibbon when not running and EditModeRibbon when running.
            if (e.PropertyName == nameof(ExecuteProgramInfo.Instance.Mode))
            {
                this.IsRunMode = (ExecuteProgramInfo.Instance.Mode == Mode.RUN);

                var resourceKey = !this.IsRunMode
                    ? nameof(SelCommon.Properties.Resources.RunModeRibbon)
                    : nameof(SelCommon.Properties.Resources.EditModeRibbon);
                this.SwitchModeRibbon = ResourceService.GetString(resourceKey);
            }
            else if (e.PropertyName == nameof(ExecuteProgramInfo.Instance.IsTraceOn))
            {
                // A true IsTraceOn picks SwitchTraceModeOffRibbon, and a false one picks
                // SwitchTraceModeOnRibbon.
                var resourceKey = ExecuteProgramInfo.Instance.IsTraceOn
                    ? nameof(SelCommon.Properties.Resources.SwitchTraceModeOffRibbon)
                    : nameof(SelCommon.Properties.Resources.SwitchTraceModeOnRibbon);
                this.SwitchTraceModeRibbon = ResourceService.GetString(resourceKey);
            }
        }

        private void OpenProgramAreaWindowCmd(string name)
        {
            _log.Info(string.Format("Click show {0} button.", name));
            Ea.GetEvent<OpenProgramAreaWindowEvent>().Publish(new ProgramAreaWindowValue(name));
        }

        private void ResetWindowCmd()
        {
            _log.Info("Click reset window button.");
            // The reset event carries an empty string instead of a window name.
            Ea.GetEvent<ResetWindowEvent>().Publish(new ResetWindowValue(""));
        }

        /// <summary>
        ///  プログラム保存完了判定
        /// </summary>
        /// <param name="isEnable"></param>
        private void TransferComplete(bool isEnable)
        {
            // True enables write ROM. False also clears the symbol flag, so the next flash write
            // receives false as its second argument.
            IsWriteROM = isEnable;
            if (!isEnable) // プログラム取消し
                IsWriteROMSymbol = false;
        }

        /// <summary>
        ///  シンボル更新判定
        /// </summary>
        private void SymbolChanged()
        {
            // Makes the next flash write receive true as its second argument. The flag stays set
            // until a transfer is cancelled or a write-ROM attempt ends.
            IsWriteROMSymbol = true;
        }

        /// <summary>
        ///  ライトロムを実行し終了処理
        /// </summary>
        public void WriteROMClose()
        {
            ErrorData errData;

            _log.Info("Write rom to close window.");

            var comm = new SelCommand.SelCommand();
            // The flash write runs synchronously on the calling thread. Only the error dialog is
            // marshalled to the UI dispatcher, so it is shown on the UI thread even when this
            // method is called from another thread.
            if (!comm.FlashRomWrite(true, IsWriteROMSymbol, out errData))
            {
                Application.Current.Dispatcher.Invoke(delegate
                {
                    this.DisplayCommandError(errData);
                });
            }
            // Both flags are cleared whether the write succeeded or failed.
            IsWriteROM = false;
            IsWriteROMSymbol = false;
        }

        /// <summary>
        /// ライトロム実行
        /// </summary>
        private CommTaskResult FlashRomWrite()
        {
            var comm = new SelCommand.SelCommand();
            ErrorData errData;
            // Packs the success flag and the error output into one object that the Task.Run caller
            // can await.
            return new CommTaskResult() { ret = comm.FlashRomWrite(true, IsWriteROMSymbol, out errData), errorData = errData, };
        }

        /// <summary>
        /// ライトロムを実行
        /// </summary>
        /// <returns>成功：true、失敗：false</returns>
        public async Task<bool> WriteROMTask()
        {
            _log.Info("Write rom task.");

            // The busy indicator covers only the background write. The ?. calls skip it if Resolve
            // returns null.
            var bim = Container.Resolve<BusyIndicatorManager>();
            bim?.Start(true);
            // The write runs on a thread-pool thread. When this method is awaited from the UI
            // thread, the code after await resumes there, so DisplayCommandError runs on it.
            var ret = await Task.Run(() => this.FlashRomWrite());
            bim?.End();

            if (!ret.ret)
            {
                // エラー表示
                this.DisplayCommandError(ret.errorData);
            }
            // As in WriteROMClose, the flags are cleared on both success and failure. The return
            // value is the write's own success flag.
            IsWriteROM = false;
            IsWriteROMSymbol = false;

            return ret.ret;
        }
        #endregion

        /// <summary>
        /// Holds the outcome of one flash write. ret starts true, and errorData stays null until it
        /// is assigned.
        /// </summary>
        private class CommTaskResult
        {
            public ErrorData errorData;
            public bool ret = true;
        }
    }
}
