/*
 * Drives a window where the physical actuators of up to eight driver units are placed into one or
 * two actuator groups, and the placement is then written through the shared MainModel. The
 * constructor picks the starting screen kind from the startup data and the group numbers already
 * in the model. It then fills fixed-size slot collections, in which a null slot means an empty
 * position. Setting Kind moves between screens and also creates or removes the second group.
 * Commands release assignments, open dialogs through Prism InteractionRequests, and write the
 * settings on a background task. CanTerminate checks the _isWrite flag that this write sets.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using RselAxesSetting.Communication;
using RselAxesSetting.Definition;
using RselAxesSetting.Models;
using RselAxesSetting.RselCommon.Models;
using RselAxesSetting.Views;
using Common.DialogWindow.ViewModels;
using System.Threading.Tasks;
using NamedPipeClient;

namespace RselAxesSetting.ViewModels
{
    /// <summary>
    /// The three Source collections keep their length, so slots are replaced by index rather than
    /// added or removed. Every reader must therefore skip null entries.
    /// </summary>
    public class MainViewModel : BindableBase
    {
        #region Properties

        #region Commands
        /// <summary>
        /// 初期化
        /// </summary>
        public DelegateCommand InitializeCommand { get; }

        /// <summary>
        /// Escキーイベント用コマンド
        /// </summary>
        public System.Windows.Input.ICommand EscCommand { get; set; }

        /// <summary>
        /// ドライブユニット・軸グループの配置画面立ち上げ時（初回起動時）のYesボタン押下時のコマンド
        /// </summary>
        public DelegateCommand FirstBootYesCommand { get; }

        /// <summary>
        /// ドライブユニット・軸グループの配置画面立ち上げ時（初回起動時）のNoボタン押下時のコマンド
        /// </summary>
        public DelegateCommand FirstBootNoCommand { get; }

        /// <summary>
        /// ドライブユニット・軸グループの配置画面「追加」ボタン押下時のコマンド
        /// </summary>
        public DelegateCommand ActuatorGroupExplanationCommand { get; }

        /// <summary>
        /// ドライブユニット・軸グループの配置画面「軸構成設定」ボタン押下時のコマンド
        /// </summary>
        public DelegateCommand ActuatorGroupSettingCommand { get; }

        /// <summary>
        /// ドライブユニット・軸グループの配置画面（その他）「戻る」ボタン押下時のコマンド
        /// </summary>
        public DelegateCommand BackCommand { get; }

        /// <summary>
        /// 画面右上閉じるボタン押下時のコマンド
        /// </summary>
        public DelegateCommand CloseCommand { get; }

        /// <summary>
        /// 確定ボタン押下時のコマンド
        /// </summary>
        public DelegateCommand ConfirmCommand { get; }

        /// <summary>
        /// アクチュエータグループの表示位置を取り消し
        /// 右クリックメニューの「全解除」実行時のコマンド
        /// </summary>
        public DelegateCommand<int?> ReleaseAllAssignCommand { get; }

        /// <summary>
        /// 登録解除の可否を変更
        /// </summary>
        public DelegateCommand ReleaseAssignCommand { get; } = new DelegateCommand(() => { }, () => false);
        #endregion

        /// <summary>
        /// ドライブユニットの最大個数
        /// ドライブユニットのリストの件数
        /// </summary>
        /// <remarks>
        /// 変更負荷を減らすために固定値とする
        /// </remarks>
        public ObservableCollection<DriverUnitViewModel> DriverUnitsSource { get; } = new ObservableCollection<DriverUnitViewModel>(new DriverUnitViewModel[8]);

        /// <summary>
        /// アクチュエータグループの最大個数
        /// </summary>
        /// <remarks>
        /// 変更負荷を減らすために固定値とする
        /// </remarks>
        public ObservableCollection<ActuatorGroupViewModel> ActuatorGroupsSource { get; } = new ObservableCollection<ActuatorGroupViewModel>(new ActuatorGroupViewModel[2])
        ;

        /// <summary>
        /// アクチュエータのリストの最大件数
        /// </summary>
        /// <remarks>
        /// 変更負荷を減らすために固定値とする
        /// </remarks>
        public ObservableCollection<ActuatorViewModel> ActuatorsSource { get; } = new ObservableCollection<ActuatorViewModel>(new ActuatorViewModel[8]);

        /// <summary>
        /// 表示中の画面の種類
        /// </summary>
        private MainViewKind _kind;
        /// <summary>
        /// 一つ前の画面の種類
        /// </summary>
        private MainViewKind? _prevViewKind;

        /// <summary>
        /// 表示中の画面の種類
        /// </summary>
        public MainViewKind Kind
        {
            get
            {
                return _kind;
            }
            protected set
            {
                // Assigning the current value again does nothing, so no log entry is written and
                // _prevViewKind is left as it was.
                if (_kind != value)
                {
                    Logger.GetLogger().Info($"Change Screen: {value}");
                    // The old kind is saved before the overwrite because ExecuteBackCommand reads
                    // _prevViewKind to decide which screen to return to.
                    _prevViewKind = _kind;
                    _kind = value;
                    RaisePropertyChanged(nameof(Kind));

                    // Group 0 is created on the first real change of Kind and is never cleared
                    // here, so later code can index ActuatorGroupsSource[0] without a null check.
                    if (ActuatorGroupsSource[0] == null)
                    {
                        ActuatorGroupsSource[0] = new ActuatorGroupViewModel(this, 0);
                    }
                    // These kinds use a single group. Nulling slot 1 raises CollectionChanged, so
                    // IsMultiGroup becomes false.
                    if (Kind == MainViewKind.FirstBootView ||
                        Kind == MainViewKind.ArrayArrageView ||
                        Kind == MainViewKind.OtherView)
                    {
                        ActuatorGroupsSource[1] = null;
                        return;
                    }
                    else if (Kind == MainViewKind.ActuatorGroupView ||
                         Kind == MainViewKind.OtherMultiActuatorGroupView)
                    {
                        // Slot 1 is only filled when it is empty, so an existing group 1 and its
                        // placements survive a switch between the two multi-group kinds.
                        if (ActuatorGroupsSource[1] == null)
                        {
                            ActuatorGroupsSource[1] = new ActuatorGroupViewModel(this, 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 軸構成設定をしているかどうか
        /// </summary>
        public bool IsMultiGroup
        {
            get
            {
                // Null slots are not counted, and there are only two slots. The result is
                // therefore true only while group 1 exists, that is, after Kind became
                // ActuatorGroupView or OtherMultiActuatorGroupView.
                return ActuatorGroupsSource.Count(group => group != null) > 1;
            }
        }

        /// <summary>
        /// RoboticArmのみの構成かどうか
        /// </summary>
        public bool IsRobotOnly
        {
            get
            {
                // Null slots are ignored, so an all-empty actuator list also returns true.
                // Example: kinds {Robot, Robot, null, ...} give true, and adding one WristUnit
                // gives false.
                return !ActuatorsSource.Any(actuator => actuator != null && actuator.Kind != ActuatorKind.Robot);
            }
        }

        /// <summary>
        /// 確定ボタン押下可否
        /// </summary>
        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            internal set
            {
                // SetProperty raises PropertyChanged only when the value actually changes. IsBusy
                // stays true while ExecuteFirstBootYesCommand is writing.
                SetProperty(ref _isBusy, value);
            }
        }

        /// <summary>
        /// アクチュエータの登録内容
        /// </summary>
        private MainModel _mainModel;

        /// <summary>
        /// 補助表示文字列
        /// </summary>
        private string _status;
        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                // SetProperty returns false for an unchanged value, so the same status text is
                // logged only once. Null or empty text is stored but never logged.
                if (SetProperty(ref _status, value))
                {
                    if (!string.IsNullOrEmpty(Status))
                        Logger.GetLogger().Info(Status);
                }
            }
        }

        /// <summary>
        /// 書き込みを行ったか
        /// </summary>
        private bool _isWrite;

        ///<summary>
        /// ダイアログ表示をリクエスト
        /// </summary>
        public InteractionRequest<DialogWindowConfirmation> ShowDialogWindowRequest { get; } = new InteractionRequest<DialogWindowConfirmation>();


        /// <summary>
        /// ペア設定ダイアログをリクエスト
        /// </summary>
        public InteractionRequest<PairSelectViewModel> PairSettingRequest { get; } = new InteractionRequest<PairSelectViewModel>();

        /// <summary>
        /// ドライブユニット・軸グループの配置ウインドウ「軸構成設定」押下時「ドライブユニット・軸グループの配置ルール確認ダイアログ」をリクエスト
        /// </summary>
        public InteractionRequest<ActuatorGroupExplanationViewModel> ActuatorGroupExplanationRequest { get; } = new InteractionRequest<ActuatorGroupExplanationViewModel>();

        /// <summary>
        /// ウインドウを閉じるリクエスト
        /// </summary>
        public InteractionRequest<Notification> WindowCloseRequest { get; } = new InteractionRequest<Notification>();
        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MainViewModel()
        {
            // All view models use the MainModel singleton, so the constructor reads its lists as
            // they are at the time this view model is built.
            _mainModel = MainModel.Instance;

            InitializeCommand = new DelegateCommand(Initialize);
            FirstBootYesCommand = new DelegateCommand(ExecuteFirstBootYesCommand);
            FirstBootNoCommand = new DelegateCommand(ExecuteFirstBootNoCommand);
            ActuatorGroupExplanationCommand = new DelegateCommand(ExecuteActuatorGroupExplanationCommand);
            ActuatorGroupSettingCommand = new DelegateCommand(ExecuteActuatorGroupSettingCommand);
            BackCommand = new DelegateCommand(ExecuteBackCommand);
            CloseCommand = new DelegateCommand(ExecuteCloseCommand);
            ConfirmCommand = new DelegateCommand(ExecuteComfirmCommand);
            ReleaseAllAssignCommand = new DelegateCommand<int?>(ExecuteReleaseAllAssignCommand);

            // Assigning a slot by index raises a Replace notification, which keeps the two derived
            // properties current even though the collections never change length.
            this.ActuatorGroupsSource.CollectionChanged += (sender, e) =>
            {
                this.RaisePropertyChanged(nameof(IsMultiGroup));
            };
            this.ActuatorsSource.CollectionChanged += (sender, e) =>
            {
                this.RaisePropertyChanged(nameof(IsRobotOnly));
            };

            // In the designer nothing is loaded from the model, so every slot stays null and Kind
            // keeps its default value.
            if (!(bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                // The order of checks sets the priority. First boot wins, and group 2 is checked
                // before group 1. Example: actuators with GroupNo 1 and 2 give
                // OtherMultiActuatorGroupView. Null list entries compare as not equal through ?.
                // and are skipped.
                if (StartupData.IsFirstBoot)
                {
                    Kind = MainViewKind.FirstBootView;
                }
                else if (_mainModel.ActuatorList.Any(actuator => actuator?.GroupNo == 2))
                {
                    Kind = MainViewKind.OtherMultiActuatorGroupView;
                }
                else if (_mainModel.ActuatorList.Any(actuator => actuator?.GroupNo == 1))
                {
                    Kind = MainViewKind.OtherView;
                }
                else
                {
                    Kind = MainViewKind.ArrayArrageView;
                }

                // Null driver units are dropped and the rest are sorted by number, so actuators
                // are flattened below in ascending driver unit order.
                DriverUnit[] driverUnits = _mainModel.DrvUnitList
                                                     .Where(drvUnit => drvUnit != null)
                                                     .OrderBy(drvUnit => drvUnit.DriverUnitNo)
                                                     .ToArray();
                for (int i = 0; i < driverUnits.Count(); i++)
                {
                    // DriverUnitNo is used directly as the slot index, so it must be 0 to 7 or the
                    // indexer throws. Numbers that are not present leave their slots null.
                    DriverUnitsSource[driverUnits[i].DriverUnitNo] = new DriverUnitViewModel(driverUnits[i].DriverUnitNo, driverUnits[i].ControllerType);
                }

                // Actuators are packed from slot 0 in driver unit order, not by driver unit
                // number. More than eight actuators would run past the eight slots.
                Actuator[] actuators = driverUnits
                                       .SelectMany(drvUnit => drvUnit.PhysicalActuators)
                                       .Where(actuator => actuator != null)
                                       .ToArray();
                for (int i = 0; i < actuators.Count(); i++)
                {
                    ActuatorsSource[i] = ActuatorViewModel.Create(actuators[i], this);
                }
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// 終了が可能か
        /// </summary>
        /// <returns>false:終了しない</returns>
        internal bool CanTerminate()
        {
            // The result starts as true, so the default branch allows closing without any prompt.
            var ret = true;
            switch (Kind)
            {
                case MainViewKind.FirstBootView:
                case MainViewKind.ArrayArrageView:
                case MainViewKind.ActuatorGroupView:
                    // On the first-boot and placement screens, closing before a write always asks
                    // for confirmation.
                    if (!_isWrite) ret = false;
                    else ret = true;
                    break;

                case MainViewKind.OtherView:
                case MainViewKind.OtherMultiActuatorGroupView:
                    // On the Other screens, the prompt appears only before a write and only if
                    // some actuator reports IsChangeAssign. Example: nothing written and nothing
                    // changed returns true with no dialog.
                    if (_isWrite == false &&
                        ActuatorsSource.Any(actuator => actuator?.IsChangeAssign() ?? false))
                    {
                        ret = false;
                    }
                    else
                    {
                        ret = true;
                    }
                    break;

                default:      // 起こりえない
                    break;
            }

            // Because of short-circuiting, the dialog is shown only when ret is false. Any answer
            // other than OkYes, including Error when there is no Application, keeps ret false and
            // the window open.
            if (ret == false &&
                ShowDialogWindow(MessageType.YesNoNoReverse, DefaultFocus.Cancel,
                                 Properties.Resources.WarningMsgTitle,
                                 Properties.Resources.WarningMsgExit,
                                 Properties.Resources.BtnYes,
                                 Properties.Resources.BtnNo) == ReturnConfirmation.OkYes)
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// モデルの終了処理
        /// </summary>
        internal void Terminate()
        {
            // The model's Termination is the only work done here.
            _mainModel.Termination();
        }

        /// <summary>
        /// 初期化イベントを実行する。
        /// </summary>
        private void Initialize()
        {
            // Three kinds are checked in turn, and the pair dialog opens at most once per kind. It
            // opens only when some actuator of that kind can change its pair but has no pair
            // number yet. This runs before AutoAssign so the automatic placement sees the chosen
            // pair numbers.
            new List<ActuatorKind> { ActuatorKind.WristUnit, ActuatorKind.Synchro, ActuatorKind.MultiSlider }.ForEach(actuatorKind =>
            {
                // ペア設定
                if (ActuatorsSource.Any(actuator => actuator != null &&
                                                    actuator.Kind == actuatorKind &&
                                                    actuator.IsPairChangeable &&
                                                    !actuator.PairNo.HasValue))
                {
                    // isNeedReassign is false because AutoAssign runs once at the end of
                    // Initialize.
                    ShowPairSelectView(actuatorKind, false);
                }
            });
            // AutoAssign only runs on first boot. On other screens the placement read from the
            // model is kept.
            if (Kind == MainViewKind.FirstBootView)
            {
                // 初回起動時はプロトタイプと同じ配置ルール
                AutoAssign();
            }
        }

        /// <summary>
        /// ペアを設定するために、ペア設定ダイアログを開く
        /// </summary>
        /// <param name="actuatorKind">対象のアクチュエータの種類</param>
        /// <param name="isNeedReassign">自動でペア設定したときの自動アサインを行うかどうか</param>
        internal void ShowPairSelectView(ActuatorKind actuatorKind, bool isNeedReassign)
        {
            // The dialog gets this view model and the kind. The loop below reads the chosen pair
            // numbers back from vm.ActuatorsSource once Raise has returned.
            var vm = new PairSelectViewModel(this, actuatorKind);
            PairSettingRequest.Raise(vm);

            // ペア番号の変更に伴って登録内容に不整合が出てくるため、一度解除
            ActuatorsSource.Where(actuator => actuator != null && actuator.Kind == actuatorKind).ToList().ForEach(actuator =>
            {
                // The null check in the Where above already guarantees actuator is not null at
                // this point.
                actuator?.ReleaseAssign();
            });

            // ペア設定ダイアログで設定したものを反映
            for (int i = 0; i < ActuatorsSource.Count(); i++)
            {
                // Pair numbers are copied by matching slot index. This relies on
                // vm.ActuatorsSource being ordered like this collection and having at least as
                // many slots.
                if (ActuatorsSource[i] != null)
                {
                    ActuatorsSource[i].SetPairNo(vm.ActuatorsSource[i].PairNo);
                }
            }

            // Callers that pass isNeedReassign redo the first-boot placement after a pair change.
            // On any other screen the released actuators stay unplaced.
            if (Kind == MainViewKind.FirstBootView &&
                isNeedReassign)
            {
                // ペア共有のアクチュエータの状態も変化するため、初回起動時はプロトタイプと同じ配置ルール
                AutoAssign();
            }
        }

        /// <summary>
        /// 初回起動時はプロトタイプと同じ配置ルールでアサイン
        /// </summary>
        private void AutoAssign()
        {
            // 1.未登録アクチュエータの配置解除
            ActuatorsSource.ToList().ForEach(actuator =>
            {
                // Step 1 calls AssignToActuatorGroup with null group and position for every
                // occupied slot, so the steps below start from nothing placed.
                actuator?.AssignToActuatorGroup(null, null, true);
            });

            // 2.RoboticArm配置
            if (ActuatorsSource.Any(actuator => actuator != null && actuator.Kind == ActuatorKind.Robot))
            {
                // ペア内の順序でRoboticArmを先頭から配置
                var _4robotics = ActuatorsSource.Where(robot => robot != null && robot.Kind == ActuatorKind.Robot)
                                                .OrderBy(robot => robot.OrderInPair)
                                                .ToList();

                // Robots take group 0 positions 0, 1, 2 and so on in ascending OrderInPair.
                // Example: robots with OrderInPair 2 and 1 go to positions 1 and 0.
                for (int i = 0; i < _4robotics.Count(); i++)
                {
                    _4robotics[i].AssignToActuatorGroup(0, i, true);
                }
            }

            // 3.9軸の残りアクチュエータ配置
            while (true)
            {
                // Each pass takes the first actuator in slot order that has no AssignedGroupNo.
                // The loop ends only if AssignToActuatorGroup gives the actuator a group number.
                var unassigned = ActuatorsSource.FirstOrDefault(actuator =>
                {
                    if (actuator == null) return false;

                    return !actuator.AssignedGroupNo.HasValue;
                });

                if (unassigned == null) break;
                // IndexOf(null) gives the first free position in group 0, so the remaining
                // actuators fill the gaps after the robots in slot order.
                unassigned.AssignToActuatorGroup(0, ActuatorGroupsSource[0].ActuatorsSource.IndexOf(null), true);
            }

            // 4.手首、シンクロの交換処理
            for (int combination = 1; combination <= 4; combination++)
            {
                // 同じペアの手首ユニット
                var mainOptionWrists = ActuatorGroupsSource[0].ActuatorsSource.Where(actuator =>
                {
                    // Only wrist units in group 0 that carry the current pair number are
                    // collected. Where keeps group position order, so element 0 is the one placed
                    // earlier.
                    if (actuator == null) return false;
                    if (actuator.Kind != ActuatorKind.WristUnit) return false;
                    if (actuator.PairNo != combination) return false;
                    return actuator.PairNo.HasValue;
                }).ToArray();

                // A swap happens only when exactly two units share the pair and the earlier
                // position holds the higher OrderInPair. Example: positions 3 and 5 with
                // OrderInPair 2 and 1 are swapped to give 5 and 3, so order ascends with position.
                if (mainOptionWrists.Length == 2 &&
                    mainOptionWrists[0].OrderInPair > mainOptionWrists[1].OrderInPair)
                {
                    // .Value assumes both units were given positions in group 0 by the steps
                    // above.
                    var swapNo = mainOptionWrists[0].AssignedActuatorNo.Value;
                    var swapedNo = mainOptionWrists[1].AssignedActuatorNo.Value;
                    mainOptionWrists[0].AssignToActuatorGroup(0, swapedNo, true);
                    mainOptionWrists[1].AssignToActuatorGroup(0, swapNo, true);
                }

                // This is the same rule as for the wrist units above, applied to Synchro actuators
                // in each pair from 1 to 4.
                var shaft2Synchros = ActuatorGroupsSource[0].ActuatorsSource.Where(actuator =>
                {
                    if (actuator == null) return false;
                    if (actuator.Kind != ActuatorKind.Synchro) return false;
                    if (actuator.PairNo != combination) return false;
                    return actuator.PairNo.HasValue;
                }).ToArray();

                if (shaft2Synchros.Length == 2 &&
                    shaft2Synchros[0].OrderInPair > shaft2Synchros[1].OrderInPair)
                {
                    // Positions are read before either reassignment, so the second call still uses
                    // the first unit's original position.
                    var swapNo = shaft2Synchros[0].AssignedActuatorNo.Value;
                    var swapedNo = shaft2Synchros[1].AssignedActuatorNo.Value;
                    shaft2Synchros[0].AssignToActuatorGroup(0, swapedNo, true);
                    shaft2Synchros[1].AssignToActuatorGroup(0, swapNo, true);
                }
            }
        }

        /// <summary>
        /// 設定データの書き込みを実行する
        /// </summary>
        private async void ExecuteFirstBootYesCommand()
        {
            // EscCommand is assigned from outside and may be null. It runs before the confirmation
            // dialog opens.
            EscCommand?.Execute(null);
            // Anything other than Yes, including Error when there is no Application, cancels the
            // write and leaves the screen unchanged.
            if (ShowDialogWindow(MessageType.YesNoNoReverse, DefaultFocus.Cancel,
                                 Properties.Resources.WarningMsgTitle,
                                 Properties.Resources.WarningMsgWrite,
                                 Properties.Resources.BtnYes,
                                 Properties.Resources.BtnNo) != ReturnConfirmation.OkYes)
            {
                return;
            }

            // 確定ボタン未押下化したのち、書き込みを実行
            IsBusy = true;
            // SendSettingData receives the group collection and the current Kind and runs off the
            // UI thread. The await resumes on the WPF context, so the dialog and window calls
            // below run on the UI thread.
            ErrorData error = await Task.Factory.StartNew(() =>
            {
                ErrorData errorData;
                // アサイン確定
                _mainModel.SendSettingData(ActuatorGroupsSource, Kind, out errorData);
                // _isWrite is set even when an error is returned, so CanTerminate no longer
                // prompts after any write attempt.
                _isWrite = true;

                return errorData;
            });
            // IsBusy is reset before either outcome is handled. It is not reset if SendSettingData
            // throws.
            IsBusy = false;
            if (error == null)
            {
                // A null error counts as success and closes the window.
                WindowCloseRequest.Raise(new Notification());
            }
            else
            {
                ShowDialogWindow(MessageType.Ok, DefaultFocus.OkYes,
                                 Properties.Resources.ErrMsgTitle,
                                 _mainModel.GetErrorMessage(Properties.Resources.ErrMsgApplication, error),
                                 Properties.Resources.BtnOK);

                // After a failed write the error dialog is shown and then the whole application
                // exits with code -1 instead of returning to the screen.
                System.Windows.Application.Current.Shutdown(-1);
            }
        }

        /// <summary>
        /// 初回起動時のNoボタン押下時イベントを実行する
        /// </summary>
        private void ExecuteFirstBootNoCommand()
        {
            ActuatorsSource.ToList().ForEach(actuator =>
            {
                if (actuator != null)
                {
                    // All assignments are released before the switch. The Kind change then drops
                    // group 1.
                    actuator.ReleaseAssign();
            }
            });
            // Choosing No on first boot leaves the placement empty for manual assignment.
            Kind = MainViewKind.ArrayArrageView;
        }

        /// <summary>
        /// ドライブユニットルール設定ダイアログをリクエストを実行する
        /// </summary>
        private void ExecuteActuatorGroupExplanationCommand()
        {
            EscCommand?.Execute(null);
            var viewModel = new ActuatorGroupExplanationViewModel();
            viewModel.Title = Properties.Resources.AxisGroupDescriptionTitle;
            ActuatorGroupExplanationRequest.Raise(viewModel);
            // Confirmed is read after Raise returns. If it is not set, nothing is released and the
            // screen stays the same.
            if (viewModel.Confirmed)
            {
                ActuatorsSource.ToList().ForEach(actuator =>
                {
                    if (actuator != null)
                    {
                        actuator.ReleaseAssign();
                    }
                });
                // Switching to ActuatorGroupView creates group 1 through the Kind setter.
                Kind = MainViewKind.ActuatorGroupView;
            }
        }

        /// <summary>
        /// 軸構成設定ボタン押下時イベントを実行する
        /// </summary>
        private void ExecuteActuatorGroupSettingCommand()
        {
            EscCommand?.Execute(null);
            // Here Kind changes before the release, unlike the explanation command, which releases
            // first.
            Kind = MainViewKind.ActuatorGroupView;
            ActuatorsSource.ToList().ForEach(actuator =>
            {
                if (actuator != null)
                {
                    actuator.ReleaseAssign();
                }
            });
        }

        /// <summary>
        /// 戻るボタン押下時イベントを実行する
        /// </summary>
        private void ExecuteBackCommand()
        {
            EscCommand?.Execute(null);
            // Confirmation is asked only when at least one actuator has a group. With nothing
            // placed, the screen goes back without a dialog.
            if (ActuatorsSource.Any(actuator => actuator?.AssignedGroupNo.HasValue ?? false) &&
                ShowDialogWindow(MessageType.YesNoNoReverse, DefaultFocus.Cancel,
                                 Properties.Resources.WarningMsgTitle,
                                 Properties.Resources.WarningMsgBack,
                                 Properties.Resources.BtnYes,
                                 Properties.Resources.BtnNo) != ReturnConfirmation.OkYes)
            {
                    return;
            }
            ActuatorsSource.ToList().ForEach(actuator =>
            {
                if (actuator != null)
                {
                    actuator.ReleaseAssign();
                }
            });
            
            // _prevViewKind is the screen shown before the current one. Only a return to OtherView
            // rebuilds the earlier placement; every other case goes to the empty placement screen.
            if (_prevViewKind == MainViewKind.OtherView)
            {
                Kind = MainViewKind.OtherView;
                ActuatorsSource.ToList().ForEach(actuator =>
                {
                    if (actuator != null)
                    {
                        // Pair numbers are reset before reassigning, so ReassignToActuatorGroup
                        // sees the restored pairs.
                        actuator.ResetPairNo();
                    }
                });

                ActuatorsSource.ToList().ForEach(actuator =>
                {
                    // Every actuator is asked to restore its group position after the release
                    // above.
                    actuator?.ReassignToActuatorGroup();
                });
            }
            else
            {
                Kind = MainViewKind.ArrayArrageView;
            }
        }

        /// <summary>
        /// 閉じるボタン押下時イベントを実行する。
        /// </summary>
        private void ExecuteCloseCommand()
        {
            EscCommand?.Execute(null);
            // No confirmation is asked here. Closing passes through whatever the window does with
            // this request, which may involve CanTerminate.
            WindowCloseRequest.Raise(new Notification());
        }

        /// <summary>
        /// 確定ボタン押下時イベントを実行する。
        /// </summary>
        private void ExecuteComfirmCommand()
        {
            // Confirm uses the same path as first-boot Yes: confirmation dialog, background write,
            // then close or shutdown.
            ExecuteFirstBootYesCommand();
        }

        /// <summary>
        /// アクチュエータグループの右クリックメニュー「全解除」実行時のイベントを実行する。
        /// </summary>
        /// <param name="actuatorGroupNo">アクチュエータグループ番号</param>
        private void ExecuteReleaseAllAssignCommand(int? actuatorGroupNo)
        {
            // ぎりぎりでメニュー表示中に消えて「全解除」を実行してしまったチェック
            if (actuatorGroupNo.HasValue)
            {
                // The value must be 0 or 1, and that group's slot must be non-null. Only actuators
                // placed in that group are released.
                Common.Logger.GetLogger().Info($"{Properties.Resources.ContextMenuAllRelease}: ActuatorNo.{actuatorGroupNo.Value}");
                ActuatorGroupsSource[actuatorGroupNo.Value].ActuatorsSource.ToList().ForEach(actuator =>
                {
                    if (actuator != null)
                    {
                        actuator.ReleaseAssign();
                    }
                });
            }
        }

        /// <summary>
        /// アサイン解除が可能かイベント通知
        /// </summary>
        internal void NotifyReleaseAssign()
        {
            // Nothing happens while any actuator still has a group. Once the last one is released,
            // the Other screens fall back to their empty counterparts; other kinds stay as they
            // are.
            if (!ActuatorsSource.Any(actuator => actuator?.AssignedGroupNo.HasValue ?? false))
            {
                if (Kind == MainViewKind.OtherView)
                {
                    Kind = MainViewKind.ArrayArrageView;
                }
                else if (Kind == MainViewKind.OtherMultiActuatorGroupView)
                {
                    // The multi-group kind becomes ActuatorGroupView, which keeps group 1 because
                    // the Kind setter creates it only when it is missing.
                    Kind = MainViewKind.ActuatorGroupView;
                }
            }
        }

        /// <summary>
        /// ダイアログの表示
        /// </summary>
        /// <param name="type">表示レイアウトの種類</param>
        /// <param name="focus">初期フォーカス位置</param>
        /// <param name="title">ダイアログタイトル</param>
        /// <param name="message">メッセージ</param>
        /// <param name="okYes">OK/Yesボタン表示用の文字列</param>
        /// <param name="no">Noボタン表示用の文字列</param>
        /// <param name="cancel">Cancelボタン表示用の文字列</param>
        /// <param name="messageParam">置換用文字列配列</param>
        /// <returns>レスポンス</returns>
        private ReturnConfirmation ShowDialogWindow(MessageType type, DefaultFocus focus, string title, string message,
                                                    string okYes, string no = null, string cancel = null, string[] messageParam = null)
        {
            // Error is returned when the callback never runs, including when there is no WPF
            // Application.
            var returnRet = ReturnConfirmation.Error;
            if (System.Windows.Application.Current == null)
            {
                return returnRet;
            }
            DialogWindowConfirmation window = new DialogWindowConfirmation();

            // The dialog view model is disposed as soon as Raise returns.
            using (var dlgWindow = new DialogWindowViewModel(type, focus, title, message, okYes, no, cancel, messageParam))
            {
                window.Content = dlgWindow;

                this.ShowDialogWindowRequest.Raise(window,
                    (confirm) => {
                        // The callback copies the button result. The returned value reflects the
                        // choice only if the callback ran before Raise returned.
                        returnRet = confirm.EnumConfirmation;
                    });
            }
            return returnRet;
        }

        #endregion
    }
}
