/*
 * Backs an editor canvas of diagram items and the connectors between them, for programs,
 * user-defined items and subroutines. A constructor picks an edit-area model. InitializeCommon
 * then wraps the model's node and connector collections as Items and Connections, computes nest
 * levels and grid coordinates, and builds the canvas context menu. Selection lives in
 * SelectedItems, and view callbacks pass through a reentrancy flag that widens a partial block
 * into the whole block. Drops, pastes, moves and deletes open an undo transaction on the model
 * before changing it, while selection and dialog requests go out through the event aggregator;
 * OnDispose detaches the handlers that construction attached.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using EventAggregator;
using Common;
using Common.ContextMenu;
using Common.DialogWindow.ViewModels;
using Common.Globalization;
using Common.Properties;
using Common.Helper;
using Infragistics.Undo;
using Fenrorex.Sel.SelFunctionBlock;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Commands;

using SelCommon.Constants;
using SelCommon.Enums;
using SelCommon.Models;
using SelCommon.Views;

using EditArea.Constants;
using EditArea.Models;
using EditArea.Services;
using EditArea.Interfaces;


namespace EditArea.ViewModels
{

    /// <summary>
    /// Provides logic for Edit Area in Assist SEL Program.
    /// </summary>
    public class BaseEditAreaViewModel : BaseViewModel, IEditAreaViewModel
    {
        #region fields
        /// <summary>
        /// Lazy wrappers assigned in buildViewModels. Its CollectionChanged subscriptions force
        /// both at once, so Items and Connections cannot be read before InitializeCommon has run.
        /// </summary>
        protected Lazy<ObservableCollection<ConnectorViewModel>> _connections;
        protected Lazy<ObservableCollection<DiagramItemViewModel>> _items;
        private bool _canEditDiagram = true;
        /// <summary>
        /// Written only through RunningItemViewModel, whose setter applies the value on a later
        /// dispatcher turn.
        /// </summary>
        private DiagramItemViewModel _runningItemViewModel;
        private DiagramItemViewModel _errorItemViewModel;
        /// <summary>
        /// Menu for the canvas itself. CreateContextMenu fills it and UpdateContextMenuEnable
        /// toggles it with the execution mode; per-item menus live on each DiagramItemViewModel.
        /// </summary>
        private ObservableCollection<ContextMenuData> _itemContextMenus = new ObservableCollection<ContextMenuData>();
        private bool _showNavigation = true;
        /// <summary>
        /// Only the IsModified setter writes this, so change notification fires; reads go to the
        /// model instead.
        /// </summary>
        private bool _isModified;
        private InteractionRequest<DialogWindowConfirmation> _showCommentDialogRequest = new InteractionRequest<DialogWindowConfirmation>();
        protected BaseEditAreaModel _editAreaModel;
        /// <summary>
        /// Backing array of SelectedItems. Entries are usually DiagramItemViewModel, but most
        /// readers filter by type or cast per use.
        /// </summary>
        protected Object[] _selectedItems;
        /// <summary>
        /// Filled by SelectAddItems. Undo and Redo select whatever it holds after the model step
        /// and then clear it.
        /// </summary>
        protected List<IDiagramItemViewModel> _AddSelectItems = new List<IDiagramItemViewModel>();

        public ObservableCollection<ConnectorViewModel> Connections
        {
            get { return this._connections.Value; }
        }
        public ObservableCollection<DiagramItemViewModel> Items
        {
            get { return this._items.Value; }
        }
        /// <summary>
        /// In Run mode editing is refused whatever the stored flag says; in any other mode the flag
        /// set by derived classes decides.
        /// </summary>
        public bool CanEditDiagram
        {
            get
            {
                if (ExecuteProgramInfo.Instance.Mode == Mode.Run)
                {
                    return false;
                }
                else
                {
                    return _canEditDiagram;
                }
            }
            protected set
            {
                this._canEditDiagram = value;
            }
        }
        public bool CanContentClose { get; set; }
        /// <summary>
        /// The setter does not assign at once: it queues SetProperty on the application dispatcher.
        /// A read right after a set still returns the old value until the queued action runs, and
        /// with no dispatcher the assignment is dropped.
        /// </summary>
        public DiagramItemViewModel RunningItemViewModel
        {
            get { return _runningItemViewModel; }
            set
            {
                if (System.Windows.Application.Current.Dispatcher == null) return;

                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        this.SetProperty(ref _runningItemViewModel, value, "RunningItemViewModel");
                    }));
            }
        }
        public DiagramItemViewModel ErrorItemViewModel
        {
            get { return _errorItemViewModel; }
            set { this.SetProperty(ref _errorItemViewModel, value, "ErrorItemViewModel"); }
        }
        public ObservableCollection<ContextMenuData> ItemContextMenu
        {
            get
            {
                return _itemContextMenus;
            }
            set
            {
                this.SetProperty(ref _itemContextMenus, value, "ItemContextMenu");
            }
        }
        /// <summary>
        /// A new DelegateCommand is created on every read. It always reports itself executable and
        /// forwards the clicked object to ContextMenuOpeningCmd.
        /// </summary>
        public ICommand ContextMenuOpeningCommand
        {
            get
            {
                return new DelegateCommand<object>(
                    (item) => ContextMenuOpeningCmd(item), (_) => true);
            }
        }

        private ICommand SaveBitmapCommand
        {
            get
            {
                return new DelegateCommand(
                    () => SaveBitmapCmd(), () => true);
            }
        }
        public bool ShowNavigation
        {
            get
            {
                return this._showNavigation;
            }
            set
            {
                this.SetProperty(ref _showNavigation, value, "ShowNavigation");
            }
        }
        public bool IsDragging { get; set; }
        /// <summary>
        /// The getter reads the model's flag, not the backing field. Changes made directly on the
        /// model are therefore visible here but raise no PropertyChanged from this view model.
        /// </summary>
        public bool IsModified
        {
            get { return Model.IsModified; }
            set
            {
                this.SetProperty(ref _isModified, value, "IsModified");
                Model.IsModified = value;
            }
        }
        public BaseEditAreaModel Model
        {
            get { return this._editAreaModel; }
            protected set { this._editAreaModel = value; }
        }

        public bool IsAllItemPropertyCompleted
        {
            get { return _editAreaModel.IsAllItemPropertyCompleted.Value; }
        }
        /// <summary>
        /// False while no model exists, so callers can test validity both before and after a failed
        /// initialization.
        /// </summary>
        public bool IsValidProgramModel
        {
            get
            {
                if (this._editAreaModel == null) return false;
                return this._editAreaModel.IsValidModel;
            }
        }
        private bool _isScrollSelectedItem;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even an unchanged one. This lets
        /// Program_PropertyChanged pulse the flag true then false within one call.
        /// </summary>
        public bool IsScrollSelectedItem
        {
            get { return _isScrollSelectedItem; }
            set
            {
                _isScrollSelectedItem = value;
                RaisePropertyChanged("IsScrollSelectedItem");
            }
        }
        public IEventAggregator Ea { get; protected set; }
        /// <summary>
        /// ShowComentDialogRequestイベント
        /// </summary>
        public InteractionRequest<DialogWindowConfirmation> ShowCommentDialogRequest
        {
            get { return this._showCommentDialogRequest; }
        }
        #endregion

        #region constructor/initializer
        /// <summary>
        /// Leaves the model, Ea and all subscriptions unset. OnDispose calls Ea without a null
        /// check, so a derived class using this constructor has to set Ea itself.
        /// </summary>
        protected BaseEditAreaViewModel() { }

        /// <summary>
        /// ProgramModelでコンストラクタ
        /// </summary>
        /// <param name="ea"></param>
        public BaseEditAreaViewModel(IEventAggregator ea, int programId = 0)
        {
            // The model and its view models are set up first, and the two selection events are
            // subscribed afterwards.
            this.InitializeEditAreaVM<DiagramModelBase>(programId);

            Ea = ea;
            // SelectItemChangedEvent is handled on the publisher's thread and
            // SelectUIItemChangedEvent is marshalled to the UI thread. Both feed
            // ChangeSelectItemID, which ignores values for another program.
            ea.GetEvent<SelectItemChangedEvent>().Subscribe(ChangeSelectItemID, ThreadOption.PublisherThread);
            ea.GetEvent<SelectUIItemChangedEvent>().Subscribe(ChangeSelectItemID, ThreadOption.UIThread);
        }

        /// <summary>
        /// DiagramModelBase(ProgramModel or UserDefinedItemModel or SubroutineModel)でコンストラクタ
        /// </summary>
        /// <param name="ea"></param>
        public BaseEditAreaViewModel(DiagramModelBase model, IEventAggregator ea, int programId = 0)
        {
            this.InitializeEditAreaVM(model, programId);

            Ea = ea;
            ea.GetEvent<SelectItemChangedEvent>().Subscribe(ChangeSelectItemID, ThreadOption.PublisherThread);
            ea.GetEvent<SelectUIItemChangedEvent>().Subscribe(ChangeSelectItemID, ThreadOption.UIThread);
        }

        /// <summary>
        /// シリアライズ済SubroutineModelからのコンストラクタ
        /// </summary>
        /// <param name="selected"></param>
        /// <param name="ea"></param>
        public BaseEditAreaViewModel(IEnumerable<ItemModelBase> selected, IEventAggregator ea, int programId = 0)
        {
            // Passing null as the edit-area model gives the same setup as the next constructor
            // called without its optional argument.
            this.InitializeEditAreaVM(selected, programId, null);
            Ea = ea;
            ea.GetEvent<SelectItemChangedEvent>().Subscribe(ChangeSelectItemID, ThreadOption.PublisherThread);
            ea.GetEvent<SelectUIItemChangedEvent>().Subscribe(ChangeSelectItemID, ThreadOption.UIThread);
        }

        /// <summary>
        /// シリアライズ済SubroutineModelからのコンストラクタ(ユーザ定義編集画面でサブルーチンデータ参照するときに呼び出される)
        /// </summary>
        /// <param name="selected"></param>
        /// <param name="ea"></param>
        public BaseEditAreaViewModel(IEnumerable<ItemModelBase> selected, IEventAggregator ea, int programId = 0, EditAreaModel model = null)
        {
            this.InitializeEditAreaVM(selected, programId, model);
            Ea = ea;
            ea.GetEvent<SelectItemChangedEvent>().Subscribe(ChangeSelectItemID, ThreadOption.PublisherThread);
            ea.GetEvent<SelectUIItemChangedEvent>().Subscribe(ChangeSelectItemID, ThreadOption.UIThread);
        }

        // helper function for constructors
        public virtual void InitializeEditAreaVM<T>(int programId) where T : DiagramModelBase
        {
            switch (typeof(T).Name)
            {
                case "ProgramModel":
                    _editAreaModel = new EditAreaModel(null, programId, true);
                    break;
                case "UserDefinedItemModel":
                    // The current _editAreaModel is passed on cast to ISearchByModelFactory. On a
                    // fresh instance it is still null, and a model of another type also casts to
                    // null.
                    _editAreaModel = FactoryHolder.UserDefinedItemEditAreaModelFactory.Create(programId, _editAreaModel as ISearchByModelFactory);
                    break;
                case "SubroutineModel":
                    _editAreaModel = ((SubroutineEditAreaFactoryBase)FactoryHolder.SubroutineEditAreaFactory).Create((SubroutineModel)null, _editAreaModel as EditAreaModel, programId, false);
                    break;
                case "DiagramModelBase":
                    break;

            }

            this.InitializeCommon<T>();
        }
        /// <summary>
        /// Here the switch uses the runtime type of the passed model, so a model class whose name
        /// is not listed leaves _editAreaModel unchanged. Handlers are attached only when the
        /// resulting model reports itself valid.
        /// </summary>
        public virtual void InitializeEditAreaVM<T>(T model, int programId) where T : DiagramModelBase
        {
            try
            {
                switch (model.GetType().Name)
                {
                    case "ProgramModel":
                        _editAreaModel = new EditAreaModel(model as ProgramModel, programId, true);
                        break;
                    case "UserDefinedItemModel":
                        _editAreaModel = new UserDefinedItemEditAreaModel(model as UserDefinedItemModel, programId, true);
                        break;
                    case "SubroutineModel":
                        _editAreaModel = new SubroutineEditAreaModel(model as SubroutineModel, programId, true);
                        break;
                    case "DiagramModelBase":
                        break;

                }

                if (_editAreaModel.IsValidModel)
                {
                    this.InitializeAndAddHandler<T>();
                }
            }
            catch (Exception ex)
            {
                // On any failure, the model, if one was created, is marked invalid before
                // rethrowing. IsValidProgramModel then reads false for anyone still holding this
                // view model.
                _log.Fatal(string.Format("Exception occured during VM initialization. ({0})", ex));
                if (_editAreaModel != null)
                {
                    _editAreaModel.IsValidModel = false;
                }
                throw;
            }
        }

        /// <summary>
        /// Builds an edit area around already-selected items. It dispatches on the type name of the
        /// current Model rather than of the items. ProgramModel, DiagramModelBase and any unlisted
        /// name throw NotImplementedException, which the catch below logs and rethrows.
        /// </summary>
        public virtual void InitializeEditAreaVM(IEnumerable<ItemModelBase> selected, int programId, EditAreaModel editAreaModel)
        {
            try
            {
                switch (Model.GetType().Name)
                {
                    case "ProgramModel":
                        throw new NotImplementedException("this initialize is not valid for Program");
                    case "UserDefinedItemModel":
                        _editAreaModel = FactoryHolder.UserDefinedItemEditAreaModelFactory.Create((UserDefinedItemModel)null, editAreaModel, programId, false);
                        break;
                    case "SubroutineModel":
                        _editAreaModel = FactoryHolder.SubroutineEditAreaFactory.Create(selected, Model as EditAreaModel, programId, false);
                        break;
                    case "DiagramModelBase":
                    default:
                        throw new NotImplementedException("this initialize is not valid for base class.");
                }

                if (_editAreaModel.IsValidModel)
                {
                    if (Model.GetType().Name == "ProgramModel" || Model.GetType().Name == "DiagramModelBase")
                    {
                        return;
                    }
                    if (Model.GetType().Name == "UserDefinedItemModel")
                    {
                        this.InitializeAndAddHandler<UserDefinedItemModel>();

                        if (selected == null) return;

                        // The user-defined path first attaches handlers. It then converts the
                        // selection to block units without the id dictionary and drops them as a
                        // copy onto the first connector, so the new definition starts out holding
                        // the selected items.
                        IOrderedEnumerable<ItemModelBase> blockItemized = _editAreaModel.BlockItemizeSelection(selected, false);
                        ConnectorModel connectorModel = _editAreaModel.ConnectorCollection.First();
                        IEnumerable<int> nodeIds = _editAreaModel.ExecuteDropFromBuffer(blockItemized, connectorModel, false);
                        // An empty result means nothing was inserted. This is raised as an
                        // exception, and the catch below then marks the model invalid.
                        if (nodeIds == null || nodeIds.Count() <= 0)
                        {
                            string messege = string.Format("Building initial item structure from selected source failed ({0})", selected);
                            _log.Error(messege);
                            throw new Exception(messege);
                        }

                        // Once the drop has succeeded, grid coordinates are recomputed and the
                        // branch structure is registered with the undo machinery.
                        Model.Program.UpdateGridCoordinate();

                        //---------------------------------------
                        // undo redo buffer等を設定
                        Model.Program.RegisterBranchForUndo();
                        return;
                    }

                    // The subroutine path only attaches handlers; unlike the user-defined path it
                    // inserts nothing here, because the factory already received the selection.
                    if (Model.GetType().Name == "SubroutineModel")
                    {
                        this.InitializeAndAddHandler<SubroutineModel>();
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Fatal(string.Format("Exception occured during VM initialization. ({0})", ex));
                if (_editAreaModel != null)
                {
                    _editAreaModel.IsValidModel = false;
                }
                throw;
            }
        }
        /// <summary>
        /// Detaches the two handlers that InitializeAndAddHandler attaches. The program comes in as
        /// an argument rather than being read from the model.
        /// </summary>
        public void RemoveProgramPropertyChangedHandler(DiagramModelBase prog)
        {
            prog.PropertyChanged -= this.Program_PropertyChanged;
            ExecuteProgramInfo.Instance.PropertyChanged -= this.ExecuteProgInfo_PropertyChanged;
        }
        /// <summary>
        /// InitializeCommonを実行し、Program.PropertyChanged, ExecuteProgramInfo.Instance.PropertyChangedのハンドラを登録する.
        /// _modelが無効な場合は呼ばれないようのする
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public void InitializeAndAddHandler<T>() where T : DiagramModelBase
        {
            this.InitializeCommon<T>();
            if (_editAreaModel.Program != null)
            {
                this._editAreaModel.Program.PropertyChanged += Program_PropertyChanged;
            }
            // The ExecuteProgramInfo handler is attached whether or not a Program exists, so the
            // canvas menu follows mode changes in either case.
            ExecuteProgramInfo.Instance.PropertyChanged += this.ExecuteProgInfo_PropertyChanged;
        }
        /// <summary>
        /// 初期化しなおす 初期化関数の処理より単純な処理なので、初期化関数が上手く動作しなかった場合に使える。
        /// </summary>
        public void Reinitialize()
        {
            // Repeats the layout and collection-building steps of InitializeCommon, keeping the
            // existing view model wrappers, menu and model handlers; nesting restarts at level 0
            // from the first branch. C# events keep every added subscription, so calling this
            // while Program_PropertyChanged is already attached makes it run once per attachment.
            _editAreaModel.Program.UpdateNestLevelInfo(Model.Program.ProgramBlock.branch[0], 0, 0);
            _editAreaModel.Program.UpdateGridCoordinate();
            _editAreaModel.BuildNodeCollectionFromModel();
            _editAreaModel.BuildConnectorCollectionFromModel();
            if (this._editAreaModel.Program != null)
            {
                this._editAreaModel.Program.PropertyChanged += Program_PropertyChanged;
            }
            ClearUndoHistory();
        }
        protected virtual void Program_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to IncompletedPropertyPrgNo. When the program names an item with missing
            // properties, that item is selected and the scroll flag is set true, then reset in the
            // finally block even if selecting throws.
            if (e.PropertyName == "IncompletedPropertyPrgNo")
            {
                if (_editAreaModel.Program.IncompletedPropertyPrgNo.HasValue)
                {
                    try
                    {
                        this.SelectItem(_editAreaModel.Program.IncompletedPropertyPrgNo.Value);
                        IsScrollSelectedItem = true;
                    }
                    finally
                    {
                        IsScrollSelectedItem = false;
                    }
                }
            }
        }

        /// <summary>
        /// ViewModel基底クラスの初期化
        /// </summary>
        protected virtual void InitializeCommon<T>() where T : DiagramModelBase
        {
            // buildViewModels runs first and wraps the model's node and connector collections
            // before those collections are rebuilt on the following lines. Nest levels are
            // computed before grid coordinates, starting from the first branch at level 0.
            buildViewModels();
            _editAreaModel.Program.UpdateNestLevelInfo(Model.Program.ProgramBlock.branch[0], 0, 0);
            _editAreaModel.Program.UpdateGridCoordinate();
            _editAreaModel.BuildNodeCollectionFromModel();
            _editAreaModel.BuildConnectorCollectionFromModel();
            _editAreaModel.AddHandlers();
            CreateContextMenu();
            // The undo history is cleared through a posted callback, not inline, so the clear
            // happens on a later dispatcher turn after this setup has finished.
            ClearUndoHistory();
        }

        /// <summary>
        /// Connection/DiagramItemのあるあるViewModelを構築する。(モデル準備後に呼ばれる想定)
        /// </summary>
        protected virtual void buildViewModels()
        {
            // Each ItemModelBase in NodeCollection gets one DiagramItemViewModel and each
            // ConnectorModel one ConnectorViewModel, both holding a back-reference to this view
            // model.
            Func<ItemModelBase, DiagramItemViewModel> itemVMCreator = (model) => { return new DiagramItemViewModel(this, model); };
            Func<ObservableCollection<DiagramItemViewModel>> itemObjectCreator = () => { return new ObservableViewModelCollection<DiagramItemViewModel, ItemModelBase>(this.Model.NodeCollection, itemVMCreator); };
            this._items = new Lazy<ObservableCollection<DiagramItemViewModel>>(itemObjectCreator);

            Func<ConnectorModel, ConnectorViewModel> connectVMCreator = (model) => { return new ConnectorViewModel(this, model); };
            Func<ObservableCollection<ConnectorViewModel>> connectObjectCreator = () => { return new ObservableViewModelCollection<ConnectorViewModel, ConnectorModel>(this.Model.ConnectorCollection, connectVMCreator); };
            this._connections = new Lazy<ObservableCollection<ConnectorViewModel>>(connectObjectCreator);

            // Reading Items and Connections here forces both Lazy instances, so the wrappers exist
            // as soon as buildViewModels returns.
            Items.CollectionChanged += Items_CollectionChanged;
            Connections.CollectionChanged += Connections_CollectionChanged;
        }

        private void Connections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Remove actions are handled here: each removed ConnectorViewModel is disposed,
            // and other action kinds pass through.
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var item in e.OldItems)
                {
                    if (item is ConnectorViewModel)
                    {
                        ((ConnectorViewModel)item).Dispose();
                    }
                }
            }
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Same as for connectors: removed DiagramItemViewModel entries are disposed only on
            // Remove actions.
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var item in e.OldItems)
                {
                    if (item is DiagramItemViewModel)
                    {
                        ((DiagramItemViewModel)item).Dispose();
                    }
                }
            }
        }

        public virtual void ClearingUpAfterSave()
        {
            Model.ClearingUpAfterSave();
        }


        /// <summary>
        /// The enable and disable helpers below find an item's menu entry by comparing its header
        /// text with a resource string. They do nothing when no entry matches, so the resource text
        /// decides which entry they reach.
        /// </summary>
        protected void DisableContextPropEdit(DiagramItemViewModel diagram)
        {
            ContextMenuData menu =
                diagram.ItemContextMenu.FirstOrDefault(menuItem => menuItem.Header == Resources.ContextMenuPropEdit);
            if (menu != null) menu.IsEnabled = false;
        }
        protected void EnableContextPropEdit(DiagramItemViewModel diagram)
        {
            ContextMenuData menu =
                diagram.ItemContextMenu.FirstOrDefault(menuItem => menuItem.Header == Resources.ContextMenuPropEdit);
            if (menu != null) menu.IsEnabled = true;
        }
        protected void DisableUserDefEdit(DiagramItemViewModel diagram)
        {
            ContextMenuData menu =
                diagram.ItemContextMenu.FirstOrDefault(menuItem => menuItem.Header == Resources.UserDefEditContextMenu);
            if (menu != null) menu.IsEnabled = false;
        }
        protected void EnableUserDefEdit(DiagramItemViewModel diagram)
        {
            ContextMenuData menu =
                diagram.ItemContextMenu.FirstOrDefault(menuItem => menuItem.Header == Resources.UserDefEditContextMenu);
            if (menu != null) menu.IsEnabled = true;
        }
        protected void DisableContextCommentEdit(DiagramItemViewModel diagram)
        {
            ContextMenuData menu =
                diagram.ItemContextMenu.FirstOrDefault(menuItem => menuItem.Header == Resources.ContextMenuComment);
            if (menu != null) menu.IsEnabled = false;
        }
        protected void EnableContextCommentEdit(DiagramItemViewModel diagram)
        {
            ContextMenuData menu =
                diagram.ItemContextMenu.FirstOrDefault(menuItem => menuItem.Header == Resources.ContextMenuComment);
            if (menu != null) menu.IsEnabled = true;
        }
        protected void DisableContextBreakpointEdit(DiagramItemViewModel diagram)
        {
            ContextMenuData menu =
                diagram.ItemContextMenu.FirstOrDefault(menuItem => menuItem.Header == Resources.SwitchBreakPointContextMenu);
            if (menu != null) menu.IsEnabled = false;
        }
        protected void EnableContextBreakpointEdit(DiagramItemViewModel diagram)
        {
            ContextMenuData menu =
                diagram.ItemContextMenu.FirstOrDefault(menuItem => menuItem.Header == Resources.SwitchBreakPointContextMenu);
            if (menu != null) menu.IsEnabled = true;
        }
        protected void DisableContextHelp(DiagramItemViewModel diagram)
        {
            ContextMenuData menu =
                diagram.ItemContextMenu.FirstOrDefault(menuItem => menuItem.Header == Resources.HelpContextMenu);
            if (menu != null) menu.IsEnabled = false;
        }
        protected void EnableContextHelp(DiagramItemViewModel diagram)
        {
            ContextMenuData menu =
                diagram.ItemContextMenu.FirstOrDefault(menuItem => menuItem.Header == Resources.HelpContextMenu);
            if (menu != null) menu.IsEnabled = true;
        }
        protected void CollapsedDiagramItemMenu(DiagramItemViewModel diagram, string header)
        {
            // Hides the entry rather than disabling it, and no method in this class makes a
            // collapsed entry visible again.
            ContextMenuData menu = diagram.ItemContextMenu.FirstOrDefault(menuItem => menuItem.Header == header);
            if (menu != null)
            {
                menu.Visibility = Visibility.Collapsed;
            }
        }

        protected void ContextMenuOpeningCmd(Object item)
        {
            // Runs before a menu opens. The canvas branch applies when the opened object is a
            // user-defined edit area in any mode other than LibraryDefinitionFixed: it hides cut,
            // copy, paste and delete on the canvas menu and stops. For a diagram item, the clicked
            // item becomes the selection, entries that do not apply to its type are hidden, and
            // the rest are enabled or disabled from what is selected.
            if (item is UserDefinedItemEditAreaViewModel)
            {
                if (!(item is UserDefinedItemEditAreaViewModel) ||
                    (item as UserDefinedItemEditAreaViewModel).EditMode !=
                    UserDefineEditMode.LibraryDefinitionFixed)
                {
                    CollapsedContextMenu(Resources.CutContextMenu);
                    CollapsedContextMenu(Resources.CopyContextMenu);
                    CollapsedContextMenu(Resources.PasteContextMenu);
                    CollapsedContextMenu(Resources.DeleteContextMenu);
                    return;
                }
            }

            var diagram = item as DiagramItemViewModel;
            if (diagram == null || diagram.ItemInfo == null) return;
            _log.Info(
                string.Format("{0} contextMenu open.", diagram.ItemInfo.ItemTitle));

            // A right-click outside the current selection replaces it. BGPD and EDPD items leave
            // the selection empty, while any other item becomes the single selected item.
            if (SelectedItems == null || !SelectedItems.Contains(diagram))
            {
                if (diagram.ItemType == "BGPD" ||
                    diagram.ItemType == "EDPD")
                {
                    SelectedItems = null;
                }
                else
                {
                    SelectedItems = null;
                    SelectedItems = new object[] { diagram };
                }
            }


            // Items that are not user-defined lose the user-definition edit entry. Inside a
            // user-defined edit area they also lose subroutine, user-definition creation and
            // breakpoint entries, plus the clipboard entries unless the area is
            // LibraryDefinitionFixed. User-defined items instead lose property edit, comment and
            // help.
            if (diagram.DiagramType != DiagramItemType.UserDef)
            {
                CollapsedDiagramItemMenu(diagram, Resources.UserDefEditContextMenu);

                var vm = diagram.Vm as UserDefinedItemEditAreaViewModel;
                if (vm != null)
                {
                    UserDefineEditMode editMode = vm.EditMode;

                    CollapsedDiagramItemMenu(diagram, Resources.SubroutineContextMenu);
                    CollapsedDiagramItemMenu(diagram, Resources.UserDefCreateContextMenu);
                    CollapsedDiagramItemMenu(diagram, Resources.SwitchBreakPointContextMenu);
                    if (editMode != UserDefineEditMode.LibraryDefinitionFixed)
                    {
                        CollapsedDiagramItemMenu(diagram, Resources.CutContextMenu);
                        CollapsedDiagramItemMenu(diagram, Resources.CopyContextMenu);
                        CollapsedDiagramItemMenu(diagram, Resources.PasteContextMenu);
                        CollapsedDiagramItemMenu(diagram, Resources.DeleteContextMenu);
                    }
                }
            }
            else
            {
                CollapsedDiagramItemMenu(diagram, Resources.ContextMenuPropEdit);
                CollapsedDiagramItemMenu(diagram, Resources.ContextMenuComment);
                CollapsedDiagramItemMenu(diagram, Resources.HelpContextMenu);
            }

            // The five toggles are first reset to enabled, because an item keeps its menu between
            // openings and the checks below only disable.
            EnableContextPropEdit(diagram);
            EnableContextCommentEdit(diagram);
            EnableContextHelp(diagram);
            EnableContextBreakpointEdit(diagram);
            EnableUserDefEdit(diagram);

            // The selection is converted to block units. With more than one unit, the edit,
            // comment, help and breakpoint entries are disabled. A single OrdinaryItemModel whose
            // type is listed in DialogNoShowItem only loses its edit entry, and any other single
            // unit goes to the block-children test.
            List<ItemModelBase> blockItemized = GetSelectedModels();

            if (blockItemized != null && blockItemized.Count() > 1)
            {
                if (diagram.DiagramType == DiagramItemType.UserDef)
                    DisableUserDefEdit(diagram);
                else
                    DisableContextPropEdit(diagram);
                DisableContextCommentEdit(diagram);
                DisableContextHelp(diagram);
                DisableContextBreakpointEdit(diagram);
            }
            else if (Model.Program.IdDictionary[diagram.Id] is OrdinaryItemModel &&
                     SelCommon.Constants.StaticConstants.DialogNoShowItem.Contains(diagram.ItemType))
            {
                if (diagram.DiagramType == DiagramItemType.UserDef)
                    DisableUserDefEdit(diagram);
                else
                    DisableContextPropEdit(diagram);
            }

            else if (blockItemized != null && blockItemized.Count() == 1)
            {
                ContextMenuBlockChildrenTest(diagram, blockItemized);
            }


            // User-defined items lose comment editing after all the other checks, whatever the
            // selection.
            if (diagram.DiagramType == DiagramItemType.UserDef)
            {
                DisableContextCommentEdit(diagram);
            }
        }

        /// <summary>
        /// 選択中のブロックの内側のアイテムに対するメニューを無効にする.
        /// </summary>
        /// <param name="diagram"></param>
        /// <param name="blockItemized"></param>
        protected void ContextMenuBlockChildrenTest(DiagramItemViewModel diagram, List<ItemModelBase> blockItemized)
        {
            ItemModelBase item;
            // Applies only when the clicked item is in IdDictionary and the single selected unit
            // is a BlockItemModel. That block's own start and end models keep their menus, but any
            // other item loses edit, comment, help and breakpoint. For example, with a whole block
            // selected, right-clicking its start keeps the menu, while right-clicking an item
            // inside it disables those entries.
            if (Model.Program.IdDictionary.TryGetValue(diagram.Id, out item) &&
                blockItemized.First() is BlockItemModel)
            {
                if (item is BlockStartModel && blockItemized.First() == (item as BlockStartModel).ParentNode)
                {
                    return;
                }

                if (item is BlockEndModel && blockItemized.First() == (item as BlockEndModel).ParentNode)
                {
                    return;
                }

                if (diagram.DiagramType == DiagramItemType.UserDef)
                {
                    DisableUserDefEdit(diagram);
                }
                else
                {
                    DisableContextPropEdit(diagram);
                }

                DisableContextCommentEdit(diagram);
                DisableContextHelp(diagram);
                DisableContextBreakpointEdit(diagram);
            }
        }
        private void ClearUndoHistory()
        {
            // DispatcherSynchronizationContext.Post queues the clear on the current dispatcher
            // instead of running it now.
            var sc = new DispatcherSynchronizationContext();
            sc.Post(o => _editAreaModel.Program._UndoManager.ClearHistory(), this._editAreaModel);
        }

        public void Undo()
        {
            // The selection is cleared before the model undoes one step. Afterwards the items
            // SelectAddItems collected are selected, a scroll is requested and the list is
            // emptied. With nothing collected, SelectItems only logs and the selection stays
            // empty; IsScrollSelectedItem is left true here.
            SelectedItems = null;
            _editAreaModel.Undo();
            SelectItems(_AddSelectItems);
            IsScrollSelectedItem = true;
            _AddSelectItems.Clear();
        }

        public void Redo()
        {
            // Same sequence as Undo, in the redo direction.
            SelectedItems = null;
            _editAreaModel.Redo();
            SelectItems(_AddSelectItems);
            IsScrollSelectedItem = true;
            _AddSelectItems.Clear();
        }

        public bool Undo_CanExecute()
        {
            // Both checks delegate to the model, so command availability follows the model's undo
            // stack.
            return _editAreaModel.Undo_CanExecute();
        }

        public bool Redo_CanExecute()
        {
            return _editAreaModel.Redo_CanExecute();
        }

        private void CreateContextMenu()
        {
            // Cut, copy, paste and delete route to WPF's standard ApplicationCommands, so command
            // bindings elsewhere handle them; only bitmap saving uses a command defined in this
            // class. Entries are appended to the existing list.
            ContextMenuData cutMenu = new ContextMenuData() { Header = Resources.CutContextMenu, Command = ApplicationCommands.Cut };
            ContextMenuData copyMenu = new ContextMenuData() { Header = Resources.CopyContextMenu, Command = ApplicationCommands.Copy };
            ContextMenuData pasteMenu = new ContextMenuData() { Header = Resources.PasteContextMenu, Command = ApplicationCommands.Paste };
            ContextMenuData deleteMenu = new ContextMenuData() { Header = Resources.DeleteContextMenu, Command = ApplicationCommands.Delete };
            ContextMenuData saveBitmapMenu = new ContextMenuData() { Header = Resources.SaveBitmapHeader, Command = SaveBitmapCommand };
            ItemContextMenu.Add(cutMenu);
            ItemContextMenu.Add(copyMenu);
            ItemContextMenu.Add(pasteMenu);
            ItemContextMenu.Add(deleteMenu);
            ItemContextMenu.Add(saveBitmapMenu);
        }

        private void CollapsedContextMenu(string header)
        {
            // Hides every canvas menu entry whose header matches, which may be more than one.
            ItemContextMenu.Where(menu => menu.Header == header).ToList()
                .ForEach(menu => menu.Visibility = Visibility.Collapsed);
        }

        private void ExecuteProgInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Mode changes matter here: the canvas menu is enabled exactly when the mode is
            // Edit.
            if (e.PropertyName != "Mode")
            {
                return;
            }
            UpdateContextMenuEnable(ExecuteProgramInfo.Instance.Mode == Mode.Edit);
        }

        private void UpdateContextMenuEnable(bool isEnabled)
        {
            // An empty or missing menu is logged and nothing is toggled.
            if (ItemContextMenu == null || ItemContextMenu.Count == 0)
            {
                _log.Error("Diagram item contextmenu is nothing.");
                return;
            }
            // The save-bitmap entry stays enabled in every mode and the others follow isEnabled.
            // Its header is matched through a resource lookup by key.
            foreach (ContextMenuData menu in ItemContextMenu.Where(menu => menu.Header != ResourceService.GetString("SaveBitmapHeader")))
            {
                menu.IsEnabled = isEnabled;
            }
        }

        private void SaveBitmapCmd()
        {
            _log.Info("Click SaveBitmap.");
            SaveBitmap();
        }

        protected override void OnDispose()
        {
            // Model-related handlers are detached only when a model with a program exists. Before
            // that, ClearPropertyWindow publishes empty selections to the property and help panes.
            // The mode handler and both aggregator subscriptions are removed in every case, before
            // the base disposal.
            if (_editAreaModel != null && _editAreaModel.Program != null)
            {
                ClearPropertyWindow();
                _editAreaModel.Program.PropertyChanged -= Program_PropertyChanged;
                Items.CollectionChanged -= Items_CollectionChanged;
                Connections.CollectionChanged -= Connections_CollectionChanged;
            }
            ExecuteProgramInfo.Instance.PropertyChanged -= this.ExecuteProgInfo_PropertyChanged;
            Ea.GetEvent<SelectItemChangedEvent>().Unsubscribe(ChangeSelectItemID);
            Ea.GetEvent<SelectUIItemChangedEvent>().Unsubscribe(ChangeSelectItemID);
            base.OnDispose();
        }

        public virtual System.Func<object, Collection<int>, bool> CanDropFunc
        {
            // Exposes the overload below as a delegate that the view calls to decide whether a
            // drop may happen.
            get { return CanDropFuncChanged; }
        }

        /// <summary>
        /// ドロップ可能かどうかを判定する.
        /// </summary>
        /// <param name="connectorVM"></param>
        /// <param name="nodeIDs"></param>
        /// <returns></returns>
        protected virtual bool CanDropFuncChanged(object connectorVM, Collection<int> nodeIDs)
        {
            // A null or non-connector target is refused. For a non-null object of another type,
            // the as-cast yields null and the Id lookup throws, so the catch logs that exception
            // instead of the connector ids.
            if (connectorVM == null || !(connectorVM is ConnectorViewModel))
            {
                try
                {
                    _log.Error(string.Format("illegal argument connector = {0}",
                        (connectorVM == null)
                            ? null
                            : (connectorVM as ConnectorViewModel).From.Id.ToString()
                              + (connectorVM as ConnectorViewModel).To.Id.ToString()));
                }
                catch (Exception ex)
                {
                    _log.Error(string.Format("illegal connector {0}", ex));
                }
                return false;
            }
            // With no node ids, the paste buffer's copied models are measured instead; both paths
            // use the full BlockStatus check.
            if (nodeIDs == null)
            {
                return IsNestLevelAcceptable(connectorVM as ConnectorViewModel, PasteService.CopiedModels,
                    BaseEditAreaModel.DropCheckTypes.BlockStatus);
            }
            return IsNestLevelAcceptable(connectorVM as ConnectorViewModel, nodeIDs,
                BaseEditAreaModel.DropCheckTypes.BlockStatus);
        }

        internal virtual bool CanDropFuncChanged(object connectorVM, string itemType)
        {
            // Checks toolbox drops by item type. DWXX, EDDO, IFXX and EDIF add one if-and-loop
            // level, so the connector's level plus 1 must stay within the RuntimeConstants limit:
            // with a limit of 8, a connector at 7 accepts (8 ≤ 8) and one at 8 refuses (9 > 8).
            // SLCT and EDSL do the same against the selective limit, LEAV and ITER need a loop's
            // top level, and every other type is accepted.
            if (!(connectorVM is ConnectorViewModel))
            {
                return false;
            }

            ConnectorViewModel con = connectorVM as ConnectorViewModel;
            switch (itemType)
            {
                case "DWXX":
                case "EDDO":
                case "IFXX":
                case "EDIF":
                    return con.IfAndLoopNestLevel + 1 <= RuntimeConstants.GetInstance().IfAndLoopNest;

                case "SLCT":
                case "EDSL":
                    return con.SelectNestLevel + 1 <= RuntimeConstants.GetInstance().SelectiveNest;

                case "LEAV": // Break
                case "ITER":
                    return Model.IsConnectorAtLoopTopLevel(con.From.Id, con.To.Id);
                default:
                    return true;
            }
        }
        /// <summary>
        /// four situations are:
        /// - copy and drop from property window/paste
        /// - cut and drop from diagram
        /// - copy and drop from diagram
        /// - drag blocks from toolbox
        /// </summary>
        /// <param name="nodeIDs"></param>
        /// <param name="connectorVM"></param>
        /// <returns></returns>
        protected virtual bool IsNestLevelAcceptable(ConnectorViewModel connectorVM, Collection<int> nodeIDs, BaseEditAreaModel.DropCheckTypes CheckType)
        {
            // Both overloads ask the model how much nesting the dragged content adds and whether
            // it has LEAV or ITER at its own top level, then apply one shared rule. They differ
            // only in receiving ids of items already in the program or the item models themselves.
            int selectLevel;
            int ifLoopLevel;
            bool HasLeavOrIterInTopLevel;
            Model.CalculateNestLevel(nodeIDs, CheckType, out selectLevel, out ifLoopLevel, out HasLeavOrIterInTopLevel);
            return IsNestLevelAcceptableCommon(connectorVM, selectLevel, ifLoopLevel, CheckType, HasLeavOrIterInTopLevel);
        }

        protected virtual bool IsNestLevelAcceptable(ConnectorViewModel connectorVM, ObservableCollection<ItemModelBase> nodeItems, BaseEditAreaModel.DropCheckTypes CheckType)
        {
            // An empty or missing set is logged and refused, so a drag carrying nothing is never
            // accepted.
            if (nodeItems == null || nodeItems.Count == 0)
            {
                _log.Error("Drag item is null");
                return false;
            }

            int selectLevel;
            int ifLoopLevel;
            bool HasLeavOrIterInTopLevel;
            Model.CalculateNestLevel(nodeItems, CheckType, out selectLevel, out ifLoopLevel, out HasLeavOrIterInTopLevel);
            return IsNestLevelAcceptableCommon(connectorVM, selectLevel, ifLoopLevel, CheckType, HasLeavOrIterInTopLevel);

        }

        protected virtual bool IsNestLevelAcceptableCommon(ConnectorViewModel connectorVM, int selectLevel, int ifLoopLevel, BaseEditAreaModel.DropCheckTypes CheckType, bool HasLeavOrIterInTopLevel)
        {
            // LeavAndIter checks only the connector's position, and NestLevel checks both nest
            // limits. BlockStatus checks both limits and, only when the content has LEAV or ITER
            // at its top, also the loop-top position. Example: a connector at if-and-loop level 3
            // with content adding 2 passes a limit of 5 (3 + 2 = 5) but fails a limit of 4.
            // Unknown check types are logged and refused.
            switch (CheckType)
            {
                case BaseEditAreaModel.DropCheckTypes.LeavAndIter:
                    return Model.IsConnectorAtLoopTopLevel(connectorVM.From.Id, connectorVM.To.Id);
                case BaseEditAreaModel.DropCheckTypes.NestLevel:
                    return connectorVM.IfAndLoopNestLevel + ifLoopLevel <= RuntimeConstants.GetInstance().IfAndLoopNest &&
                    connectorVM.SelectNestLevel + selectLevel <= RuntimeConstants.GetInstance().SelectiveNest;
                case BaseEditAreaModel.DropCheckTypes.BlockStatus:
                    return
                        connectorVM.IfAndLoopNestLevel + ifLoopLevel <= RuntimeConstants.GetInstance().IfAndLoopNest &&
                        connectorVM.SelectNestLevel + selectLevel <= RuntimeConstants.GetInstance().SelectiveNest &&
                        (!HasLeavOrIterInTopLevel || (HasLeavOrIterInTopLevel && Model.IsConnectorAtLoopTopLevel(connectorVM.From.Id, connectorVM.To.Id)));
                default:
                    _log.Error(string.Format("Unknown Drop check type {0} ", CheckType));
                    return false;
            }
        }
        #endregion


        #region drag&drop operations
        #region other drop/paste operations
        internal virtual void Paste(object dragSource, object dropTarget, ObservableCollection<ItemModelBase> dragItemCollection)
        {
            // Copies the models in dragItemCollection onto the target connector. dragSource only
            // has to be a view model collection; the inserted models come from the third argument.
            // Block itemization runs with UseIdDictionary false, and the model drop runs in copy
            // mode (last argument false) inside a new transaction.
            ObservableCollection<IDiagramItemViewModel> dragItems = dragSource as ObservableCollection<IDiagramItemViewModel>;
            ConnectorViewModel dropConnectVM = dropTarget as ConnectorViewModel;
            if (dragItems == null || dropTarget == null || dropConnectVM == null)
            {
                _log.Error("Drag item or Drop item is null.");
                return;
            }
            if (dragSource is ObservableCollection<IDiagramItemViewModel>)
            {
                _editAreaModel.StartTransaction("EditAreaViewModel", "Paste");
                IOrderedEnumerable<ItemModelBase> blockItemized = BlockItemizeSelection(dragItemCollection, false);

                IEnumerable<int> nodeIds = Model.ExecuteDropFromBuffer(blockItemized, dropConnectVM.ConModel, false);

                // When the model inserts nothing the selection is left as it was; otherwise the
                // new nodes become the selection.
                if (nodeIds == null || nodeIds.Count() <= 0)
                {
                    return;
                }
                SelectItems(nodeIds.ToList());
            }
            else
            {
                _log.Error("Drag item is invalid.");
                return;
            }
        }

        internal virtual void Move(object dragSource, object dropTarget)
        {
            // Moves the dragged items to the target connector using the model's drop in move mode
            // (last argument true). A target connector that starts or ends at one of the dragged
            // items ends the call without a transaction.
            ObservableCollection<IDiagramItemViewModel> dragItems = dragSource as ObservableCollection<IDiagramItemViewModel>;
            ConnectorViewModel dropConnectVM = dropTarget as ConnectorViewModel;
            if (dragItems == null || dropTarget == null || dropConnectVM == null)
            {
                _log.Error("Drag item or Drop item is null.");
                return;
            }
            if (dragSource is ObservableCollection<IDiagramItemViewModel>)
            {
                if (IsTargetContainedInSource(dropConnectVM, dragItems))
                {
                    return;
                }

                _editAreaModel.StartTransaction("EditAreaViewModel", "Move");
                // The ids are read lazily, but from the array SelectedItems holds at this moment;
                // later reassignments of SelectedItems do not change which array is read.
                var selectedItems = SelectedItems.Select(item => (item as IDiagramItemViewModel).Id);
                // The undo and redo steps are identical: each posts a lookup that reselects the
                // view models whose ids were selected at the move. Posting runs the lookup on a
                // later dispatcher turn, after the undo or redo has changed Items. An empty id set
                // or no matches leaves the selection as it is, and both steps return true.
                Func<bool> redo1 = () =>
                {
                    if (selectedItems == null || selectedItems.Count() == 0)
                    {
                        return true;
                    }
                    var sc = new DispatcherSynchronizationContext();
                    sc.Post(o =>
                    {
                        var redoObjects =
                            from item in Items
                            where selectedItems.Contains(item.Id)
                            select item;

                        if (redoObjects == null || redoObjects.Count() == 0)
                        {
                            return;
                        }
                        SelectedItems = redoObjects.ToArray();
                    }, this);
                    return true;

                };

                Func<bool> undo1 = () =>
                {
                    if (selectedItems == null || selectedItems.Count() == 0)
                    {
                        return true;
                    }

                    var sc = new DispatcherSynchronizationContext();
                    sc.Post(o =>
                    {
                        var undoObjects =
                            from item in Items
                            where selectedItems.Contains(item.Id)
                            select item;

                        if (undoObjects == null || undoObjects.Count() == 0)
                        {
                            return;
                        }
                        SelectedItems = undoObjects.ToArray();
                    }, this);
                    return true;
                };
                // The reselection step joins the undo manager inside the new transaction, before
                // the drop changes the model.
                _editAreaModel.Program._UndoManager.AddChange(null, null, undo1, redo1);
                IOrderedEnumerable<ItemModelBase> blockItemized = BlockItemizeSelection(dragSource as ObservableCollection<IDiagramItemViewModel>);
                Model.ExecuteDropFromBuffer(blockItemized, dropConnectVM.ConModel, true);
            }
        }

        public virtual void Drop(string itemType, object dropTarget)
        {
            // Only a connector can be a drop target; anything else is logged as fatal and ignored.
            ConnectorViewModel dropConnectVM = dropTarget as ConnectorViewModel;
            if (dropConnectVM == null)
            {
                _log.Fatal("dropped target is null");
                return;
            }

            ExecuteDropFromToolbox(itemType, dropConnectVM);
        }

        /// <summary>
        /// Executes the drop from toolbox.
        /// </summary>
        /// <param name="dragSource">The dropped item type.</param>
        /// <param name="dropConnectVM">The drop connect vm.</param>
        protected virtual void ExecuteDropFromToolbox(string dragSource, ConnectorViewModel dropConnectVM)
        {
            string itemType = dragSource;
            // Blank item types and connectors without a model are refused. After the model inserts
            // the new node, the node and the model are published as a pair on the update event
            // matching the edit type, and the node is then selected.
            if (string.IsNullOrWhiteSpace(itemType))
            {
                _log.Fatal("dropped item (from toolbox) is null or none");
                return;
            }

            var targetConnector = dropConnectVM.ConModel;
            if (targetConnector == null)
            {
                _log.Fatal("dropped (target) connector is null");
                return;
            }

            _editAreaModel.StartTransaction("EditAreaViewModel", "ExecuteDropFromToolbox");

            int nodeId = Model.ExecuteDropFromToolbox(itemType, targetConnector);
            List<object> items = new List<object>();
            // The indexer expects the id returned by the model to be in IdDictionary already.
            items.Add(Model.Program.IdDictionary[nodeId]);
            items.Add(Model);

            if (GetEditType() == EditType.UserDefinition)
            {
                Ea.GetEvent<UpdateCompleteUserPropertiesEvent>().Publish(new ShowPropertyWindowValue(items));
            }
            else
            {
                Ea.GetEvent<UpdateCompletePropertiesEvent>().Publish(new ShowPropertyWindowValue(items));
            }

            this.SelectItem(nodeId);
            // With automatic property dialogs on, the drop's root transaction is committed before
            // ShowPropertyDialog starts a transaction of its own.
            if (OptionModel.AutoShowPropertyDialog)
            {
                _editAreaModel.Program._UndoManager.RootTransaction?.Commit();
                ShowPropertyDialog();
            }
        }

        #endregion

        /// <summary>
        /// Executes the delete.
        /// </summary>
        /// <param name="selectedObjects">The selected objects.</param>
        /// <param name="isUndo">Whether to start an undo transaction.</param>
        public void ExecuteDelete(object selectedObjects, bool isUndo = true)
        {
            // Accepts only an ObservableCollection of IDiagramItemViewModel; any other object is
            // logged and ignored. With isUndo false no transaction is started here.
            var selected = selectedObjects as ObservableCollection<IDiagramItemViewModel>;
            if (selected == null)
            {
                _log.Error("No item selected.");
                return;
            }

            if (selected != null)
            {
                if (isUndo)
                {
                    _editAreaModel.StartTransaction("EditAreaViewModel", "ExecuteDelete");
                }

                // ブロック単位に変換
                IOrderedEnumerable<ItemModelBase> blockItemized = BlockItemizeSelection(selectedObjects as ObservableCollection<IDiagramItemViewModel>);

                // The selection is emptied before the model deletes, so SelectedItems does not
                // keep the deleted items' view models.
                SelectedItems = null;

                Model.ExecuteDelete(blockItemized);
            }
        }


        internal void NoUndoExecuteDelete(object selectedObjects)
        {
            // Deletes without starting an undo transaction.
            ExecuteDelete(selectedObjects, false);
        }

        public void DeleteAllItems()
        {
            // Deletes every non-dummy item, without a transaction of its own. Ids 1 and 2 are
            // filtered out when id 2 is among them, or when id 1 is and Items has more than one
            // entry. Example: ids 1, 2 and 5 leave only 5 to delete; ids 1 and 2 alone leave
            // nothing; and if Items holds id 1 alone, it is deleted.
            var items = (from item in Items
                         where !item.IsDummyItem
                         select item);

            if (items == null || items.Count() == 0)
            {
                return;
            }

            if (items.Any(i => ((i as DiagramItemViewModel).Id == 1 && Items.Count() > 1)) ||
               (items.Any(i => ((i as DiagramItemViewModel).Id == 2))))
            {
                items = (from i in items
                         where ((i as DiagramItemViewModel).Id != 1) &&
                              ((i as DiagramItemViewModel).Id != 2)
                         select i);
            }

            if (items == null || items.Count() == 0)
            {
                return;
            }

            ExecuteDelete(new ObservableCollection<IDiagramItemViewModel>(items), false);
        }

        public void StartTransaction(string description, string detailedDescription)
        {
            // Does nothing while no model exists.
            if (this._editAreaModel == null) return;
            _editAreaModel.StartTransaction(description, detailedDescription);
        }

        #endregion


        // ------------
        #region Drag&Drop helper functions
        //--------------------------------------
        internal void EditUserDefinition()
        {
            // Publishes without a payload; subscribers decide what to edit.
            Ea.GetEvent<EditUserDefEvent>().Publish();
        }
        protected bool IsTargetContainedInSource(ConnectorViewModel targetVM, ObservableCollection<IDiagramItemViewModel> dragSource)
        {
            int fromId = 0, toId = 0;
            // Compares the connector's logical endpoints rather than its From and To, and is true
            // when either endpoint id belongs to a dragged item. Example: a connector whose
            // logical from id is 12 stops a move of a selection containing item 12.
            ConnectorUtils.GetLogicalToAndFromId(targetVM.ConModel, out fromId, out toId);
            return dragSource.Any(item => item.Id == fromId || item.Id == toId);
        }
        /// <summary>
        /// 複数選択中のCoordinatesを ブロック間を選択済みの物として残して返す
        /// </summary>
        /// <param name="sourceItemCollection"></param>
        /// <returns></returns>
        protected IOrderedEnumerable<ItemModelBase> BlockItemizeSelection(IEnumerable<IDiagramCoordinates> sourceItemCollection, bool UseIdDictionary = true)
        {
            // The model does the block conversion, and UseIdDictionary is passed through
            // unchanged.
            return Model.BlockItemizeSelection(sourceItemCollection, UseIdDictionary);
        }
        #endregion
        // ------------
        public void UpdateItemsPropertyCompleted()
        {
            List<object> show = new List<object>();
            // Walks every item in the program. A user-defined instance with a definition updates
            // each item of that definition and then the instance itself through the helper; an
            // instance without a definition is skipped, and so are block ends. Every other item is
            // published together with the model on UpdateCompletePropertiesEvent, reusing one list
            // that is cleared and refilled per item.
            foreach (var item in Model.Program.IdDictionary)
            {
                if (item.Value is UserDefinedItemInstanceModel)
                {
                    UserDefinedItemModel userItem =
                        (item.Value as UserDefinedItemInstanceModel).Definition;
                    if (userItem != null)
                    {
                        foreach (var definition in userItem.IdDictionary.Values)
                        {
                            UserDefinedItemModelHelper.UpdatePropertiesComplete(Model, definition, Ea);
                        }
                        UserDefinedItemModelHelper.UpdatePropertiesComplete(Model, item.Value, Ea);
                    }
                    continue;
                }
                if (item.Value is BlockEndModel)
                {
                    continue;
                }
                show.Clear();
                show.Add(item.Value);
                show.Add(Model);
                Ea.GetEvent<UpdateCompletePropertiesEvent>().Publish(new ShowPropertyWindowValue(show));
            }
        }
        /// <summary>
        /// カット範囲（フォーカスを有効にすると見える半透明の範囲）からネスト制約レベルを出たりしていないかを判定関数. trueで正常。
        /// </summary>
        /// <returns></returns>
        public virtual bool IsLevelAfterCutAcceptable()
        {
            // An empty selection counts as not acceptable. Otherwise non-item entries are dropped,
            // the rest are converted to block units through the id dictionary, and the model
            // judges the result.
            if (SelectedItems == null || SelectedItems.Count() == 0)
            {
                return false;
            }

            IEnumerable<DiagramItemViewModel> selectNodeItems = (from o in SelectedItems
                                                                 where o is DiagramItemViewModel
                                                                 select (DiagramItemViewModel)o);
            IOrderedEnumerable<ItemModelBase> itemizedItems = BlockItemizeSelection(selectNodeItems, true);

            return Model.IsLevelAfterCutAcceptable(itemizedItems);
        }

        #region event handlers
        protected void ChangeNavigationDisplayStatus(ShowNavigationValue value)
        {
            ShowNavigation = value.IsActivity;
        }

        internal string ShowCommentDialog(string explanation)
        {
            // Returns the text unchanged unless the dialog callback reports OK, in which case the
            // edited explanation is returned. The result is whatever the callback has set by the
            // time Raise returns.
            var editedExplanation = explanation;
            var commentModel = new CommentModel(explanation);

            //display the view/viewmodel after raising a dialog window request
            ShowCommentDialogRequest.Raise(new DialogWindowConfirmation() { Content = new CommentViewModel(commentModel) },
                                            confirmation =>
                                            {
                                                var commentViewModel = confirmation.Content as CommentViewModel;
                                                if (commentViewModel != null && commentViewModel.IsOK)
                                                    editedExplanation = commentViewModel.Explanation;
                                            }
                                           );

            return editedExplanation;
        }
        #endregion
        #region IEditAreaViewModel members
        public void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// ステップデータの作成.
        /// </summary>
        /// <returns>未作成のプロパティを持ったアイテム whereis missing property items.</returns>
        public virtual ItemModelBase GenerateStepData(out Collection<StepData> result)
        {
            // 未作成プロパティのアイテム系.
            if (!this.IsAllItemPropertyCompleted)
            {
                // On the incomplete path, result is null and the incomplete item is returned, so a
                // non-null return tells the caller that step data was not generated. A null item
                // despite the flag is logged as fatal.
                ItemModelBase incompletedItem = Model.PropertyUncompletedItem;
                if (incompletedItem == null)
                {
                    _log.Fatal(string.Format("flag says property setup complete, but individual item says incomplete. item = {0}", incompletedItem));
                }

                result = null;
                return Model.PropertyUncompletedItem;
            }

            // プロパティ設定完了したアイテムの場合.
            result = Model.GenerateStepData();

            // When every property is complete, the steps go to result and null is returned.
            return null;
        }

        #endregion

        #region command
        public virtual ICommand SelectChengedCommand
        {
            // A new command is created on every read.
            get { return new DelegateCommand(SelectionChanged); }
        }
        public virtual Action<IEnumerable<int>> SelectedAddItemsCallback
        {
            // These callbacks are handed to the view, which reports selection changes by id. The
            // handlers return early while _isSelectedAddItemsChanging is set, either directly or
            // through SelectedAddItemsChanged.
            get { return SelectedAddItemsChanged; }
        }
        public virtual Action<IEnumerable<int>> SelectedRemoveItemsCallback
        {
            get { return SelectedRemoveItemsChanged; }
        }
        public virtual Action<int> SelectedSingleItemCallback
        {
            get { return SelectedSingleItemChanged; }
        }
        public virtual Action<IEnumerable<Object>> SelectedShiftAddItemsCallback
        {
            get { return SelectedShiftAddItemsChanged; }
        }

        public virtual Action<Object> ShowPropertyDialogAction
        {
            get { return ShowPropertyDialogActionChanged; }
        }

        #endregion

        /// <summary>
        /// Holds the last id applied through ChangeSelectItemID; the setter does the selecting.
        /// </summary>
        private int? _selectedItemID;
        private int? SelectedItemID
        {
            set
            {
                this._selectedItemID = value;
                // A value selects that one item and then runs single-click handling, which goes
                // through SelectedAddItemsChanged and SelectionChanged. Null clears the selection.
                if (value.HasValue)
                {
                    this.SelectItem(value.Value);
                    SelectedSingleItemChanged(value.Value);
                }
                else
                {
                    this.SelectedItems = null;
                }
            }
            get
            {
                return _selectedItemID;
            }
        }
        public bool IsContinuingSelectedItems
        {
            get
            {
                // An empty selection counts as continuous. Otherwise the model decides from the
                // selected ids, and every selected entry is cast to DiagramItemViewModel.
                if (SelectedItems == null || SelectedItems.Count() == 0)
                {
                    return true;
                }
                return Model.IsContinuingSelectedItems(SelectedItems.Select(item => (item as DiagramItemViewModel).Id));
            }
        }
        /// <summary>
        /// Reentrancy guard. It is set around assignments to SelectedItems made in this class, so
        /// selection callbacks arriving during those assignments return instead of adjusting the
        /// selection again.
        /// </summary>
        private bool _isSelectedAddItemsChanging;

        /// <summary>
        /// append selected items
        /// </summary>
        /// <param name="addedItems"></param>
        private void SelectedAddItemsChanged(IEnumerable<int> addedItems)
        {
            if (_isSelectedAddItemsChanging)
            {
                _log.Debug("Selected Add Items changing.");
                return;
            }

            if (_selectedItems == null)
            {
                return;
            }

            // Splits the state into items already selected (real, non-dummy and not among the
            // additions) and additions that are real non-dummy nodes, then asks the model whether
            // they may be combined. If not, the additions are taken back out of SelectedItems.
            // SelectionChanged then widens the result to whole blocks.
            IEnumerable<ItemModelBase> existedSelectedItems =
                Model.NodeCollection.Where(item => _selectedItems.Any(selectedItem => selectedItem is DiagramItemViewModel && (selectedItem as DiagramItemViewModel).Id == item.Id && !(selectedItem as DiagramItemViewModel).IsDummyItem));

            existedSelectedItems = existedSelectedItems.Where(item => !addedItems.Contains(item.Id));

            addedItems = addedItems.Where(id => Model.NodeCollection.Any(i => i.Id == id && !(i is DummyItemModel)));

            if (!Model.CanItemsBeAddedToSelection(existedSelectedItems, addedItems))
            {
                SelectedItems = SelectedItems.Except(Items.Where(item => addedItems.Contains(item.Id))).ToArray();
            }

            SelectionChanged();
        }

        /// <summary>
        /// remove selected items
        /// </summary>
        /// <param name="removedItems"></param>
        private void SelectedRemoveItemsChanged(IEnumerable<int> removedItems)
        {
            if (_isSelectedAddItemsChanging)
            {
                return;
            }
            // Each deselected id inside a block is either put back or has its block's members
            // collected, as BuildSelectedRemoveItems decides. Collected members are removed from
            // the selection under the guard, and the property window is refreshed in every case.
            List<DiagramItemViewModel> blockItems = new List<DiagramItemViewModel>();
            foreach (int id in removedItems)
            {
                int parentId = GetParentBlockID(id);
                if (parentId != -1)
                {
                    BuildSelectedRemoveItems(removedItems, blockItems, id, parentId);
                }
            }

            if (blockItems.Count > 0)
            {
                _isSelectedAddItemsChanging = true;
                if (SelectedItems != null)
                {
                    SelectedItems = SelectedItems.Except(blockItems.ToArray()).ToArray();
                }
                _isSelectedAddItemsChanging = false;
            }
            ShowPropertyWindow();
        }

        /// <summary>
        /// BlockItemized
        /// </summary>
        /// <param name="removedItems"></param>
        /// <param name="blockItems"></param>
        /// <param name="id"></param>
        /// <param name="parentId"></param>
        private void BuildSelectedRemoveItems(IEnumerable<int> removedItems, List<DiagramItemViewModel> blockItems, int id, int parentId)
        {
            // If the block containing id is still selected and is not being deselected in the same
            // change, the item is put back, because a member of a selected block cannot be
            // deselected alone. Otherwise every id in id's block is collected for removal.
            // Example: item 7 whose parent block is 4 returns when 4 stays selected, but when 4 is
            // deselected too, all of 7's block goes.
            if (!parentId.Equals(id) && !removedItems.Contains(parentId) &&
                SelectedItems != null && SelectedItems.Any(item => (item as DiagramItemViewModel).Id == parentId))
            {
                _isSelectedAddItemsChanging = true;
                SelectedItems = SelectedItems.Union(Items.Where(item => item.Id.Equals(id))).ToArray();
                _isSelectedAddItemsChanging = false;
                return;
            }

            List<int> IDList = ItemIdsInSelectedBlock(id);
            if (IDList != null)
            {
                foreach (var blockId in IDList)
                {
                    blockItems.AddRange(Items.Where(i => i.Id == blockId));
                }
            }
        }

        /// <summary>
        /// Executes the selection changed.
        /// </summary>
        private void SelectedSingleItemChanged(int itemId)
        {
            // -1 means no item, so only the property window is refreshed; any other id is handled
            // as adding that one id.
            if (itemId == -1)
            {
                ShowPropertyWindow();
                return;
            }
            SelectedAddItemsChanged(new int[] { itemId });
        }

        private void SelectedShiftAddItemsChanged(IEnumerable<Object> selectedItems)
        {
            if (_isSelectedAddItemsChanging)
            {
                return;
            }
            // Needs exactly two entries, taken as the from and to ends of a range; anything else
            // is logged and ignored. The items the model finds between them replace the selection
            // under the guard, and SelectionChanged then widens it.
            if (selectedItems == null || selectedItems.Count() != 2)
            {
                _log.Error(
                    "Selected item is invalid.");
                return;
            }

            DiagramItemViewModel fromItem = selectedItems.ElementAtOrDefault(0) as DiagramItemViewModel;
            DiagramItemViewModel toItem = selectedItems.ElementAtOrDefault(1) as DiagramItemViewModel;
            if (fromItem == null || toItem == null)
            {
                _log.Error(
                    "From item or to item is null.");
                return;
            }
            IEnumerable<DiagramItemViewModel> selectNodeItems = GetItemsBetweenTwoItems(fromItem, toItem);
            _isSelectedAddItemsChanging = true;
            try
            {
                SelectedItems = selectNodeItems.ToArray();
            }
            finally
            {
                _isSelectedAddItemsChanging = false;
            }

            SelectionChanged();
        }


        /// <summary>
        /// Gets or sets the selected items.
        /// </summary>
        /// <value>The selected items.</value>
        public Object[] SelectedItems
        {
            get { return this._selectedItems; }

            set
            {
                // Assigning null or an empty array while the selection is already null or empty is
                // ignored, so clearing twice raises no change. Every other assignment goes through
                // SetProperty.
                if (_selectedItems == null || _selectedItems.Count() == 0)
                {
                    if (value == null || value.Count() == 0)
                    {
                        return;
                    }
                }
                this.SetProperty(ref _selectedItems, value, "SelectedItems");
            }
        }

        private void SelectionChanged()
        {
            // A null selection is only logged. Otherwise the property window is refreshed, and
            // then the selection is rewritten: non-items and dummies are dropped, members of
            // selected blocks are added, and ids 1 and 2 follow the same rule as in
            // DeleteAllItems. The rewrite happens under the guard so it does not re-enter this
            // handling.
            if (SelectedItems == null)
            {
                _log.Debug("Selected item is null.");
                return;
            }
            if (_isSelectedAddItemsChanging)
            {
                _log.Debug("Selected Add Items changing.");
                return;
            }
            ShowPropertyWindow();

            IEnumerable<Object> selectNodeItems = (from item in SelectedItems
                                                   where item is DiagramItemViewModel &&
                                                        (item as DiagramItemViewModel).IsDummyItem == false
                                                   select item);

            List<DiagramItemViewModel> blockItems = new List<DiagramItemViewModel>();

            selectNodeItems = AddBlockChildren(selectNodeItems, blockItems);

            var temp = selectNodeItems;
            // Example: selected ids 1 and 6 keep only 6; a lone id 1 stays; any selection
            // containing 2 loses both 1 and 2.
            if (selectNodeItems.Any(i => (i as DiagramItemViewModel).Id == 1) && selectNodeItems.Count() > 1 ||
                (selectNodeItems.Any(i => (i as DiagramItemViewModel).Id == 2)))
            {
                temp = selectNodeItems.Where(i => (i as DiagramItemViewModel).Id != 1 &&
                                      !((i as DiagramItemViewModel).Id == 2));
            }
            selectNodeItems = temp;
            _isSelectedAddItemsChanging = true;
            try
            {
                SelectedItems = selectNodeItems.ToArray();
            }
            finally
            {
                _isSelectedAddItemsChanging = false;
            }
        }

        public virtual IEnumerable<Object> AddBlockChildren(IEnumerable<Object> selectNodeItems, List<DiagramItemViewModel> blockItems)
        {
            // The loop casts each element to DiagramItemViewModel, so callers pass only those.
            // blockItems receives the view models for all ids in each selected item's block, and
            // the result is a union, so an item found both ways appears once.
            foreach (DiagramItemViewModel item in selectNodeItems)
            {
                List<int> IDList = ItemIdsInSelectedBlock(item);
                if (IDList != null)
                {
                    foreach (var blockId in IDList)
                    {
                        blockItems.AddRange(Items.Where(i => i.Id == blockId));
                    }
                }
            }
            selectNodeItems = selectNodeItems.Union(blockItems);

            return selectNodeItems;
        }

        private EditType GetEditType()
        {
            // Compares exact runtime types. Only UserDefinedItemEditAreaViewModel itself yields
            // UserDefinition; every other type, including its subclasses, yields Program.
            EditType editType = EditType.Program;
            if (this.GetType() == typeof(EditAreaViewModel))
            {
                editType = EditType.Program;
            }
            if (this.GetType() == typeof(UserDefinedItemEditAreaViewModel))
            {
                editType = EditType.UserDefinition;
            }
            return editType;
        }
        /// <summary>
        /// プロパティウィンドウ更新イベント発行
        /// </summary>
        public void ShowPropertyWindow()
        {
            // The property panel gets the selection's single unit paired with the model and the
            // undo manager, or null when there is no single unit. The help pane then gets that
            // unit's type, and an EXSR item also announces its subroutine index.
            if (GetEditType() == EditType.Program)
            {
                Ea.GetEvent<ShowPropertyWindowEvent>().Publish(new ShowPropertyWindowValue(GetSelectPropertyItems(), Model.Program._UndoManager));
            }
            if (GetEditType() == EditType.UserDefinition)
            {
                Ea.GetEvent<ShowUserPropertyWindowEvent>().Publish(new ShowPropertyWindowValue(GetSelectPropertyItems(), Model.Program._UndoManager));
            }

            // ヘルプファイルを表示
            ItemModelBase parentItem = GetParentOfSelectedModels();
            String itemType = parentItem?.ItemType;
            if (parentItem is UserDefinedItemInstanceModel)
            {
                UserDefinedItemInstanceModel userDefinedItem = (UserDefinedItemInstanceModel)parentItem;
                // For a user-defined instance the help key appends UserItemId minus one to the
                // type; an instance with UserItemId 3 gets "2" appended.
                itemType += (userDefinedItem.UserItemId - 1);
            }

            if (parentItem != null && parentItem.ItemType == "EXSR")
            {
                // The first property value of an EXSR item is parsed as an integer and published
                // as the selected subroutine index. A missing, null or non-numeric value publishes
                // nothing.
                Fenrorex.Sel.Property.EXSRItem subroutineBlock = parentItem.ItemInstance as Fenrorex.Sel.Property.EXSRItem;

                if (subroutineBlock != null && subroutineBlock.GetPropertyData().FirstOrDefault() != null)
                {
                    var propertyData = subroutineBlock.GetPropertyData().First();
                    int index;
                    if (propertyData.PropertyValue != null && Int32.TryParse(propertyData.PropertyValue.ToString(), out index))
                    {
                        Ea.GetEvent<SelectedSubroutineItemChangedEvent>().Publish(new SelectItemIndexValue(index));
                    }
                }
            }

            // Types listed in ToolBoxNoShowItems get no help update.
            if (SelCommon.Constants.StaticConstants.ToolBoxNoShowItems.Contains(itemType))
            {
                return;
            }

            Ea.GetEvent<SelectHelpItemEvent>().Publish(new SelectHelpItemValue(GetEditType().ToString(), itemType));
        }

        /// <summary>
        /// プロパティウィンドウ消去イベント発行
        /// </summary>
        public void ClearPropertyWindow()
        {
            // Publishes a null selection to the property window matching the edit type, and a null
            // help item.
            if (GetEditType() == EditType.Program)
            {
                Ea.GetEvent<ShowPropertyWindowEvent>().Publish(new ShowPropertyWindowValue(null));
            }
            if (GetEditType() == EditType.UserDefinition)
            {
                Ea.GetEvent<ShowUserPropertyWindowEvent>().Publish(new ShowPropertyWindowValue(null));
            }
            Ea.GetEvent<SelectHelpItemEvent>().Publish(new SelectHelpItemValue(GetEditType().ToString(), null));
        }

        /// <summary>
        /// 指定IDを選択状態にする
        /// </summary>
        /// <param name="id"></param>
        public void SelectItem(Int32 id)
        {
            // Replaces the selection with exactly this id; an id with no view model is logged and
            // the old selection is kept.
            SelectItems(new List<Int32>() { id });
        }
        private void SelectItems(List<Int32> nodeIDs)
        {
            IEnumerable<DiagramItemViewModel> nodeItems = (from i in Items
                                                           where nodeIDs.Contains(i.Id)
                                                           select i) as IEnumerable<DiagramItemViewModel>;

            if (nodeItems == null || nodeItems.Count() == 0)
            {
                _log.Error(
                    "select drop item is null.");
                return;
            }

            SelectItems(nodeItems);
        }
        protected void SelectItems(IEnumerable<IDiagramItemViewModel> nodeItems)
        {
            // An empty source is logged and the selection is kept; otherwise the selection becomes
            // an array copy of the items.
            if (nodeItems == null || nodeItems.Count() == 0)
            {
                _log.Error(
                    "select items source is null.");
                return;
            }

            SelectedItems = nodeItems.ToArray();
        }
        protected void SelectAddItems(IList<IDiagramItemViewModel> items)
        {
            // Collects items to select after the next Undo or Redo. Dummy diagram items are
            // skipped, and duplicates are not checked.
            if (items == null || items.Count == 0)
            {
                return;
            }

            foreach (var item in items)
            {
                if (!(item is DiagramItemViewModel && (item as DiagramItemViewModel).IsDummyItem))
                {
                    _AddSelectItems.Add(item);
                }
            }
        }

        /// <summary>
        /// Shows the property dialog.
        /// </summary>
        /// <param name="item">The clicked item.</param>
        protected void ShowPropertyDialogActionChanged(Object item)
        {
            DiagramItemViewModel diagram = item as DiagramItemViewModel;
            // Ignored when the clicked object is not an item, when nothing is selected, or in Run
            // mode. User-defined items publish EditUserDefEvent instead of opening the property
            // dialog.
            if (diagram == null || SelectedItems == null || SelectedItems.Count() == 0)
            {
                return;
            }

            if (ExecuteProgramInfo.Instance.Mode == Mode.Run)
            {
                return;
            }

            if (diagram.DiagramType == DiagramItemType.UserDef)
            {
                Ea.GetEvent<EditUserDefEvent>().Publish();
                return;
            }
            ShowPropertyDialog();
        }

        /// <summary>
        /// for Project Property Editor
        /// </summary>
        public void ShowPropertyDialog()
        {
            // Wraps the dialog request in its own transaction, committed right after Publish
            // returns. Edits that subscribers make before returning therefore fall inside that
            // transaction.
            _editAreaModel.Program._UndoManager.StartTransaction("EditAreaViewModel", "ShowPropertyDialog");

            if (GetEditType() == EditType.Program)
            {
                Ea.GetEvent<ShowPropertyDialogEvent>().Publish(new ShowPropertyDialogValue(GetSelectPropertyItems(), Model.Program._UndoManager));
            }
            if (GetEditType() == EditType.UserDefinition)
            {
                Ea.GetEvent<ShowUserPropertyDialogEvent>().Publish(new ShowPropertyDialogValue(GetSelectPropertyItems(), Model.Program._UndoManager));
            }

            _editAreaModel.Program._UndoManager.RootTransaction?.Commit();
        }
        /// <summary>
        /// for Bitmap store
        /// </summary>
        public void SaveBitmap()
        {
            // Bitmap saving is requested through the event matching the edit type.
            if (GetEditType() == EditType.Program)
            {
                this.Ea.GetEvent<SaveBitmapEvent>().Publish();
            }
            if (GetEditType() == EditType.UserDefinition)
            {
                this.Ea.GetEvent<SaveUserDefBitmapEvent>().Publish();
            }
        }

        /// <summary>
        /// UTD作成
        /// </summary>
        public void CreateUserDef()
        {
            // Only program editing publishes the creation request; from a user-definition area
            // this does nothing.
            if (GetEditType() == EditType.Program)
            {
                Ea.GetEvent<CreateUserDefEvent>().Publish();
            }
        }

        internal void CreateSubroutine()
        {
            Ea.GetEvent<CreateSubroutineEvent>().Publish();
        }

        internal bool CanCreateSubroutine()
        {
            // Allowed only in an area that is neither a user-definition nor a subroutine area,
            // with a non-empty selection that the model considers continuous.
            if (GetEditType() == EditType.UserDefinition)
            {
                return false;
            }

            if (this is SubroutineEditAreaViewModel)
            {
                return false;
            }
            if (SelectedItems == null || SelectedItems.Count() == 0)
            {
                return false;
            }
            if (!IsContinuingSelectedItems)
            {
                return false;
            }
            return true;
        }

        protected List<Object> GetSelectPropertyItems()
        {
            // Returns a two-element list of the selection's single unit and the model, or null
            // when the selection is not exactly one unit.
            ItemModelBase item = GetParentOfSelectedModels();
            if (item == null)
            {
                return null;
            }
            return GetPropertyItemsFromNodeID(item.Id);
        }

        protected List<Object> GetPropertyItemsFromNodeID(Int32 id)
        {
            List<Object> items = null;
            // Uses the indexer, so the id is expected to be present in IdDictionary.
            ItemModelBase item = Model.Program.IdDictionary[id];
            if (item != null)
            {
                items = new List<Object>();
                items.Add(item);
                items.Add(Model);
            }
            return items;
        }
        public virtual List<int> ItemIdsInSelectedBlock(DiagramItemViewModel item)
        {
            // A null item gives null; otherwise the lookup is by the item's id.
            if (item == null)
            {
                return null;
            }
            return ItemIdsInSelectedBlock(item.Id);
        }

        /// <summary>
        /// Gets the item ids in selected block.
        /// </summary>
        /// <param name="id">The item id.</param>
        /// <returns>List of Block ids</returns>
        protected List<int> ItemIdsInSelectedBlock(Int32 id)
        {
            // Ids missing from IdDictionary are logged and give null; otherwise the program lists
            // the ids belonging to the item.
            if (!Model.Program.IdDictionary.ContainsKey(id))
            {
                _log.Error(
                    string.Format("item not exists IDDictionary. id:{0}", id));
                return null;
            }
            ItemModelBase item = Model.Program.IdDictionary[id];
            if (item == null)
            {
                return null;
            }
            return Model.Program.GetItemIdList(item);
        }
        public virtual List<ItemModelBase> ItemsInSelectedBlock(DiagramItemViewModel item)
        {
            if (item == null)
            {
                return null;
            }
            // A block returns all its items from the program, and any other item returns a
            // one-element list of itself.
            ItemModelBase blockItem = Model.Program.IdDictionary[item.Id];
            if (blockItem == null)
            {
                return null;
            }
            if (blockItem is BlockItemModel)
            {
                return Model.Program.GetItemList(blockItem);
            }
            return new List<ItemModelBase>() { blockItem };
        }

        protected int GetParentBlockID(int id)
        {
            // SelectedRemoveItemsChanged treats a result of -1 as not inside a block.
            return Model.Program.GetParentBlockID(id);
        }

        /// <summary>
        /// Gets the id of the block the given item is in.
        /// </summary>
        /// <param name="id">The diagram item ID.</param>
        /// <returns>Block ID(-1 if not found).</returns>
        protected int GetSelfBlockID(int id)
        {
            return Model.Program.GetSelfBlockID(id);
        }

        public List<ItemModelBase> GetSelectedModels()
        {
            // Returns null when nothing real is selected; otherwise the non-dummy selected items
            // are converted to block units.
            if (SelectedItems == null) return null;
            IEnumerable<DiagramItemViewModel> selectNodeItems = (from i in SelectedItems
                                                                 where i is DiagramItemViewModel &&
                                                                     (i as DiagramItemViewModel).IsDummyItem == false
                                                                 select i).Cast<DiagramItemViewModel>();
            if (selectNodeItems == null || selectNodeItems.Count() <= 0)
            {
                return null;
            }

            return BlockItemizeSelection(selectNodeItems).ToList();
        }

        /// <summary>
        /// Gets the parent of selected models.
        /// In this case, "Parent" mean that the block-item in the selection-range. if single block is selected, parent is itself.
        /// </summary>
        /// <returns></returns>
        protected ItemModelBase GetParentOfSelectedModels()
        {
            // Returns null unless the selection forms exactly one unit. A single block yields its
            // first contained item, and any other single unit yields itself.
            List<ItemModelBase> blockItemized = GetSelectedModels();
            if (blockItemized == null || blockItemized.Count != 1 || blockItemized[0] == null) return null;

            BlockItemModel blockItem = blockItemized[0] as BlockItemModel;
            if (blockItem == null) return blockItemized[0];

            return (blockItem).ContainingItems[0];
        }
        internal IEnumerable<DiagramItemViewModel> GetItemsBetweenTwoItems(DiagramItemViewModel fromItemObject,
                                                                    DiagramItemViewModel toItem)
        {
            // Maps the model's range back to view models, and a range that is a single block
            // expands to that block's contained items. Items.First throws if a model has no view
            // model, and a null start returns null.
            if (fromItemObject != null)
            {
                var fromItem = fromItemObject;
                var blockItems = Model.GetItemsBetweenTwoItems(fromItem, toItem);
                if (blockItems.Count() == 1 && blockItems.First() is BlockItemModel)
                {
                    return (blockItems.First() as BlockItemModel).ContainingItems.Select(item => Items.First
                                                                                                       (i =>
                                                                                                        i.Id == item.Id));
                }
                else
                {
                    return blockItems.Select(item => Items.First
                                                                                                       (i =>
                                                                                                        i.Id == item.Id));
                }
            }

            return null;
        }

        protected void ChangeSelectItemID(SelectItemIndexValue value)
        {
            if (value == null)
            {
                return;
            }

            // Values for another program are ignored, so edit areas for different programs can
            // share the aggregator events.
            if (Model.Program.ProgramId != value.ProgramNo)
            {
                return;
            }

            // The selection is cleared before the id is applied through the SelectedItemID setter.
            this.SelectedItems = null;
            this.SelectedItemID = value.SelectItemIDIndex;
        }



    }
}
