/*
 * View model for editing a user-defined item's diagram. It can start from a range selected in a
 * program: the selection is copied into a fresh model and dropped on its first connector. It can
 * also start from an existing UserDefinedItemModel, or with no model given. Any EditMode other
 * than None disables diagram editing and every drop of buffered or dragged items. Drop rules
 * follow the same depth arithmetic as the subroutine view, using the user-item paste buffer. Two
 * selection events are subscribed, one on the publisher thread and one on the UI thread, both to
 * ChangeSelectItemID, and OnDispose removes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using EditArea.Models;
using EditArea.ViewModels;
using EditArea.Services;
using System.Collections.Specialized;
using EditArea.Constants;
using EditArea.Interfaces;
using SelCommon.Enums;
using Prism.Events;
using Common.Helper;
using EventAggregator;
using DropCheckTypes = EditArea.Models.BaseEditAreaModel.DropCheckTypes;

namespace EditArea.ViewModels
{
    public class UserDefinedItemEditAreaViewModel : BaseEditAreaViewModel
    {
        /// <summary>
        /// Modelへの参照
        /// </summary>
        public UserDefinedItemEditAreaModel ThisModel
        {
            get
            {
                // Hard cast: another model type throws InvalidCastException, and a null model
                // yields null.
                return (UserDefinedItemEditAreaModel)base.Model;
            }
        }

        /// <summary>
        /// Only the constructors that take an edit mode set this.
        /// </summary>
        public UserDefineEditMode EditMode { get; private set; }

        /// <summary>
        /// ユーザ定義Diagramコントロールを読み込んだ場合、このコンストラクタが必要です。
        /// </summary>
        public UserDefinedItemEditAreaViewModel(IEventAggregator ea, int programId = 0)
            : base(ea, programId)
        {
        }

        /// <summary>
        /// 区間選択から登録を行った場合
        /// </summary>
        public UserDefinedItemEditAreaViewModel(IEnumerable<ItemModelBase> selected, IEventAggregator ea, int programId, string itemName, string explanation, UserDefineEditMode edMode, EditAreaModel editAM = null)
            : base(selected, ea, programId, editAM)
        {
            // The name and explanation are written to the program model after the base constructor
            // has built it.
            ThisModel.ThisProgram.UserItemName = itemName;
            ThisModel.ThisProgram.Explanation = explanation;
            this.EditMode = edMode;
            // The view allows diagram editing only in mode None, and the model receives the same
            // mode.
            this.CanEditDiagram = ((edMode == UserDefineEditMode.None) ? true : false);
            ThisModel.Editmode = edMode;
            Ea = ea;
            // PublisherThread runs the handler synchronously on whatever thread publishes, while
            // the second event is marshalled to the UI thread.
            Ea.GetEvent<SelectedUserDefItemChangedEvent>().Subscribe(ChangeSelectItemID, ThreadOption.PublisherThread);
            Ea.GetEvent<SelectedUIUserDefItemChangedEvent>().Subscribe(ChangeSelectItemID, ThreadOption.UIThread);
        }

        /// <summary>
        /// 指定したユーザ定義項目を読み込んだ場合
        /// </summary>
        public UserDefinedItemEditAreaViewModel(UserDefinedItemModel model, IEventAggregator ea, UserDefineEditMode edMode, int programId = 0)
            : base((DiagramModelBase)model, ea, programId)
        {
            // Same setup as the range-selection constructor, but the item name and explanation
            // come from the loaded model rather than from arguments.
            this.EditMode = edMode;
            this.CanEditDiagram = ((edMode == UserDefineEditMode.None) ? true : false);
            ThisModel.Editmode = edMode;
            Ea = ea;
            Ea.GetEvent<SelectedUserDefItemChangedEvent>().Subscribe(ChangeSelectItemID, ThreadOption.PublisherThread);
            Ea.GetEvent<SelectedUIUserDefItemChangedEvent>().Subscribe(ChangeSelectItemID, ThreadOption.UIThread);
        }


        public override void InitializeEditAreaVM(IEnumerable<ItemModelBase> selected, int programId, EditAreaModel editAreaModel)
        {

            try
            {
                // A fresh user-defined item model is created with no source model; the selected
                // items are added to it below.
                this._editAreaModel = FactoryHolder.UserDefinedItemEditAreaModelFactory.Create((UserDefinedItemModel)null, editAreaModel, programId, false);
                // If the model fails validation, no view models are built and no exception is
                // raised.
                if (this._editAreaModel.IsValidModel)
                {//Modelが妥当性を満たしている場合のみ、ViewModelの初期化を行う。
                    this.InitializeAndAddHandler<UserDefinedItemModel>();
                    //区間選択TooltipからEditAreaModel初期化を行った場合
                    if (selected != null)
                    {
                        //区間選択したアイテムは本データベースから一時データベースへのキーが変わっており、コピーすることでそのキーをリセットする
                        IOrderedEnumerable<ItemModelBase> copiedSelected = this._editAreaModel.BlockItemizeSelection(selected, false);

                        //一番先頭のConnectorにドロップする
                        ConnectorModel frconnector = this._editAreaModel.ConnectorCollection.First();
                        // Dropping the copied block on the first connector places it at the start
                        // of the new diagram.
                        IEnumerable<int> nodeIDs = this._editAreaModel.ExecuteDropFromBuffer(copiedSelected, frconnector, false);
                        // A null or empty id list means nothing was placed, and this is treated as
                        // a fatal initialisation error.
                        if (nodeIDs == null || nodeIDs.Count() <= 0)
                        {
                            string error = string.Format("Building initial item structure from selected source failed ({0})", selected);
                            _log.Error(error);
                            throw new Exception(error);
                        }
                        // Grid coordinates are recomputed only after a successful drop.
                        Model.Program.UpdateGridCoordinate();
                    }
                }
            }
            catch (Exception e)
            {
                _log.Fatal(string.Format("Exception occured during VM initialization. ({0})", e));
                // _editAreaModel is still null if the factory itself threw.
                if(_editAreaModel != null)
                    _editAreaModel.IsValidModel = false;
                // The rethrow keeps the original exception and stack trace for the caller, after
                // the model has been marked invalid.
                throw;
            }
        }
        /// <summary>
        /// Items, Connectionsを再構成する。
        /// </summary>
        /// <remarks>
        /// selectionも再構成されます。
        /// </remarks>
        protected override void buildViewModels()
        {
            Func<ItemModelBase, DiagramItemViewModel> itemVMCreator = model => new DiagramItemViewModel(this, model);
            // Lazy delays creating the collection that mirrors ThisModel.NodeCollection until it
            // is first read.
            _items = new Lazy<ObservableCollection<DiagramItemViewModel>>(() => new ObservableViewModelCollection<DiagramItemViewModel, ItemModelBase>(ThisModel.NodeCollection, itemVMCreator));

            Func<ConnectorModel, ConnectorViewModel> connectVMCreator = model => new ConnectorViewModel(this, model);
            _connections = new Lazy<ObservableCollection<ConnectorViewModel>>(() => new ObservableViewModelCollection<ConnectorViewModel, ConnectorModel>(ThisModel.ConnectorCollection, connectVMCreator));

            // These handlers dispose removed view models and reselect restored items; OnDispose
            // detaches them.
            this.Items.CollectionChanged += Items_CollectionChanged;
            this.Connections.CollectionChanged += Connections_CollectionChanged;
        }


        /// <summary>
        /// 登録完了後の後処理
        /// </summary>
        public override void ClearingUpAfterSave()
        {
            this.ThisModel.ClearingUpAfterSave();
        }

        /// <summary>
        /// ConnectorのObservableCollection変更時
        /// </summary>
        private void Connections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Remove actions dispose connector view models.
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


        /// <summary>
        /// DiagramItemViewModelのObservableCollection変更時
        /// </summary>
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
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
            //Undo/Redo等でObservableCollectionに追加された場合選択ができていないので
            //選択させておく
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // An Add with no new items has nothing to select.
                if (e.NewItems == null || e.NewItems.Count == 0)
                {
                    return;
                }
                // Outside undo and redo, added items leave the current selection unchanged.
                if (this.Model.Program._UndoManager.IsPerformingUndo ||
                    this.Model.Program._UndoManager.IsPerformingRedo)
                {
                    List<IDiagramItemViewModel> tmpsel = new List<IDiagramItemViewModel>();
                    foreach (var elem in e.NewItems)
                    {
                        // The as-cast turns an element that does not implement
                        // IDiagramItemViewModel into a null entry.
                        tmpsel.Add(elem as IDiagramItemViewModel);
                    }
                    this.SelectAddItems(tmpsel);
                }
            }
        }

        /// <summary>
        /// リソースを解放する。
        /// </summary>
        protected override void OnDispose()
        {
            // Both collection handlers and both event subscriptions are removed before the base
            // disposal.
            this.Items.CollectionChanged -= Items_CollectionChanged;
            this.Connections.CollectionChanged -= Connections_CollectionChanged;
            Ea.GetEvent<SelectedUserDefItemChangedEvent>().Unsubscribe(ChangeSelectItemID);
            Ea.GetEvent<SelectedUIUserDefItemChangedEvent>().Unsubscribe(ChangeSelectItemID);
            base.OnDispose();
        }

        public override Func<object, Collection<int>, bool> CanDropFunc
        {
            get
            {
                // Each read creates a new delegate bound to the Collection<int> overload below.
                return new Func<object, Collection<int>, bool>(this.CanDropFuncChanged);
            }
        }

        protected override bool CanDropFuncChanged(object connectorVM, Collection<int> nodeIDs)
        {
            //編集モードの場合false
            if (this.EditMode != UserDefineEditMode.None)
            {
                return false;
            }

            //ユーザ定義内へのEXSR・ユーザ定義項目の貼り付けを禁止する
            if (nodeIDs == null)
            {
                if (PasteService.CopiedUserModels.Any(item => item.ItemType == "EXSR"))
                {
                    return false;
                }
                if (PasteService.CopiedUserModels.Any(item => (item.ItemType == null) ? false : item.ItemType.StartsWith("UDEF")))
                {
                    return false;
                }

            }
            //connectVMがConnectorViewModelでなかったら不妥当
            if (connectorVM == null || !(connectorVM is ConnectorViewModel))
            {
                // For a non-null object that is not a ConnectorViewModel, the as-cast gives null
                // and reading From throws; the catch logs that exception instead.
                try
                {
                    _log.Error(string.Format("illegal argument connector = {0}", connectorVM == null ? null
                        : (connectorVM as ConnectorViewModel).From.Id.ToString() + (connectorVM as ConnectorViewModel).To.Id.ToString()));
                }
                catch (Exception e)
                {
                    _log.Error(string.Format("illegal connector {0}", e));
                }
                return false;
            }

            // Unlike the subroutine view, dragged ids are passed on whole: no leading source
            // marker is removed or resolved.
            if (nodeIDs == null)
            {
                return this.IsNestLevelAcceptable(connectorVM as ConnectorViewModel, PasteService.CopiedUserModels, DropCheckTypes.All);
            }
            else
            {
                return this.IsNestLevelAcceptable(connectorVM as ConnectorViewModel, nodeIDs, DropCheckTypes.All);
            }
        }

        internal override bool CanDropFuncChanged(object connectorVM, string itemType)
        {
            // This palette check does not look at EditMode, only at the connector and the item
            // type.
            if (!(connectorVM is ConnectorViewModel)) { return false; }

            if (itemType.StartsWith("UDEF")) { return false; }

            ConnectorViewModel connector = connectorVM as ConnectorViewModel;

            switch (itemType)
            {
                case "DWXX":
                case "EDDO":
                case "IFXX":
                case "EDIF":
                    // Example: a connector at depth 1, plus 1 for the new block, plus a caller
                    // depth of 2, gives 4, which is compared with IfAndLoopNest.
                    return (connector.IfAndLoopNestLevel + 1 + ThisModel.DeepestCallerIFLOOPDepth) <=
                        RuntimeConstants.GetInstance().IfAndLoopNest ? true : false;
                case "SLCT":
                case "EDSL":
                    return (connector.SelectNestLevel + 1 + ThisModel.DeepestCallerSELECTDepth) <=
                        RuntimeConstants.GetInstance().SelectiveNest ? true : false;
                case "LEAV":
                case "ITER":
                    // LEAV and ITER are allowed only where the model reports the connector as
                    // lying at a loop's top level.
                    return Model.IsConnectorAtLoopTopLevel(connector.From.Id, connector.To.Id);
                case "UDEF":
                case "EXSR":
                    return false;
                default:
                    return true;
            }
        }


        /// <summary>
        /// Same rules as the subroutine view: LeavAndIter checks only the loop position, NestLevel
        /// checks only the depth limits, and All checks both. The depth limits apply to the
        /// connector's depth plus the block's depth plus the deepest caller depth.
        /// </summary>
        protected sealed override bool IsNestLevelAcceptableCommon(ConnectorViewModel connectorVM, int selectLevel, int ifLoopLevel, DropCheckTypes CheckType, bool HasLeavOrIterInTopLevel)
        {
            switch (CheckType)
            {
                case DropCheckTypes.LeavAndIter:
                    return Model.IsConnectorAtLoopTopLevel(connectorVM.From.Id, connectorVM.To.Id);
                case DropCheckTypes.NestLevel:
                    return (((connectorVM.IfAndLoopNestLevel + ifLoopLevel + ThisModel.DeepestCallerIFLOOPDepth) <= RuntimeConstants.GetInstance().IfAndLoopNest) &&
                        ((connectorVM.SelectNestLevel + selectLevel + ThisModel.DeepestCallerSELECTDepth) <= RuntimeConstants.GetInstance().SelectiveNest)) ? true : false;
                case DropCheckTypes.All:
                    // The last condition amounts to: no top-level LEAV or ITER in the block, or
                    // else the connector must sit at a loop's top level.
                    return (((connectorVM.IfAndLoopNestLevel + ifLoopLevel + ThisModel.DeepestCallerIFLOOPDepth) <= RuntimeConstants.GetInstance().IfAndLoopNest) &&
                        ((connectorVM.SelectNestLevel + selectLevel + ThisModel.DeepestCallerSELECTDepth) <= RuntimeConstants.GetInstance().SelectiveNest) &&
                        (((!HasLeavOrIterInTopLevel)) || ((HasLeavOrIterInTopLevel) && Model.IsConnectorAtLoopTopLevel(connectorVM.From.Id, connectorVM.To.Id))));
                default:
                    _log.Error(string.Format("Unknown Drop check type {0} ", CheckType));
                    return false;
            }
        }

        /// <summary>
        /// カット or 削除を行った結果、妥当性チェックに引っかからないかを判定する
        /// </summary>
        public override bool IsLevelAfterCutAcceptable()
        {
            // An empty selection is reported as not acceptable.
            if (this.SelectedItems == null || this.SelectedItems.Count() == 0) return false;
            //カット 又は ドラッグ/コピペ前事前計算
            IEnumerable<DiagramItemViewModel> selectedItem = this.SelectedItems.Where(o => o is DiagramItemViewModel).Select(o => (DiagramItemViewModel)o);
            IOrderedEnumerable<ItemModelBase> items = this.BlockItemizeSelection(selectedItem, true);

            //結果的に妥当な状態で残っていればtrue
            return ThisModel.IsLevelAfterCutAcceptable(items);
        }
    }
}
