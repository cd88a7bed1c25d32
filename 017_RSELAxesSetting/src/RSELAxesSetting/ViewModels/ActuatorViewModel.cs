/*
 * Presents one physical actuator in a WPF setup screen and manages where it sits: in its driver
 * unit slot, in an actuator group slot, and in a numbered pair with other actuators of the same
 * kind. Construction registers the instance in its driver unit slot and places it in the group
 * slot recorded in its Actuator model. Drops from the UI arrive through DropCommand, which picks
 * plain assignment, a swap within one group, a swap across groups or a release. Each of these
 * builds a proposed slot layout, checks that paired actuators still fit in order, and only then
 * moves every affected actuator through AssignToActuatorGroup. The pairing screen then highlights
 * unpaired actuators of the same kind, and CompletePair gives the chosen ones a new shared PairNo.
 */
using Prism.Commands;
using Prism.Mvvm;
using RselAxesSetting.Communication;
using RselAxesSetting.Definition;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using RselAxesSetting.Properties;
using Prism.Interactivity.InteractionRequest;

namespace RselAxesSetting.ViewModels
{
    public class ActuatorViewModel : BindableBase
    {
        #region Properties
        /// <summary>
        /// Connection data this view model was built from; group, axis, driver unit and kind values
        /// are read from it on demand rather than copied.
        /// </summary>
        internal Actuator ActuatorModel { get; }

        private string _name;
        public virtual string Name
        {
            get => _name;
            protected set => SetProperty(ref _name, value);
        }

        private ActuatorKind _kind;
        public virtual ActuatorKind Kind
        {
            get => _kind;
            protected set => SetProperty(ref _kind, value);
        }

        /// <summary>
        /// Starts true so that ResetPairNo, which ConstructCommon calls, runs before the model's
        /// own value is applied.
        /// </summary>
        public bool IsPairChangeable { get; internal set; } = true;

        private int? _pairNo;
        public int? PairNo
        {
            get => _pairNo;
            // When pairing is locked, moves between null and a value are ignored in both
            // directions, so a locked actuator stays paired or unpaired; a change from one
            // non-null number to another still goes through.
            protected set
            {
                if (!IsPairChangeable)
                {
                    if (PairNo != null && value == null) { return; }
                    if (PairNo == null && value != null) { return; }
                }

                // Name is virtual, so Name is raised as well; bindings re-read it in case a
                // subclass shows the pair in the name.
                if (SetProperty(ref _pairNo, value))
                {
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }

        /// <summary>
        /// Other actuators of the same Kind that share this one's non-null PairNo; empty while
        /// PairNo is null. It is re-evaluated on each enumeration, so callers that change pairs or
        /// slots while iterating take a ToList copy first.
        /// </summary>
        public IEnumerable<ActuatorViewModel> PairActuators => _actuatorsSource
            .Where(actuator => PairNo != null && this != actuator
                                && Kind == actuator?.Kind
                                && PairNo == actuator?.PairNo);

        /// <summary>
        /// Position inside the pair. IsEnableAssign uses it to decide which pair members go below
        /// and which go above the dropped actuator.
        /// </summary>
        private int? _orderInPair;
        public virtual int? OrderInPair
        {
            get => _orderInPair;
            protected set => SetProperty(ref _orderInPair, value);
        }

        /// <summary>
        /// 他に対が作成されているかどうか
        /// </summary>
        public bool IsExistOtherPair
        {
            get
            {
                // Synchro and MultiSlider actuators report true without looking at the other
                // actuators.
                if (ActuatorModel.ActuatorKindType == ActuatorKind.Synchro || ActuatorModel.ActuatorKindType == ActuatorKind.MultiSlider) { return true; }

                // For other kinds, true only when this actuator is paired and some same-kind
                // actuator holds a different non-null pair number.
                return PairNo != null
                            && _actuatorsSource.Any(actuator =>
                                {
                                    return actuator != null
                                            && actuator.Kind == this.Kind
                                            && actuator.PairNo != null && actuator.PairNo != this.PairNo;
                                });
            }
        }

        /// <summary>
        /// In the designer a relative path to the placeholder image is used, and at run time a pack
        /// URI into the application resources; a model image path replaces it in ConstructCommon.
        /// </summary>
        private ImageSource _source = new BitmapImage(new Uri(((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue
                                                                ? ".." : "pack://application:,,,") + "/Resources/NoImage100x61.png", UriKind.RelativeOrAbsolute));
        public ImageSource Source
        {
            get => _source;
            protected set => SetProperty(ref _source, value);
        }

        /// <summary>
        /// Raised by SetHightlightedActuator when no actuators are left to pair, so the view can
        /// close the pair selection window.
        /// </summary>
        public InteractionRequest<Notification> PairSelectViewCloseRequest { get; } = new InteractionRequest<Notification>();
        #endregion Properties

        #region Constructor
        /// <summary>
        /// Takes its driver unit, group and actuator collections from the main view model, so group
        /// assignment and IsMultiGroup are available.
        /// </summary>
        public ActuatorViewModel(Actuator actuatorModel, MainViewModel mainViewModel)
        {
            this.ActuatorModel = actuatorModel;
            this._mainViewModel = mainViewModel;
            this._driverUnitsSource = _mainViewModel.DriverUnitsSource;
            this._actuatorGroupsSource = _mainViewModel.ActuatorGroupsSource;
            this._actuatorsSource = _mainViewModel.ActuatorsSource;

            ConstructCommon();
        }

        /// <summary>
        /// Without a main view model the group collection stays null; the null-conditional checks
        /// in AssignToActuatorGroup then skip every group slot, so AssignedGroupNo stays null.
        /// </summary>
        public ActuatorViewModel(Actuator actuatorModel, ObservableCollection<DriverUnitViewModel> driverUnitsSource, ObservableCollection<ActuatorViewModel> actuatorsSource)
        {
            this.ActuatorModel = actuatorModel;
            this._driverUnitsSource = driverUnitsSource;
            this._actuatorsSource = actuatorsSource;

            ConstructCommon();
        }

        /// <summary>
        /// Shared setup for both constructors. It must run after the collections are set, because
        /// it writes into the driver unit and group slots.
        /// </summary>
        private void ConstructCommon()
        {
            this.Name = ActuatorModel.ActuatorTypeName;
            // Runs before IsPairChangeable is read from the model, so a subclass override that
            // sets PairNo is not blocked by a locked state.
            ResetPairNo();
            IsPairChangeable = ActuatorModel.IsPairChangeable;

            if (!string.IsNullOrEmpty(ActuatorModel.ActuatorImageFilePath))
            {
                // A bad image path only logs a warning and keeps the placeholder image.
                try
                {
                    BitmapImage bImg = new BitmapImage(new Uri(ActuatorModel.ActuatorImageFilePath, UriKind.RelativeOrAbsolute));
                    Source = bImg;
                }
                catch
                {
                    Common.Logger.GetLogger().Warn(string.Format("Can't load image: {0}", ActuatorModel.ActuatorImageFilePath));
                }
            }

            DragStartCommand = new DelegateCommand<bool?>(ExecuteDragStartCommand, CanExecuteDragStartCommand);
            DropCommand = new DelegateCommand<DropInfo>(ExecuteDropCommand);
            PairSettingCommand = new DelegateCommand(ExecutePairSettingCommand);
            ReleaseActuatorCommand = new DelegateCommand(ExecuteReleaseActuatorCommand, CanExecuteReleaseActuatorCommand);
            // Only the CanExecute part matters here; the command does nothing when run and is used
            // only to decide whether the context menu may open.
            ContextMenuOpeningCommand = new DelegateCommand<bool?>(isLogicalActuator => { }, CanContextMenuOpen);
            PairSelectCommand = new DelegateCommand(ExecutePairSelectCommand, CanExecutePairSelectCommand);

            if (this._mainViewModel != null)
            {
                // Forwards the main view model's IsMultiGroup change, since this class's
                // IsMultiGroup reads straight through to it.
                this._mainViewModel.PropertyChanged += (sedner, e) =>
                    {
                        if (e.PropertyName == nameof(MainViewModel.IsMultiGroup))
                        {
                            RaisePropertyChanged(nameof(IsMultiGroup));
                        }
                    };
            }
            if (this._actuatorsSource != null)
            {
                // Any add or remove in the shared actuator list can change whether another pair
                // exists, so IsExistOtherPair is raised, and each actuator's PairNo changes are
                // routed to the same notification.
                this._actuatorsSource.CollectionChanged += (sender, e) =>
                    {
                        RaisePropertyChanged(nameof(IsExistOtherPair));

                        PropertyChangedEventHandler onPairNoChanged = (sender2, e2) =>
                        {
                            if (e2.PropertyName == nameof(PairNo))
                            {
                                RaisePropertyChanged(nameof(IsExistOtherPair));
                            }
                        };

                        this._actuatorsSource.Where(actuator => actuator != null)
                                                .ToList()
                                                .ForEach(actuator => actuator.PropertyChanged -= onPairNoChanged);

                        this._actuatorsSource.Where(actuator => actuator != null)
                                                .ToList()
                                                .ForEach(actuator => actuator.PropertyChanged += onPairNoChanged);
                    };
            }

            // Puts this instance in its driver unit slot, using the model's unit number and axis
            // number directly as indexes.
            this._driverUnitsSource[DriverUnitNo].ActuatorsSource[DriverUnitActuatorNo] = this;
            // Last step, so the driver unit slot is filled before any group assignment that might
            // swap out other actuators.
            this.ReassignToActuatorGroup();
        }

        private MainViewModel _mainViewModel;

        /// <summary>
        /// ActuatorKindによってクラスを振り分けて作成するメソッド
        /// </summary>
        /// <param name="actuatorModel">Actuatorの接続情報</param>
        /// <param name="mainViewModel">親となるMainViewModel</param>
        /// <returns></returns>
        internal static ActuatorViewModel Create(Actuator actuatorModel, MainViewModel mainViewModel)
        {
            // Picks the subclass that matches the model's kind; any kind not listed gets this base
            // class.
            switch (actuatorModel.ActuatorKindType)
            {
                case ActuatorKind.WristUnit:
                    return new ActuatorWristUnitViewModel(actuatorModel, mainViewModel);
                case ActuatorKind.Robot:
                    return new ActuatorRobotViewModel(actuatorModel, mainViewModel);
                case ActuatorKind.Synchro:
                    return new ActuatorSynchroViewModel(actuatorModel, mainViewModel);
                case ActuatorKind.MultiSlider:
                    return new ActuatorMultiSliderViewModel(actuatorModel, mainViewModel);
                default:
                    return new ActuatorViewModel(actuatorModel, mainViewModel);
            }
        }

        /// <summary>
        /// Same dispatch as the other Create, for callers without a main view model and therefore
        /// without group slots.
        /// </summary>
        internal static ActuatorViewModel Create(Actuator actuatorModel, ObservableCollection<DriverUnitViewModel> driverUnitsSource, ObservableCollection<ActuatorViewModel> actuatorsSource)
        {
            switch (actuatorModel.ActuatorKindType)
            {
                case ActuatorKind.WristUnit:
                    return new ActuatorWristUnitViewModel(actuatorModel, driverUnitsSource, actuatorsSource);
                case ActuatorKind.Robot:
                    return new ActuatorRobotViewModel(actuatorModel, driverUnitsSource, actuatorsSource);
                case ActuatorKind.Synchro:
                    return new ActuatorSynchroViewModel(actuatorModel, driverUnitsSource, actuatorsSource);
                case ActuatorKind.MultiSlider:
                    return new ActuatorMultiSliderViewModel(actuatorModel, driverUnitsSource, actuatorsSource);
                default:
                    return new ActuatorViewModel(actuatorModel, driverUnitsSource, actuatorsSource);
            }
        }

        /// <summary>
        /// The base version clears the pair; subclasses can override it to set their own starting
        /// pair during construction.
        /// </summary>
        internal virtual void ResetPairNo()
        {
            PairNo = null;
        }
        #endregion Construcor

        #region Actuator Pair
        /// <summary>
        /// Silently ignored for actuators whose pairing is locked.
        /// </summary>
        internal void SetPairNo(int? pairNo)
        {
            if (IsPairChangeable)
            {
                PairNo = pairNo;
            }
        }
        #endregion Actuator Pair

        #region Actuator Group
        /// <summary>
        /// Shared with the main view model and the other actuators, so writes here change what
        /// every actuator sees.
        /// </summary>
        private ObservableCollection<DriverUnitViewModel> _driverUnitsSource { get; }
        protected ObservableCollection<ActuatorGroupViewModel> _actuatorGroupsSource { get; }
        protected ObservableCollection<ActuatorViewModel> _actuatorsSource { get; }

        public int DriverUnitNo => ActuatorModel.DriverUnitNo;       // Actuator使用するドライバーユニット番号
        public int DriverUnitActuatorNo => ActuatorModel.DriverUnitAxisNo; // ドライバーユニットで使用するActuator番号

        /// <summary>
        /// False when there is no main view model.
        /// </summary>
        public bool IsMultiGroup => _mainViewModel?.IsMultiGroup ?? false;

        private int? _assignedGroupNo;
        public int? AssignedGroupNo
        {
            get => _assignedGroupNo;
            private set => SetProperty(ref _assignedGroupNo, value);
        }

        private int? _assignedActuatorNo;
        public int? AssignedActuatorNo
        {
            get => _assignedActuatorNo;
            private set => SetProperty(ref _assignedActuatorNo, value);
        }

        /// <summary>
        /// ローカルActuatorファイルなら、現在設定されている値を使用して、論理Actuatorに再割り当てする
        /// ローカルActuatorファイルでないなら、アクチュエータグループが無ければ、新規作成を行ってから，物理Actuatorを論理Actuatorに割り当てる
        /// </summary>
        internal void ReassignToActuatorGroup()
        {
            // The model stores 1-based group and axis numbers with 0 meaning unassigned. For
            // example GroupNo 2 and GroupAxisNo 3 become slot [1][2], and GroupNo 0 becomes null.
            int? groupNo = ((ActuatorModel.GroupNo == 0) ? (int?)null : (ActuatorModel.GroupNo - 1));
            int? actuatorNo = ((ActuatorModel.GroupAxisNo == 0) ? (int?)null : (ActuatorModel.GroupAxisNo - 1));

            AssignToActuatorGroup(groupNo, actuatorNo);
        }

        /// <summary>
        /// True when the slot held now differs from the 1-based slot stored in the model, using the
        /// same 0-means-null conversion as ReassignToActuatorGroup.
        /// </summary>
        internal bool IsChangeAssign()
        {
            return AssignedGroupNo != ((ActuatorModel.GroupNo == 0) ? (int?)null : (ActuatorModel.GroupNo - 1))
                    || AssignedActuatorNo != ((ActuatorModel.GroupAxisNo == 0) ? (int?)null : (ActuatorModel.GroupAxisNo - 1));
        }

        /// <summary>
        /// 論理アクチュエータへの物理アクチュエータの割り当て
        /// </summary>
        /// <param name="assignedGroupNo">新しく指定される論理アクチュエータの配列番号</param>
        /// <param name="assignedActuatorNo">新しく指定される物理アクチュエータの配列番号</param>
        internal void AssignToActuatorGroup(int? assignedGroupNo, int? assignedActuatorNo, bool isReleasePair = true)
        {
            // 現在の割り当てを解除する
            if (AssignedGroupNo != null && _actuatorGroupsSource?.ElementAt(AssignedGroupNo.Value) != null)
            {
                // Clears the slot this actuator held before, before anything else is placed.
                _actuatorGroupsSource[AssignedGroupNo.Value].ActuatorsSource[AssignedActuatorNo.Value] = null;
                
                // 対で紐づく単独のアクチュエータの割り当てを解除する(単独のアクチュエータでは処理が重複する可能性があります)
                if (isReleasePair)
                {
                    // Pair members are unassigned with isReleasePair false, so they do not try to
                    // release this actuator again and the recursion ends after one level.
                    PairActuators.ToList()
                                    .ForEach(pair => pair.AssignToActuatorGroup(null, null, isReleasePair: false));
                }
            }

            // 指定された論理アクチュエータへ物理アクチュエータを割り当てる
            if (assignedGroupNo != null && _actuatorGroupsSource?.ElementAt(assignedGroupNo.Value) != null)
            {
                // Slot fields are set before the occupant is displaced, so the occupant's own
                // release clears its old slot and not this one.
                AssignedGroupNo = assignedGroupNo;
                AssignedActuatorNo = assignedActuatorNo;
                var exchange = _actuatorGroupsSource[AssignedGroupNo.Value].ActuatorsSource[AssignedActuatorNo.Value];
                // Any actuator already in the target slot is unassigned first, together with its
                // pair when isReleasePair is true, so a slot never holds two actuators.
                exchange?.AssignToActuatorGroup(null, null, isReleasePair);
                _actuatorGroupsSource[AssignedGroupNo.Value].ActuatorsSource[AssignedActuatorNo.Value] = this;
            }
            else
            {
                // A null or missing target group leaves this actuator unassigned, after its old
                // slot has been cleared above.
                AssignedActuatorNo = AssignedGroupNo = null;
            }
        }

        /// <summary>
        /// Also tells the main view model, so views that depend on the assignments can refresh.
        /// </summary>
        internal virtual void ReleaseAssign()
        {
            AssignToActuatorGroup(null, null);
            _mainViewModel?.NotifyReleaseAssign();
        }

        /// <summary>
        /// Only clears the pair number; group slots are not touched.
        /// </summary>
        internal virtual void ReleasePair()
        {
            if (IsPairChangeable)
            {
                PairNo = null;
            }
        }
        #endregion Actuator Group

        #region Dragstart/Drop to Group
        /// <summary>
        /// Builds a copy of the current group slots in which this actuator, its pair, the actuator
        /// in the drop slot and that actuator's pair are left out. Their slots therefore count as
        /// free while the new layout is planned.
        /// </summary>
        protected virtual ActuatorViewModel[][] GetAssignStatus(int dropGroupNo, int dropActuatorNo)
        {
            ///// STEP1: 必要なロジカルアクチュエータ情報を並び替える
            List<ActuatorViewModel> targetActuators = new List<ActuatorViewModel>() { this };
            targetActuators.AddRange(this.PairActuators);

            // The drop slot's current occupant is read before any change, so it can be moved
            // together with its own pair.
            ActuatorViewModel exchangeTarget = this._actuatorGroupsSource[dropGroupNo].ActuatorsSource[dropActuatorNo];
            if (exchangeTarget != null)
            {
                targetActuators.Add(exchangeTarget);
                targetActuators.AddRange(exchangeTarget.PairActuators);
            }

            ///// STEP2: 再割り当てを実施した時の、各アクチュエータの割り当て状況を作成する
            // 割り当てられているアクチュエータの配列作成
            ActuatorViewModel[][] status = new ActuatorViewModel[StaticConstants.ActuatorGroupNum][] { new ActuatorViewModel[StaticConstants.ActuatorNum], new ActuatorViewModel[StaticConstants.ActuatorNum] };
            for (int gi = 0; gi < StaticConstants.ActuatorGroupNum; gi++)
            {
                // The loop also stops at a null group entry, leaving that row of the status empty.
                for (int ai = 0; _actuatorGroupsSource[gi] != null && ai < StaticConstants.ActuatorNum; ai++)
                {
                    ActuatorViewModel actu = _actuatorGroupsSource[gi].ActuatorsSource[ai];
                    if (actu != null && !targetActuators.Contains(actu))
                    {
                        status[gi][ai] = actu;
                    }
                }
            }

            return status;
        }

        /// <summary>
        /// Actuatorの保持状況から、新規にAssignを行うことが可能であるかを判定する
        /// </summary>
        /// <param name="assignedStatus">GetAssignStatusで取得した割り当て状況</param>
        /// <returns>割り当てに失敗した要因をAssignSwapResultで返却、割り当て可能であればAssignSwapResult.OK</returns>
        protected virtual AssignSwapResult IsEnableAssign(ActuatorViewModel dropTargetViewModel, int dropGroupNo, int dropActuatorNo, ref ActuatorViewModel[][] assignedStatus)
        {
            // 割り当て先のActuatorが割り当て解除できない(MultiSlider設定中)は割り当て不可
            if (dropTargetViewModel != null && !dropTargetViewModel.CanExecuteReleaseActuatorCommand())
            {
                // The actuator in the drop slot refuses to be released, so it cannot be
                // overwritten.
                return AssignSwapResult.DisableOverrideAssign;
            }

            // Only the drop group's row is changed; the other rows stay as GetAssignStatus built
            // them.
            assignedStatus[dropGroupNo][dropActuatorNo] = this;

            // ペアになっているActuator
            {
                // 下側
                var orderbyOtherPair = this.PairActuators.Where(pair => pair.OrderInPair < this.OrderInPair)
                                                            .OrderByDescending(pair => pair.OrderInPair);
                // Members that come before this one are placed from the nearest order downwards,
                // so their order is kept going down from the drop slot.
                foreach (ActuatorViewModel actuator in orderbyOtherPair)
                {
                    bool is_assigned = false;
                    for (int ai = dropActuatorNo - 1; ai >= 0; ai--)
                    {
                        if (assignedStatus[dropGroupNo][ai] == null)
                        {
                            assignedStatus[dropGroupNo][ai] = actuator;
                            is_assigned = true;
                            break;
                        }
                    }

                    if (!is_assigned)
                    {
                        // No free slot below the drop slot for a member that must come earlier.
                        return AssignSwapResult.DisableAssignYoungActuator;
                    }
                }

                // 上側
                var orderbyOtherPair2 = this.PairActuators.Where(pair => this.OrderInPair < pair.OrderInPair)
                                                            .OrderBy(pair => pair.OrderInPair);
                // Members that come after this one are placed the same way, going upward from the
                // drop slot.
                foreach (ActuatorViewModel actuator in orderbyOtherPair2)
                {
                    bool is_assigned = false;
                    for (int ai = dropActuatorNo + 1; ai < StaticConstants.ActuatorNum; ai++)
                    {
                        if (assignedStatus[dropGroupNo][ai] == null)
                        {
                            assignedStatus[dropGroupNo][ai] = actuator;
                            is_assigned = true;
                            break;
                        }
                    }

                    if (!is_assigned)
                    {
                        // No free slot above the drop slot for a member that must come later.
                        return AssignSwapResult.DisableAssignElderActuator;
                    }
                }
            }

            return AssignSwapResult.OK;
        }

        /// <summary>
        /// Checks a move inside the current group by listing the planned slot of this actuator and
        /// its pair members in today's slot order. This actuator moves to the drop slot, a pair
        /// member in the drop slot moves to this actuator's old slot, and the others stay put. The
        /// move is allowed only if that list stays ascending.
        /// </summary>
        protected virtual AssignSwapResult IsEnableSwapInSameGroup(int dropGroupNo, int dropActuatorNo)
        {
            ActuatorViewModel swapActuator = this._actuatorGroupsSource[dropGroupNo]?.ActuatorsSource[dropActuatorNo];
            int? swapActuatorNo = this.AssignedActuatorNo;
            // The list follows the group's current slot order. For example, with this actuator in
            // slot 1 and its pair member in slot 2, a drop on empty slot 3 gives [3, 2].
            int?[] newActuatorNo = this._actuatorGroupsSource[dropGroupNo].ActuatorsSource
                .Where(actu => actu == this || this.PairActuators.Contains(actu))
                .Select(actu => actu != this ? ((actu != swapActuator) ? actu.AssignedActuatorNo : swapActuatorNo)
                                            : dropActuatorNo)
                .ToArray();

            // 何も変更がない場合
            if (newActuatorNo.SequenceEqual(newActuatorNo.OrderBy(n => n)))
            {
                return AssignSwapResult.OK;
            }

            // swapActuatorが割り当てられている場所より下にDrag元のActuatorをDropした場合
            int dragPosition = Array.IndexOf(newActuatorNo, dropActuatorNo) + 1;
            for (; dragPosition < newActuatorNo.Length; dragPosition++)
            {
                int? dragLastActuatorNo = newActuatorNo[dragPosition];
                int dropPosition = dropActuatorNo;
                if (dragLastActuatorNo < dropPosition)
                {
                    return AssignSwapResult.DisableSwapDragSourceLow;
                }
            }

            // 上記以外の場合は、明らかに、サイズが大きくなっているため
            return AssignSwapResult.DisableSwapDragSourceHigh;
        }

        /// <summary>
        /// 再割り当てが可能であるかを判定して、再割り当てを実施する
        /// </summary>
        /// <param name="dropGroupNo">このActuatorをDropしようとしているActuatorGroupNo</param>
        /// <param name="dropActuatorNo">このActuatorをDropしようとしているActuatorNo</param>
        /// <returns>DragDropの結果処理を行うStatus</returns>
        protected virtual Tuple<AssignSwapResult, int> TryAssign(ActuatorViewModel dropTargetViewModel, int dropGroupNo, int dropActuatorNo)
        {
            ActuatorViewModel[][] assignedStatus = GetAssignStatus(dropGroupNo, dropActuatorNo);
            AssignSwapResult result = IsEnableAssign(dropTargetViewModel, dropGroupNo, dropActuatorNo, ref assignedStatus);
            switch (result)
            {
                case AssignSwapResult.OK:
                    AssignToActuatorGroup(dropGroupNo, dropActuatorNo);
                    foreach (ActuatorViewModel pair in this.PairActuators)
                    {
                        pair.AssignToActuatorGroup(dropGroupNo, Array.IndexOf(assignedStatus[dropGroupNo], pair));
                    }
                    break;
                default:
                    break;
            }
            return new Tuple<AssignSwapResult,int>(result, dropActuatorNo + 1);
        }

        /// <summary>
        /// Swaps this actuator with the one in the drop slot of the same group. Both moves are
        /// checked before either one is made, and the second number returned is the value placed
        /// into the status message.
        /// </summary>
        protected Tuple<AssignSwapResult, int> TrySwapInGroup(int dropGroupNo, int dropActuatorNo)
        {

            // ワイトユニットの選択したペアのスロットが選択したワイトユニットより大きければ大きい方の値を抽出
            int maxIndex = this.PairActuators.FirstOrDefault()?.AssignedActuatorNo + 1 ?? 0;

            // ワイトユニットの親に設定しようとしたスロットのアクチュエーターを保持します
            ActuatorViewModel swapActuator = this._actuatorGroupsSource[dropGroupNo]?.ActuatorsSource[dropActuatorNo];
            // The original slot is saved because AssignToActuatorGroup below overwrites it, and
            // the swapped actuator must move into it.
            int? currentGroupNo = this.AssignedGroupNo;
            int? currentActuatorNo = this.AssignedActuatorNo;

            if (swapActuator != null && !swapActuator.CanExecuteReleaseActuatorCommand())
            {
                return new Tuple<AssignSwapResult, int>(AssignSwapResult.DisableSwapDuringGroup, maxIndex);
            }

            // 同一グループ内で移動を行う場合のために、実際に替える前に各アクチュエータの割り当て順で判定する
            AssignSwapResult result = IsEnableSwapInSameGroup(dropGroupNo, dropActuatorNo);
            if (result != AssignSwapResult.OK)
            {
                return new Tuple<AssignSwapResult, int>(GetSwapInGroupResult(result), maxIndex);
            }

            // ワイドユニットの替えるスロットのアクチュエーターが割り当てられているかを確認　さらに割り当てできるかを判定します
            if (swapActuator != null)
            {
                // Checks the reverse move too: the drop slot's occupant going to this actuator's
                // slot. Its failures are renamed to the drop target variants so that the message
                // matches what the user dragged.
                result = swapActuator.IsEnableSwapInSameGroup(AssignedGroupNo.Value, AssignedActuatorNo.Value);
                if (result == AssignSwapResult.DisableSwapDragSourceLow)
                {
                    // dragとdropの対象が入れ替わってエラー発生
                    return new Tuple<AssignSwapResult, int>(swapActuator.GetSwapInGroupResult(AssignSwapResult.DisableSwapDropTargetLow), maxIndex);
                }
                else if (result == AssignSwapResult.DisableSwapDragSourceHigh)
                {
                    // dragとdropの対象が入れ替わってエラー発生
                    return new Tuple<AssignSwapResult, int>(swapActuator.GetSwapInGroupResult(AssignSwapResult.DisableSwapDropTargetHigh), maxIndex);
                }
            }

            // 上記までのチェックを実施して問題がなければ、入れ替えを行う
            AssignToActuatorGroup(dropGroupNo, dropActuatorNo, isReleasePair: false);
            // The occupant was cleared when this actuator took the drop slot, and is now put in
            // the slot this actuator left.
            swapActuator?.AssignToActuatorGroup(currentGroupNo, currentActuatorNo, isReleasePair: false);

            return new Tuple<AssignSwapResult, int>(AssignSwapResult.OK, 0);
        }

        /// <summary>
        /// グループ内の入れ替え時の結果はそのまま返却します
        /// </summary>
        /// <param name="result">入れ替え時のパターン</param>
        /// <returns>入れ替え時のパターン</returns>
        protected virtual AssignSwapResult GetSwapInGroupResult(AssignSwapResult result)
        {
            return result;
        }

        /// <summary>
        /// グループ外のグループ動作中スイングを除く、入替えが可能であるかを判定して、入れ替えを実施する
        /// </summary>
        /// <param name="dropGroupNo">このActuatorをDropしようとしているActuatorGroupNo</param>
        /// <param name="dropActuatorNo">このActuatorをDropしようとしているActuatorNo</param>
        /// <returns>DragDropの結果処理を行うStatus</returns>
        protected Tuple<AssignSwapResult, int> TrySwapDuringGroup(ActuatorViewModel dropTargetViewModel, int dropGroupNo, int dropActuatorNo)
        {
            // 各アクチュエータのオーダー番号を修正する(元々のロジカルActuatorでOrderingされている前提)
            foreach (var dragMultiActuator in this._actuatorsSource.Where(actuator => actuator?.Kind == ActuatorKind.MultiSlider &&　actuator.AssignedGroupNo != null))
            {
                var OrderActuators = this._actuatorGroupsSource[dragMultiActuator.AssignedGroupNo.Value].ActuatorsSource.Where(actuator => actuator == dragMultiActuator || dragMultiActuator.PairActuators.Contains(actuator)).ToList();
                for (int i = 0; i < OrderActuators.Count(); i++)
                {
                    OrderActuators[i].OrderInPair = i;
                }
            }

            // ワイドユニットの親に設定しようとしたスロットのアクチュエーターを保持します
            ActuatorViewModel swapActuator = this._actuatorGroupsSource[dropGroupNo]?.ActuatorsSource[dropActuatorNo];
            int? currentGroupNo = this.AssignedGroupNo;
            int? currentActuatorNo = this.AssignedActuatorNo;

            // 割り当て状況を生成し, 再割り当ての可能な状況かを判定する
            ActuatorViewModel[][] assignedStatus = GetAssignStatus(dropGroupNo, dropActuatorNo);
            AssignSwapResult result = IsEnableAssign(dropTargetViewModel, dropGroupNo, dropActuatorNo, ref assignedStatus);
            if (result != AssignSwapResult.OK)
            {
                return new Tuple<AssignSwapResult, int>(
                            (result == AssignSwapResult.DisableOverrideAssign)
                                ? AssignSwapResult.DisableSwapDuringGroup
                                : result,
                            dropActuatorNo + 1);
            }

            // 先にスロットのアクチュエーターの割り当て状況の確認を行って
            if (swapActuator != null)
            {
                // The displaced actuator is planned into this actuator's old slot with this
                // actuator as its drop target. Any failure is reported as a single error showing
                // the group number 1-based.
                result = swapActuator.IsEnableAssign(this, currentGroupNo.Value, currentActuatorNo.Value, ref assignedStatus);
                if (result != AssignSwapResult.OK)
                {
                    return new Tuple<AssignSwapResult, int>(AssignSwapResult.DisableSwapDropTargetError, AssignedGroupNo.Value + 1);
                }
            }

            // 両方のアクチュエータに対して、再割り当てが可能であるなら、実際に再割り当てを行う
            AssignToActuatorGroup(dropGroupNo, dropActuatorNo);
            foreach (var pair in this.PairActuators)
            {
                pair.AssignToActuatorGroup(dropGroupNo, Array.IndexOf(assignedStatus[dropGroupNo], pair));
            }
            if (swapActuator != null)
            {
                // The displaced actuator and its pair are moved into this actuator's old group,
                // using the slots planned for them in that row.
                swapActuator.AssignToActuatorGroup(currentGroupNo, currentActuatorNo);
                foreach (var pair in swapActuator.PairActuators)
                {
                    pair.AssignToActuatorGroup(currentGroupNo, Array.IndexOf(assignedStatus[currentGroupNo.Value], pair));
                }
            }

            return new Tuple<AssignSwapResult, int>(AssignSwapResult.OK, 0);
        }

        /// <summary>
        /// Format strings for each failure result that has a message; {0} is filled with the second
        /// value of the result tuple. Results without an entry show no status.
        /// </summary>
        private static Dictionary<AssignSwapResult, string> _statusMessage = new Dictionary<AssignSwapResult, string>()
        {
            {AssignSwapResult.DisableAssignElderActuator,       Resources.ErrStatusSmallerThanDrop},
            {AssignSwapResult.DisableAssignYoungActuator,       Resources.ErrStatusLargerThanDrop},
            {AssignSwapResult.DisableAssignToGroup2,            Resources.ErrStatusRobotToGroup1},
            {AssignSwapResult.DisableOverrideAssign,            Resources.ErrStatusRobotAssign},
            {AssignSwapResult.DisableSwapDragSourceLow_WristUnit,   Resources.ErrStatusSmallerThanT},
            {AssignSwapResult.DisableSwapDragSourceHigh_WristUnit,  Resources.ErrStatusLargerThanB},
            {AssignSwapResult.DisableSwapDropTargetLow_WristUnit,   Resources.ErrStatusBSmallerThanT},
            {AssignSwapResult.DisableSwapDropTargetHight_WristUnit, Resources.ErrStatusTLargerThanB},
            {AssignSwapResult.DisableSwapDuringGroup,           Resources.ErrStatusRobotReplace},
            {AssignSwapResult.DisableSwapDragSourceLow_Synchro,   Resources.ErrStatusSmallerThanS},
            {AssignSwapResult.DisableSwapDragSourceHigh_Synchro,  Resources.ErrStatusLargerThanM},
            {AssignSwapResult.DisableSwapDropTargetLow_Synchro,   Resources.ErrStatusMSmallerThanS},
            {AssignSwapResult.DisableSwapDropTargetHight_Synchro, Resources.ErrStatusSLargerThanM},
            {AssignSwapResult.DisableSwapDropTargetError,           Resources.ErrStatusGroupAssign},
        };
        #endregion Drag to DropTarget

        #region Command
        /// <summary>
        /// DragDropControlManagerでDropされたときに受け渡すデータをまとめたクラス
        /// </summary>
        public class DropInfo
        {
            public bool IsLogicalActuator { get; internal set; }
            public ActuatorViewModel DropTargetViewModel { get; internal set; }
            public int? DropGroupNo { get; internal set; }
            public int? DropActuatorNo { get; internal set; }
            public bool IsSuccess { get; internal set; }
        }


        public DelegateCommand<bool?> DragStartCommand { get; private set; }
        public DelegateCommand<DropInfo> DropCommand { get; private set; }
        public DelegateCommand PairSettingCommand { get; private set; }
        public DelegateCommand ReleaseActuatorCommand { get; private set; }
        public DelegateCommand<bool?> ContextMenuOpeningCommand { get; private set; }

        /// <summary>
        /// Dragging is refused while the main view shows the first boot screen; without a main view
        /// model it is allowed.
        /// </summary>
        protected virtual bool CanExecuteDragStartCommand(bool? isLogialActuator)
        {
            // 初期表示の際にDrag操作を行わないように制御
            if (_mainViewModel?.Kind == MainViewKind.FirstBootView)
            {
                Common.Logger.GetLogger().Info("Drag cancel, because of First Boot Screen.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only logs the drag; group and axis are shown 1-based.
        /// </summary>
        protected virtual void ExecuteDragStartCommand(bool? isLogialActuator)
        {
            // ログ出力など最低限の操作
            if (isLogialActuator == false)
            {
                Common.Logger.GetLogger().Info(string.Format("Drag Pysical Actuator: Unit{0} Drv{1} {2}", DriverUnitNo, DriverUnitActuatorNo, Name));
            }
            else if (isLogialActuator == true)
            {
                Common.Logger.GetLogger().Info(string.Format("Drag Logical Actuator: Group{0} Axis{1} {2}", AssignedGroupNo + 1, AssignedActuatorNo + 1, Name));
            }
        }

        /// <summary>
        /// Chooses the action from the drag source and drop place: from a physical list it is
        /// TryAssign; from a group slot, a drop outside any group releases the assignment, a drop
        /// in the same group swaps in place, and a drop in another group swaps across groups.
        /// </summary>
        private void ExecuteDropCommand(DropInfo dropInfo)
        {
            Tuple< AssignSwapResult, int> result = new Tuple<AssignSwapResult, int>(AssignSwapResult.OK, 0);

            // 物理アクチュエータからの再割り当てする場合
            if (!dropInfo.IsLogicalActuator)
            {
                Common.Logger.GetLogger().Info(string.Format("Drop to Group{0} Axis{1}", dropInfo.DropGroupNo + 1, dropInfo.DropActuatorNo + 1));

                // DropGroupNo and DropActuatorNo must be set for a physical drop, because their
                // values are read without a null check.
                result = TryAssign(dropInfo.DropTargetViewModel, dropInfo.DropGroupNo.Value, dropInfo.DropActuatorNo.Value);
            }
            // 論理アクチュエータからの再割り当て
            else
            {
                // この部分から，グループ外判定かどうか
                if (dropInfo.DropGroupNo == null) // アクチュエータグループ外の場所にドロップする場合
                {
                    ReleaseAssign();
                }
                else if (dropInfo.DropGroupNo == AssignedGroupNo)     // 同グループ内のスワップ
                {
                    Common.Logger.GetLogger().Info(string.Format("Swap to Group{0} Axis{1}", dropInfo.DropGroupNo + 1, dropInfo.DropActuatorNo + 1));
                    result = TrySwapInGroup(dropInfo.DropGroupNo.Value, dropInfo.DropActuatorNo.Value);
                }
                else     // 別グループ、ドロップ先がnullでない
                {
                    Common.Logger.GetLogger().Info(string.Format("Swap to Group{0} Axis{1}", dropInfo.DropGroupNo + 1, dropInfo.DropActuatorNo + 1));
                    result = TrySwapDuringGroup(dropInfo.DropTargetViewModel, dropInfo.DropGroupNo.Value, dropInfo.DropActuatorNo.Value);
                }
            }

            // DragDrop処理が成功したとき、失敗したときの処理
            if (result.Item1 == AssignSwapResult.OK || result.Item1 == AssignSwapResult.NoChange)
            {
                if (result.Item1 == AssignSwapResult.OK)
                {
                    dropInfo.IsSuccess = true;
                }
            }
            else if (_statusMessage.ContainsKey(result.Item1) && _mainViewModel != null)
            {
                // Shows the message for the failure, filled with the number the try method
                // returned.
                _mainViewModel.Status = string.Format(_statusMessage[result.Item1], result.Item2);
            }
        }

        /// <summary>
        /// ContextMenuの表示制御
        /// </summary>
        /// <param name="isLogicalActuator">ContextMenuが表示されるようなUIContorolがLogicalActuatorかどうか</param>
        /// <returns>ContextMenuを表示するかどうか</returns>
        private bool CanContextMenuOpen(bool? isLogicalActuator)
        {
            if ((_mainViewModel?.Kind == MainViewKind.FirstBootView) && isLogicalActuator == true)
            {
                return false;
            }

            // 物理アクチュエータなら常に表示
            if (isLogicalActuator == false)
            {
                return true;
            }

            return _actuatorsSource.Any(actuator => actuator?.Kind == this.Kind && actuator.IsPairChangeable);
        }

        /// <summary>
        /// Opens pair selection for this actuator's kind through the main view model; does nothing
        /// without one.
        /// </summary>
        private void ExecutePairSettingCommand()
        {
            Common.Logger.GetLogger().Info(string.Format("{0}: Unit{1} Drv{2} {3}", Resources.ContextMenuPairSetting, DriverUnitNo, DriverUnitActuatorNo, Name));
            _mainViewModel?.ShowPairSelectView(this.Kind, true);
        }

        /// <summary>
        /// The base class can always be released; subclasses override this to block releasing,
        /// which also blocks displacing them in a drop.
        /// </summary>
        protected virtual bool CanExecuteReleaseActuatorCommand()
        {
            return true;
        }
        private void ExecuteReleaseActuatorCommand()
        {
            Common.Logger.GetLogger().Info(string.Format("{0}: Group{1} Axis{2} {3}", Resources.ContextMenuRelease, AssignedGroupNo + 1, AssignedActuatorNo + 1, Name));
            ReleaseAssign();
        }
        #endregion Command

        #region Pairing Screen
        /// <summary>
        /// Same-kind actuators that can still take a pair number; this list drives the highlight
        /// and candidate flags on the pairing screen.
        /// </summary>
        protected IEnumerable<ActuatorViewModel> _sameKindActuators
            => _actuatorsSource.Where(actuator => actuator?.Kind == this.Kind);
        protected IEnumerable<ActuatorViewModel> _targetActuators
            => _sameKindActuators.Where(actuator => actuator.IsPairChangeable && actuator.PairNo == null);

        private bool _isHighlight;
        public bool IsHighlight
        {
            get { return _isHighlight; }
            protected set { SetProperty(ref _isHighlight, value); }
        }

        private bool _isCandidate;
        public bool IsCandidate
        {
            get { return _isCandidate; }
            protected set { SetProperty(ref _isCandidate, value); }
        }

        public DelegateCommand PairSelectCommand { get; private set; }

        /// <summary>
        /// 下部の選択対象となっているコンボボックスを選択したときの処理
        /// </summary>
        private bool CanExecutePairSelectCommand()
        {
            return IsCandidate;
        }

        private void ExecutePairSelectCommand()
        {
            SelectPair(this);
        }

        /// <summary>
        /// Clears both flags on every actuator in the shared list, not only on those of this kind.
        /// </summary>
        protected void ResetHighlight()
        {
            this._actuatorsSource.Where(actuator => actuator != null)
                                    .ToList()
                                    .ForEach(actuator => actuator.IsHighlight = actuator.IsCandidate = false);
        }

        /// <summary>
        /// Highlights the first unpaired, changeable actuator of this kind whose OrderInPair is 0,
        /// and marks the other unpaired ones with a non-zero order as candidates. If there is no
        /// such first actuator or no candidate is left, the close request is raised instead.
        /// </summary>
        internal virtual void SetHightlightedActuator()
        {
            // 下にある全てのハイライト部分を削除して始める
            ResetHighlight();

            // ハイライトが1つも当たっていないActuatorをハイライトしてCandidateに入っているものを除去する
            ActuatorViewModel topCandidate = _targetActuators.FirstOrDefault(actuator => actuator.OrderInPair == 0);
            if (topCandidate != null)
            {
                topCandidate.IsHighlight = true;

                var candidates = _targetActuators.Where(actuator => actuator.OrderInPair != 0);
                if (candidates.ToArray().Any())
                {
                    _targetActuators.Where(actuator => actuator.OrderInPair != 0).ToList().ForEach(actuator => actuator.IsCandidate = true);
                    return;
                }
            }

            PairSelectViewCloseRequest.Raise(new Notification());
        }

        /// <summary>
        /// After each pair is completed, the highlight is recomputed, so the screen moves on to the
        /// next unpaired group or closes.
        /// </summary>
        protected virtual void SelectPair(ActuatorViewModel selectedActuator)
        {
            CompletePair(selectedActuator);

            // ペアにする物理アクチュエータの決定後に、割り当てを行う物理アクチュエータが存在するか
            SetHightlightedActuator();
        }

        protected void CompletePair(ActuatorViewModel selectedActuator)
        {
            // 完了しているペアの中で一番大きい値を取得する
            int newPairNo = _sameKindActuators.Where(actuator => actuator.PairNo != null)
                                                .Select(actuator => actuator.PairNo.Value)
                                                .Concat(Enumerable.Range(0, 1))
                                                .Max() + 1;

            // 未登録の同じ物理アクチュエータからフォーカスがあたっているアクチュエータに対して、ペアリング処理を行う
            List<ActuatorViewModel> targetActuators = _targetActuators.Where(actuator => actuator.IsHighlight)
                                                                        .ToList();

            targetActuators.ForEach(actuator => actuator.SetPairNo(newPairNo));

            // 選択した物理アクチュエータもペアリングする
            selectedActuator.SetPairNo(newPairNo);

            // ログに何をペアリングしたかを出力する
            string log = string.Empty;
            targetActuators.Add(selectedActuator);
            // Logs the members sorted by driver unit and axis; the first entry starts the line
            // with the pair number.
            targetActuators.OrderBy(actuator => actuator.DriverUnitNo)
                            .ThenBy(actuator => actuator.DriverUnitActuatorNo)
                            .ToList()
                            .ForEach(actuator => log += (string.IsNullOrEmpty(log) ? string.Format("Pair {0} Completed: ", newPairNo) : ", ") + string.Format("(Unit{0} Drv{1} {2})", actuator.DriverUnitNo, actuator.DriverUnitActuatorNo, actuator.Name));
            Common.Logger.GetLogger().Info(log);
        }
        #endregion Pairing Screen
    }
}
