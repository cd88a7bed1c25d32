/*
 * Acts as the view model of a flow-diagram editor for one program. It wraps the model's node and
 * connector collections in lazily built view-model collections and checks whether a drop, move,
 * paste or cut stays within the nesting limits. Accepted edits run through the model, and the
 * moved or pasted items are then selected. Selection events from the view pass through the add,
 * remove, single and shift callbacks into SelectionChanged, which widens the selection to whole
 * blocks. A shared flag stops the selection writes that these handlers make from re-entering them.
 * Other methods replace a selection with a user-defined item instance, expand such instances back
 * into their definition, or move a selection into a subroutine: DoMainRoutine runs first and
 * DoSubRoutine after it.
 */
using EditArea.Constants;
using EditArea.Interfaces;
using EditArea.Models;
using EditArea.Services;
using Prism.Commands;
using Prism.Events;
using SelCommon.Helper;
using SelCommon.Models;
using Common.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.Specialized;

using Fenrorex.Sel.Property;
using Fenrorex.Sel.SelFunctionBlock;

using EventAggregator;

namespace EditArea.ViewModels
{
    public class EditAreaViewModel : BaseEditAreaViewModel
    {
        /// <summary>
        /// Re-entrancy guard. It is true while this class assigns SelectedItems itself, so the
        /// selection callbacks and SelectionChanged that this assignment triggers return early
        /// instead of changing the selection again.
        /// </summary>
        private bool _isSelectedAddItemsChanging = false;

        /// <summary>
        /// Typed view of the base Model. The cast throws InvalidCastException if Model is not an
        /// EditAreaModel.
        /// </summary>
        public EditAreaModel ThisModel {
            get {
                return (EditAreaModel)this.Model;
            }
        }

        /// <summary>
        /// Both constructors subscribe ChangeNavigationDisplayStatus on the UI thread, and
        /// OnDispose removes that subscription again.
        /// </summary>
        public EditAreaViewModel(IEventAggregator ea,  int programId = 0)
            : base(ea, programId) {
            // Add what EditAreaViewModel needs bind here.
            Ea.GetEvent<ShowNavigationEvent>().Subscribe(this.ChangeNavigationDisplayStatus, ThreadOption.UIThread);
        }

        public EditAreaViewModel(ProgramModel model, IEventAggregator ea, int programId = 0) : base(model, ea, programId) {
            Ea.GetEvent<ShowNavigationEvent>().Subscribe(this.ChangeNavigationDisplayStatus, ThreadOption.UIThread);
        }

        protected override void Program_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Reacts only when the program reports an item with incomplete properties. That item
            // is selected, and IsScrollSelectedItem is raised and then reset in the finally block,
            // so a listener sees a short true pulse even if SelectItem throws.
            if (e.PropertyName == "IncompletedPropertyPrgNo") {
                if (this._editAreaModel.Program.IncompletedPropertyPrgNo != null) {
                    try {
                        SelectItem(this._editAreaModel.Program.IncompletedPropertyPrgNo.Value);
                        IsScrollSelectedItem = true;
                    }
                    finally {
                        IsScrollSelectedItem = false;
                    }
                }
            }
        }

        /// <summary>
        /// Both collections are lazy and are built on first access. The CollectionChanged
        /// subscriptions below read Items and Connections, so the wrappers are created here.
        /// </summary>
        protected override void buildViewModels() {
            // Items
            Func<ItemModelBase, DiagramItemViewModel> itemVMCreator = (model) => new DiagramItemViewModel(this, model);
            Func<ObservableCollection<DiagramItemViewModel>> itemCreator = () => new ObservableViewModelCollection<DiagramItemViewModel, ItemModelBase>(Model.NodeCollection, itemVMCreator);
            _items = new Lazy<ObservableCollection<DiagramItemViewModel>>(itemCreator);
            // Connections
            Func<ConnectorModel, ConnectorViewModel> connectVMCreator = (model) => new ConnectorViewModel(this, model);
            Func<ObservableCollection<ConnectorViewModel>> connectCreator = () => new ObservableViewModelCollection<ConnectorViewModel, ConnectorModel>(Model.ConnectorCollection, connectVMCreator);
            _connections = new Lazy<ObservableCollection<ConnectorViewModel>>(connectCreator);

            // ExecuteProgramInfo is a shared singleton, so this handler must be removed in
            // OnDispose, as it is there, or the singleton would keep this view model alive.
            ExecuteProgramInfo.Instance.PropertyChanged += ExecuteProgram_PropertyChanged;

            this.Items.CollectionChanged += Items_CollectionChanged;
            this.Connections.CollectionChanged += Connections_CollectionChanged;
        }

        public override void ClearingUpAfterSave() {
            this.Model.ClearingUpAfterSave();
        }

        private void ExecuteProgram_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Only a change of the execution Mode affects whether the diagram can be edited, so
            // any other property name is ignored.
            if (e.PropertyName != "Mode") {
                return;
            }
            RaisePropertyChanged("CanEditDiagram");
        }

        private void Connections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // Connector view models that leave the collection are disposed here, because the
            // wrapper collection removes them when their models are removed.
            if (e.Action == NotifyCollectionChangedAction.Remove) {
                foreach (var item in e.OldItems) {
                    if (item is ConnectorViewModel) {
                        (item as ConnectorViewModel).Dispose();
                    }
                }
            }
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if (e.Action == NotifyCollectionChangedAction.Remove) {
                // Removed item view models are disposed through the Common.BaseViewModel cast.
                foreach (var item in e.OldItems) {
                    if (item is DiagramItemViewModel) {
                        ((Common.BaseViewModel)(item as DiagramItemViewModel)).Dispose();
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Add) {
                // Items added during undo or redo are selected so the restored items show up as
                // the current selection. Normal additions are selected by Paste and Move.
                if (e.NewItems == null || e.NewItems.Count == 0) { return; }

                if (Model.Program._UndoManager.IsPerformingUndo || Model.Program._UndoManager.IsPerformingRedo) {
                    var blockItems = new List<IDiagramItemViewModel>();

                    foreach (var newItem in e.NewItems) {
                        blockItems.Add(newItem as IDiagramItemViewModel);
                    }
                    SelectAddItems(blockItems);
                }
            }
        }

        /// <summary>
        /// Undoes every subscription made by the constructors and buildViewModels before base
        /// cleanup.
        /// </summary>
        protected override void OnDispose() {
            ExecuteProgramInfo.Instance.PropertyChanged -= ExecuteProgram_PropertyChanged;

            Items.CollectionChanged -= Items_CollectionChanged;
            Connections.CollectionChanged -= Connections_CollectionChanged;

            Ea.GetEvent<ShowNavigationEvent>().Unsubscribe(this.ChangeNavigationDisplayStatus);

            base.OnDispose();
        }

        /// <summary>
        /// Hands the view a delegate that checks a drag of existing nodes onto a connector.
        /// </summary>
        public override Func<object, Collection<Int32>, bool> CanDropFunc {
            get {
                return this.CanDropFuncChanged;
            }
        }

        protected override bool CanDropFuncChanged(object connectorVM, Collection<int> nodeIDs) {
            IEnumerable<ItemModelBase> nodeItems = null;

            // Rejects a target that is not a connector. Any exception thrown while building the
            // log text is caught and logged in its place.
            if (connectorVM == null || !(connectorVM is ConnectorViewModel)) {
                try {
                    _log.Error(string.Format("illegal argument connector = {0}", connectorVM == null ? null : (connectorVM as ConnectorViewModel).From.Id.ToString() + (connectorVM as ConnectorViewModel).To.Id.ToString()));
                }
                catch (Exception e) {
                    _log.Error(string.Format("illegal connector {0}", e));
                }
                return false;
            }

            // CutComand internally inserts 0 in front of indexes.  This means what is supposedly moving is in the indexed collection.
            // Therefore the first item is the index value for Subroutine,
            if (nodeIDs == null) {
                // A null id list means the items come from the clipboard, so the copied models in
                // PasteService are checked instead.
                return IsNestLevelAcceptable(connectorVM as ConnectorViewModel, PasteService.CopiedModels, BaseEditAreaModel.DropCheckTypes.MultiItemMove);
            }
            // Moving Sequence repository indxed items
            var moveSource = nodeIDs.First();

            // The first entry is a source marker and is removed from the caller's collection
            // itself, so the collection is changed after this call.
            nodeIDs.RemoveAt(0);

            // A marker above zero picks Subroutines[marker - 1], and the remaining ids are looked
            // up in that subroutine's IdDictionary. For example, [2, 15, 16] checks items 15 and
            // 16 of Subroutines[1]. A marker of 0 leaves nodeItems null, and the ids are checked
            // directly.
            if (moveSource > 0) {
                nodeItems = nodeIDs.Select((IDinMain) => { return (ThisModel.Program as ProgramModel).Subroutines[moveSource - 1].IdDictionary[IDinMain]; });
            }
            if (nodeItems != null) {
                return IsNestLevelAcceptable(connectorVM as ConnectorViewModel,
                    new ObservableCollection<ItemModelBase>(nodeItems), BaseEditAreaModel.DropCheckTypes.MultiItemMove);
            }
            return IsNestLevelAcceptable(connectorVM as ConnectorViewModel, nodeIDs, BaseEditAreaModel.DropCheckTypes.MultiItemMove);
        }

        /// <summary>
        /// toolbox item validation check
        /// </summary>
        /// <param name="connectorVM"></param>
        /// <param name="itemType"></param>
        /// <returns></returns>
        internal override bool CanDropFuncChanged(object connectorVM, string itemType) {
            // Check for a single toolbox item type dropped on a connector. It returns true when
            // inserting that type keeps nesting within the runtime limits.
            ConnectorViewModel conVM;

            // A type such as "UDEFabc" is split into "UDEF" and the extension "abc", and the
            // three-argument overload checks it.
            if (itemType.StartsWith("UDEF")) {
                string extention = itemType.Substring("UDEF".Length);
                return CanDropFuncChanged(connectorVM, "UDEF", extention);
            }

            // The nest level should not be determined with middle-inserting point, so it should be determined at starting point of connector.
            if (!(connectorVM is ConnectorViewModel)) {
                return false;
            }

            conVM = connectorVM as ConnectorViewModel;

            switch (itemType) {
                // Do, end-do, if and end-if add one if/loop level. With a current level of 3 and a
                // limit of 4, 3 + 1 <= 4 passes, while a current level of 4 fails.
                case "DWXX":
                case "EDDO":
                case "IFXX":
                case "EDIF":
                    // below means after inserting
                    return (conVM.IfAndLoopNestLevel + 1) <= RuntimeConstants.GetInstance().IfAndLoopNest;
                // Select and end-select are checked in the same way against the separate selective
                // nesting limit.
                case "SLCT":
                case "EDSL":
                    // below means after inserting
                    return (conVM.SelectNestLevel + 1) <= RuntimeConstants.GetInstance().SelectiveNest;
                case "LEAV":
                case "ITER":
                    // To check if Dorp Item goes to anywhere other than LV/IT deepest level.
                    return Model.IsConnectorAtLoopTopLevel(conVM.From.Id, conVM.To.Id);
                case "EXSR":
                    return true; // CAN NOT get here
                case "UDEF":
                    return false; // udef currently only from local
                default:
                    return true;
            }
        }

        /// <summary>
        /// Same checks as the two-argument overload, plus a user-defined item check that uses the
        /// extension.
        /// </summary>
        internal bool CanDropFuncChanged(object connectorVM, string itemType, string extention) {
            if (!(connectorVM is ConnectorViewModel)) {
                return false;
            }

            var conVM = connectorVM as ConnectorViewModel;


            switch (itemType) {
                case "DWXX":
                case "EDDO":
                case "IFXX":
                case "EDIF":
                    return (conVM.IfAndLoopNestLevel + 1) <= RuntimeConstants.GetInstance().IfAndLoopNest;
                case "SLCT":
                case "EDSL":
                    return (conVM.SelectNestLevel + 1) <= RuntimeConstants.GetInstance().SelectiveNest;
                case "LEAV":
                case "ITER":
                    // To check if Dorp Item goes to anywhere other than LV/IT deepest level.
                    return Model.IsConnectorAtLoopTopLevel(conVM.From.Id, conVM.To.Id);
                case "UDEF":
                    // The model decides for a user-defined item from its extension and from both
                    // current nest levels of the connector.
                    return (this.Model as EditAreaModel).CanDropUserItem(itemType, extention, conVM.IfAndLoopNestLevel, conVM.SelectNestLevel);
                case "EXSR":
                    return true; // CAN NOT get here
                default:
                    return true;
            }
        }

        /// <summary>
        /// The model computes the deepest select and if/loop levels of the moved set, and whether
        /// it has a LEAV or ITER at its top level. The shared base check then compares these with
        /// the target connector.
        /// </summary>
        protected override bool IsNestLevelAcceptable(ConnectorViewModel connectorVM, Collection<int> nodeIDs, BaseEditAreaModel.DropCheckTypes CheckType) {
            bool HasLeavOrIterInTopLevel;
            int selectLevel, ifLoopLevel;

            this.Model.CalculateNestLevel(nodeIDs, CheckType, out selectLevel, out ifLoopLevel, out HasLeavOrIterInTopLevel);

            return IsNestLevelAcceptableCommon(connectorVM, selectLevel, ifLoopLevel, CheckType, HasLeavOrIterInTopLevel);
        }

        protected override bool IsNestLevelAcceptable(ConnectorViewModel connectorVM, ObservableCollection<ItemModelBase> nodeItems, BaseEditAreaModel.DropCheckTypes CheckType) {
            // An empty or null set of dragged models is rejected and logged.
            if (nodeItems == null || nodeItems.Count == 0) {
                _log.Error("Drag item is null");
                return false;
            }

            bool HasLeavOrIterInTopLevel;
            int selectLevel, ifLoopLevel;

            this.Model.CalculateNestLevel(nodeItems, CheckType, out selectLevel, out ifLoopLevel, out HasLeavOrIterInTopLevel);

            return IsNestLevelAcceptableCommon(connectorVM, selectLevel, ifLoopLevel, CheckType, HasLeavOrIterInTopLevel);
        }

        /// <summary>
        /// Adds nothing to the base check and only forwards the call.
        /// </summary>
        protected override bool IsNestLevelAcceptableCommon(ConnectorViewModel connectorVM, int selectLevel, int ifLoopLevel, BaseEditAreaModel.DropCheckTypes CheckType, bool HasLeavOrIterInTopLevel) {
            return base.IsNestLevelAcceptableCommon(connectorVM, selectLevel, ifLoopLevel, CheckType, HasLeavOrIterInTopLevel);
        }

        /// <summary>
        /// Pastes the models in dragItemCollection before the target connector. dragSource is only
        /// checked for its type, and its contents are not used.
        /// </summary>
        internal override void Paste(object dragSource, object dropTarget, ObservableCollection<ItemModelBase> dragItemCollection) {
            var itemList = dragSource as ObservableCollection<IDiagramItemViewModel>;
            var dropPoint = dropTarget as ConnectorViewModel;

            if (itemList == null || dropTarget == null || dropPoint == null) {
                _log.Error("Drag item or Drop item is null.");
                return;
            }

            // 选中的新增Items添加到画布，并选中
            if (dragSource is ObservableCollection<IDiagramItemViewModel>) {
                // The selection is regrouped into block items first, so that a block start, its
                // children and its end are inserted together.
                var blockList = BlockItemizeSelection(dragItemCollection, false);
                var pastingids = Model.ExecuteDropFromBuffer(blockList, dropPoint.ConModel, false);

                // The model returns the ids of the inserted items. With no ids, nothing is
                // selected or recalculated.
                if (pastingids == null || pastingids.Count() <= 0) {
                    return;
                }

                SelectItems(pastingids.ToList());
                // The subroutine caller depth is recalculated for the pasted models, because they
                // may contain subroutine calls.
                RecalcSubroutineCallerDepth(dragItemCollection);
            }
            else {
                _log.Error("Drag item is invalid.");
            }
        }

        private void RecalcSubroutineCallerDepth(IEnumerable<ItemModelBase> itemList) {
            this.ThisModel.RecalcSubroutineCallerDepth(itemList);
        }

        /// <summary>
        /// Moves the dragged item view models before the target connector as one undoable
        /// transaction.
        /// </summary>
        internal override void Move(object dragSource, object dropTarget) {
            var itemList = dragSource as ObservableCollection<IDiagramItemViewModel>;
            var dropPoint = dropTarget as ConnectorViewModel;

            if (itemList == null || dropTarget == null || dropPoint == null) {
                _log.Error("Drag item or Drop item is null.");
                return;
            }

            if (dragSource is ObservableCollection<IDiagramItemViewModel>) {
                Model.StartTransaction("EditAreaViewModel", "Move");
                // A move onto a connector inside the dragged items themselves is abandoned.
                if (IsTargetContainedInSource(dropPoint, itemList)) {
                    return;
                }
                // The ids of the selected items are kept so that undo and redo can select the
                // moved items again by id.
                var itemIDs = SelectedItems.Select((item) => (item as IDiagramItemViewModel).Id);

                // The redo and undo actions only restore the selection. The reselection is posted
                // to the current thread's dispatcher, so it runs after the current operation
                // finishes instead of during it.
                Func<bool> redo = () => {
                    if (itemIDs == null || itemIDs.Count() == 0) { return true; }

                    new System.Windows.Threading.DispatcherSynchronizationContext().Post((o) => {

                        var items = Items.Where((item) => itemIDs.Contains(item.Id));

                        if (items == null || items.Count() == 0) {
                            return;
                        }
                        SelectedItems = items.ToArray();

                    }, this);
                    return true;
                };

                Func<bool> undo = () => {
                    if (itemIDs == null || itemIDs.Count() == 0) { return true; }

                    new System.Windows.Threading.DispatcherSynchronizationContext().Post((o) => {
                        var items = Items.Where((item) => itemIDs.Contains(item.Id));

                        if (items == null || items.Count() == 0) {
                            return;
                        }
                        SelectedItems = items.ToArray();
                    }, this);

                    return true;
                };

                // Registers the selection-restoring pair with the program's undo manager before
                // the move runs.
                Model.Program._UndoManager.AddChange(null, null, redo, undo, null);


                // The true flags make the regrouping use the program's IdDictionary and make the
                // drop a move of existing items instead of a copy.
                var blockList = BlockItemizeSelection(dragSource as ObservableCollection<IDiagramItemViewModel>, true);
                Model.ExecuteDropFromBuffer(blockList, dropPoint.ConModel, true);
                // The moved models are looked up by id after the drop, and the subroutine caller
                // depth is recalculated for them.
                var itemsMoved = (dragSource as ObservableCollection<IDiagramItemViewModel>).Select((itemVM) => ThisModel.Program.IdDictionary[itemVM.Id]);
                RecalcSubroutineCallerDepth(itemsMoved);
            }
        }

        /// <summary>
        /// Inserts a new toolbox item of the given type at the connector. A target that is not a
        /// connector is logged and ignored.
        /// </summary>
        public override void Drop(string itemType, object dropTarget) {
            var dropPoint = dropTarget as ConnectorViewModel;

            if (dropPoint == null) {
                _log.Fatal("dropped target is null");
                return;
            }

            this.ExecuteDropFromToolbox(itemType, dropPoint);
        }

        /// <summary>
        /// Checks whether removing the selected diagram items as blocks would still leave valid
        /// nesting. An empty selection counts as not acceptable.
        /// </summary>
        public override bool IsLevelAfterCutAcceptable() {
            if (SelectedItems == null || SelectedItems.Count() == 0) {
                return false;
            }
            var blockList = BlockItemizeSelection(SelectedItems.Where((o) => (o is DiagramItemViewModel)).Select((o) => (DiagramItemViewModel)o), UseIdDictionary: true);

            return Model.IsLevelAfterCutAcceptable(blockList);
        }

        /// <summary>
        /// Forwards to the base Dispose.
        /// </summary>
        public void Dispose() {
            base.Dispose();
        }

        /// <summary>
        /// Returns null and fills result with the step data when every item has complete
        /// properties. Otherwise result is null and the first incomplete item is returned for the
        /// caller to point at.
        /// </summary>
        public override ItemModelBase GenerateStepData(out System.Collections.ObjectModel.Collection<StepData> result) {

            if (!IsAllItemPropertyCompleted) {

                ItemModelBase dummy = this.Model.PropertyUncompletedItem;
                // If the completion flag says something is incomplete but no incomplete item is
                // found, the mismatch is logged, and null is still returned.
                if (dummy == null) {
                    _log.Fatal(string.Format("flag says property setup complete, but individual item says incomplete. item = {0}", dummy));
                }
                result = null;

                return this.Model.PropertyUncompletedItem;
            }
            result = this.Model.GenerateStepData();

            return null;
        }

        /// <summary>
        /// Each read returns a new command that calls SelectionChanged.
        /// </summary>
        public override ICommand SelectChengedCommand {
            get {
                return new DelegateCommand(this.SelectionChanged);
            }
        }

        /// <summary>
        /// These callback properties give the view the private selection handlers below, so the
        /// view reports selection changes by item id or by object.
        /// </summary>
        public override Action<IEnumerable<int>> SelectedAddItemsCallback {
            get { return this.SelectedAddItemsChanged; }
        }

        public override Action<IEnumerable<int>> SelectedRemoveItemsCallback {
            get {
                return this.SelectedRemoveItemsChanged;
            }
        }

        public override Action<int> SelectedSingleItemCallback {
            get {
                return this.SelectedSingleItemChanged;
            }
        }

        public override Action<IEnumerable<object>> SelectedShiftAddItemsCallback {
            get {
                return this.SelectedShiftAddItemsChanged;
            }
        }

        public override Action<object> ShowPropertyDialogAction {
            get {
                return this.ShowPropertyDialogActionChanged;
            }
        }

        /// <summary>
        /// Runs when items are added to the selection. If the model says the new ids cannot join
        /// the items already selected, the new items are taken out of the selection again.
        /// SelectionChanged then expands blocks and applies the final filtering.
        /// </summary>
        private void SelectedAddItemsChanged(IEnumerable<int> addedItems) {
            if (_isSelectedAddItemsChanging) {
                _log.Debug("Selected Add Items changing.");
                return;
            }

            // 当前已选中的item
            var selectedItems = Model.NodeCollection.Where((item) =>
                _selectedItems.Any((selectedItem) =>
                    selectedItem is DiagramItemViewModel && (selectedItem as DiagramItemViewModel).Id == item.Id && !(selectedItem as DiagramItemViewModel).IsDummyItem));

            // 排除新增的item
            selectedItems = selectedItems.Where((item) => !addedItems.Contains(item.Id));
            // 排除不存在的新增item
            addedItems = addedItems.Where((id) => Model.NodeCollection.Any((i) => i.Id == id && !(i is DummyItemModel)));

            // Both sequences are lazy, so they are evaluated here against the current
            // NodeCollection and selection. Dummy items and ids with no node are left out of the
            // check.
            if (!Model.CanItemsBeAddedToSelection(selectedItems, addedItems)) {
                // 设置为选中项剔除新增项
                SelectedItems = SelectedItems.Except(Items.Where((item) => addedItems.Contains(item.Id))).ToArray();
            }

            SelectionChanged();
        }

        /// <summary>
        /// Runs when items are removed from the selection, so that a block stays all selected or
        /// all unselected.
        /// </summary>
        private void SelectedRemoveItemsChanged(IEnumerable<int> removedItems) {
            if (_isSelectedAddItemsChanging) {
                return;
            }

            var blockItems = new List<DiagramItemViewModel>();

            foreach (var id in removedItems) {
                // GetParentBlockID returns -1 for an item that belongs to no block, and such items
                // need no block handling.
                var parentId = GetParentBlockID(id);
                if (parentId != -1) {
                    BuildSelectedRemoveItems(removedItems, blockItems, id, parentId);
                }
            }

            // The collected block items are removed from the selection in one assignment under the
            // guard, so the removal does not set off these handlers again.
            if (blockItems.Count > 0) {
                _isSelectedAddItemsChanging = true;
                if (SelectedItems != null) {
                    SelectedItems = SelectedItems.Except(blockItems.ToArray()).ToArray();
                }
                _isSelectedAddItemsChanging = false;
            }

            ShowPropertyWindow();
        }

        /// <summary>
        /// Decides what happens to one deselected id that belongs to a block. If it is a child and
        /// its parent block is still selected and is not being removed too, the child is selected
        /// again, because a selected block covers all its children. Otherwise every item of its
        /// block is queued in blockItems for removal.
        /// </summary>
        private void BuildSelectedRemoveItems(IEnumerable<int> removedItems, List<DiagramItemViewModel> blockItems, int id, int parentId) {
            // 当取消选中块中多个Child时，原方法会导致其它Child未选中时，块会选中的问题。
            // 于是增加判断id未选中时，取消选中。
            if (!parentId.Equals(id) && !removedItems.Contains(parentId) && SelectedItems != null && SelectedItems.Any((item) => (item as DiagramItemViewModel).Id == parentId)) {
                _isSelectedAddItemsChanging = true;
                // Example: block 10 holds items 11 and 12. If only 11 is deselected while 10 stays
                // selected, 11 is added back. If 10 is deselected, the items of block 10 are
                // queued.
                SelectedItems = SelectedItems.Union(Items.Where((item) => item.Id.Equals(id))).ToArray();
                _isSelectedAddItemsChanging = false;
            }
            else {
                var itemIdsInList = ItemIdsInSelectedBlock(id);

                if (itemIdsInList != null) {
                    foreach (var blockId in itemIdsInList) {
                        blockItems.AddRange(Items.Where((i) => i.Id == blockId));
                    }
                }
            }
        }

        private void SelectedSingleItemChanged(int itemId) {
            // An id of -1 means no item is selected, so only the property window is refreshed.
            if (itemId == -1) {
                ShowPropertyWindow();
                return;
            }

            SelectedAddItemsChanged(new int[] { itemId });
        }

        /// <summary>
        /// Shift-click selection. The view passes exactly two items, the anchor and the clicked
        /// item, and every item between them becomes the selection.
        /// </summary>
        private void SelectedShiftAddItemsChanged(IEnumerable<object> selectedItems) {
            if (_isSelectedAddItemsChanging) {
                return;
            }

            if (selectedItems == null || selectedItems.Count() != 2) {
                _log.Error("Selected item is invalid.");
                return;
            }

            var fromItem = selectedItems.ElementAtOrDefault(0) as DiagramItemViewModel;
            var toItem = selectedItems.ElementAtOrDefault(1) as DiagramItemViewModel;

            if (fromItem == null || toItem == null) {
                _log.Error("From item or to item is null.");
                return;
            }

            var selectedItemsShift = GetItemsBetweenTwoItems(fromItem, toItem);
            // The guard blocks the callbacks that the range assignment triggers. The finally block
            // clears it even if the assignment throws, and SelectionChanged then runs once on the
            // result.
            _isSelectedAddItemsChanging = true;

            try {
                SelectedItems = selectedItemsShift.ToArray();
            }
            finally {
                _isSelectedAddItemsChanging = false;
            }

            SelectionChanged();
        }

        /// <summary>
        /// 共有--选中item后，图框变蓝色，并计算块是否可以选中
        /// </summary>
        private void SelectionChanged() {
            // Final step of every selection change. It refreshes the property window, drops dummy
            // items, adds all children of each selected block, and applies the special rules for
            // ids 1 and 2.
            if (SelectedItems == null) {
                _log.Debug("Selected item is null.");
                return;
            }
            if (_isSelectedAddItemsChanging) {
                _log.Debug("Selected Add Items changing.");
                return;
            }

            ShowPropertyWindow();

            var selectNodeItems = SelectedItems.Where((i) => i is DiagramItemViewModel && !(i as DiagramItemViewModel).IsDummyItem);
            var blockItems = new List<DiagramItemViewModel>();
            selectNodeItems = AddBlockChildren(selectNodeItems, blockItems);

            var finalItems = selectNodeItems;

            // Ids 1 and 2 are removed together when id 1 is selected with other items or when id 2
            // is selected at all. So {1} stays, {1, 5} becomes {5}, {2, 5} becomes {5}, and {2}
            // becomes empty.
            if (selectNodeItems.Any((i) => (i as DiagramItemViewModel).Id == 1 && selectNodeItems.Count() > 1)
                || selectNodeItems.Any((i) => (i as DiagramItemViewModel).Id == 2)) {
                finalItems = selectNodeItems.Where((i) => (i as DiagramItemViewModel).Id != 1 && (i as DiagramItemViewModel).Id != 2);
            }

            // The result is written under the guard, so the add and remove callbacks that this
            // assignment triggers return early instead of recursing.
            _isSelectedAddItemsChanging = true;
            try {
                SelectedItems = finalItems.ToArray();
            }
            finally {
                _isSelectedAddItemsChanging = false;
            }
        }

        /// <summary>
        /// 共有
        /// </summary>
        /// <param name="selectNodeItems"></param>
        /// <param name="blockItems"></param>
        /// <returns></returns>
        public override IEnumerable<object> AddBlockChildren(IEnumerable<object> selectNodeItems, List<DiagramItemViewModel> blockItems) {
            // Every element must be a DiagramItemViewModel because of the foreach cast. The child
            // items found go into the caller's blockItems as a side effect.
            foreach (DiagramItemViewModel itemVM in selectNodeItems) {
                var itemIdsInList = ItemIdsInSelectedBlock(itemVM);

                if (itemIdsInList != null) {
                    foreach (var id in itemIdsInList) {
                        blockItems.AddRange(Items.Where((i) => i.Id == id));
                    }
                }
            }
            // Union drops duplicates, so a child that was already selected appears only once. The
            // result is lazy and is evaluated by the caller.
            selectNodeItems = selectNodeItems.Union(blockItems);

            return selectNodeItems;
        }

        /// <summary>
        /// 仅内部使用
        /// </summary>
        /// <param name="id"></param>
        private void SelectItem(int id) {
            SelectItems(new List<int>() { id });
        }

        /// <summary>
        /// 仅内部使用
        /// </summary>
        /// <param name="nodeIDs"></param>
        private void SelectItems(List<int> nodeIDs) {
            // Ids with no matching view model are skipped. If none match, the call is logged and
            // the selection stays as it was.
            var nodeItems = Items.Where((i) => nodeIDs.Contains(i.Id));

            if (nodeItems == null || nodeItems.Count() == 0) {
                _log.Error("select drop item is null.");
                return;
            }

            SelectItems(nodeItems);
        }

        /// <summary>
        /// 仅内部使用
        /// </summary>
        /// <param name="nodeItems"></param>
        private void SelectItems(IEnumerable<IDiagramItemViewModel> nodeItems) {
            if (nodeItems == null || nodeItems.Count() == 0) {
                _log.Error("select items source is null.");
                return;
            }
            // This assignment does not use the guard, so the selection callbacks and their block
            // expansion run for it.
            SelectedItems = nodeItems.ToArray();
        }

        /// <summary>
        /// 共有
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public override List<int> ItemIdsInSelectedBlock(DiagramItemViewModel item) {
            // A null item gives null and not an empty list. Callers check for null.
            if (item == null) { return null; }

            return ItemIdsInSelectedBlock(item.Id);
        }

        /// <summary>
        /// Returns the models that selecting this item stands for: the full item list of a block,
        /// or only the item itself.
        /// </summary>
        public override List<ItemModelBase> ItemsInSelectedBlock(DiagramItemViewModel item) {
            if (item == null) { return null; }
            ItemModelBase itemModel = Model.Program.IdDictionary[item.Id];
            if (itemModel == null) { return null; }
            if (itemModel is BlockItemModel) {
                return Model.Program.GetItemList(itemModel);
            }
            else {
                return new List<ItemModelBase> { itemModel };
            }
        }

        /// <summary>
        /// Expands each user-defined item instance into its definition, or only deletes it when
        /// RunAsDeleteMode is true. Each pass takes the first instance and deletes it, so the loop
        /// ends only if udefItems reflects the current diagram, such as a live query.
        /// </summary>
        public void ReplaceUserItemWithDefinition(IEnumerable<UserDefinedItemInstanceModel> udefItems, bool RunAsDeleteMode) {

            while (udefItems.Count() != 0) {
                var udefItem = udefItems.First();

                if (RunAsDeleteMode == false) {
                    // Copy udefItem IdDictionary and connection bumper map and connector.
                    ConnectorViewModel connect = Connections.FirstOrDefault((con) => con.To.Id == udefItem.Id);
                    if (connect == null || connect.Equals(null)) {
                        string sErrorLogDetail = string.Format("Connector to supposedly existing UserDefinedItem Instance is not found Program {0}, item ID = {1}", ThisModel.Program.ProgramId, udefItem.Id);
                        _log.Fatal(sErrorLogDetail);
                        return;
                    }
                    // A deep copy is used so the pasted items do not share objects with the stored
                    // definition. Sequence edge items are left out because the paste target
                    // already has its own edges.
                    var templCol = CopyObject.DeepCopy(udefItem.Definition.ProgramBlock.branch[0]);

                    ObservableCollection<ItemModelBase> blockList = new ObservableCollection<ItemModelBase>();
                    blockList.AddRange(templCol.Where<ItemModelBase>((item) => !(item is ItemSequenceEdgeItemModel)));
                    Paste(dummyDragSrouce, connect, blockList);
                }
                DiagramItemViewModel itemToDelete = Items.FirstOrDefault((item) => item.Id == udefItem.Id);
                if (itemToDelete == null || itemToDelete.Equals(null)) {
                    // If the instance cannot be found, the method logs and returns, and the
                    // remaining instances are left as they are.
                    string sErrorLogDetail = string.Format("User Item supposedly existing cannot be found in Program {0}, item ID = {1}", ThisModel.Program.ProgramId, udefItem.Id);
                    _log.Fatal(sErrorLogDetail);
                    return;
                }
                ExecuteDelete(new ObservableCollection<IDiagramItemViewModel> { itemToDelete }, true);
            }
        }

        /// <summary>
        /// Replaces the current selection with one user-defined item instance. The instance is
        /// dropped at the connector that leads into the first selected item, and the selection is
        /// then deleted without an undo entry. At least one item must be selected, because First
        /// throws on an empty sequence.
        /// </summary>
        public void ReplaceSelectedWithUserDefinedItemInstance(UserDefinedItemInstanceModel udefInstance) {
            // Creating new model collection using selected model
            var selected_bas = (from it in this._selectedItems where it is DiagramItemViewModel && !(it as DiagramItemViewModel).IsDummyItem select it as DiagramItemViewModel);
            ObservableCollection<ItemModelBase> blockList = new ObservableCollection<ItemModelBase>();
            foreach (var bas in selected_bas) {
                if (bas != null) {
                    var itemlist = this.ItemsInSelectedBlock(bas);
                    blockList.AddRange(itemlist);
                }
            }
            var restructedBlockList = Model.BlockItemizeSelection(blockList, UseIdDictionary: true);
            var firstNode = restructedBlockList.First();
            if (firstNode is BlockItemModel) {
                // When the first entry is a block, its start item is used, since the incoming
                // connector ends at the block start.
                firstNode = (firstNode as BlockItemModel).blockStartItem;
            }
            var firstConnector = this.Connections.First((con) => con.To.Id == firstNode.Id);
            Model.ExecuteDropAnItemInstance(udefInstance, firstConnector.ConModel);

            // erase selection
            NoUndoExecuteDelete(new ObservableCollection<IDiagramItemViewModel>(selected_bas));
        }

        /// <summary>
        /// First step of moving a selection into subroutine subroutineIdx. It creates an EXSR call
        /// item pointing at that subroutine, inserts it where the selection starts, deletes the
        /// selection with undo, and returns a deep copy of the deleted models. The copy is meant
        /// for DoSubRoutine.
        /// </summary>
        public ObservableCollection<ItemModelBase> DoMainRoutine(int subroutineIdx,
            IEnumerable<DiagramItemViewModel> _selectedItemsVM,
            List<DiagramItemViewModel> blockItems, out int EXSRid) {

            // EXSRid stays -1 if the NoSubRoutine property is missing. It is already set when the
            // later cut check fails, even though null is returned then.
            EXSRid = -1;
            ItemModelBase exsr_item = FactoryHolder.OrdinaryItemFactory.Create(Model.Program as ProgramModel, "EXSR");

            var apropdata = (exsr_item.ItemInstance as EXSRItem).GetPropertyData();
            var fprop = (from prop in apropdata
                         where prop.PropertyIdentifier == "NoSubRoutine"
                         select prop).FirstOrDefault();
            if (fprop == null || fprop.Equals(null)) {
                return null;
            }
            // The property stores the subroutine index as a double, and the item is marked
            // complete so it passes GenerateStepData.
            fprop.PropertyValue = (double)subroutineIdx;
            exsr_item.ItemInstance.SetPropertyData(apropdata);
            exsr_item.IsItemPropertyCompleted = true;
            EXSRid = exsr_item.Id;

            IEnumerable<DiagramItemViewModel> selectedItemsVM = _selectedItemsVM;

            // The cut check looks at the current SelectedItems, not at the passed
            // _selectedItemsVM.
            if (IsLevelAfterCutAcceptable() == false) {
                return null;
            }
            ObservableCollection<ItemModelBase> blockList = new ObservableCollection<ItemModelBase>();
            foreach (var bas in selectedItemsVM) {
                if (bas != null) {
                    var itemlist = this.ItemsInSelectedBlock(bas);
                    blockList.AddRange(itemlist);
                }
            }
            var restructedBlockList = new ObservableCollection<ItemModelBase>(Model.BlockItemizeSelection(blockList, UseIdDictionary: true));
            // The copy is taken before the selection is deleted, so the returned models still hold
            // the original items.
            ObservableCollection<ItemModelBase> templCol = CopyObject.DeepCopy(restructedBlockList);
            var firstNode = restructedBlockList.First();
            if (firstNode is BlockItemModel) {
                firstNode = (firstNode as BlockItemModel).blockStartItem;
            }
            var firstConnector = this.Connections.First((con) => con.To.Id == firstNode.Id);

            Model.ExecuteDropAnItemInstance(exsr_item, firstConnector.ConModel);

            // erase selection
            ExecuteDelete(new ObservableCollection<IDiagramItemViewModel>(selectedItemsVM), true);

            return templCol;
        }

        /// <summary>
        /// Second step of extracting a subroutine. It pastes the models returned by DoMainRoutine
        /// at the first connector of the subroutine's editor.
        /// </summary>
        public void DoSubRoutine(SubroutineEditAreaViewModel subEditVM,
            ObservableCollection<ItemModelBase> itemCol) {

            var firstConnector = subEditVM.Connections.First();

            subEditVM.Paste(new ObservableCollection<IDiagramItemViewModel>(), firstConnector, itemCol);
        }

        /// <summary>
        /// Sets the program's incomplete-property item. Program_PropertyChanged reacts to this
        /// property name by selecting that item and scrolling to it.
        /// </summary>
        public void IncompletedPropertyPrgNo(int itemId) {
            ThisModel.ThisProgram.IncompletedPropertyPrgNo = itemId;
        }

        /// <summary>
        /// Shared empty drag source for internal pastes. Paste only checks its type and never reads
        /// its contents.
        /// </summary>
        private static ObservableCollection<IDiagramItemViewModel> dummyDragSrouce = new ObservableCollection<IDiagramItemViewModel>();
    }
}
