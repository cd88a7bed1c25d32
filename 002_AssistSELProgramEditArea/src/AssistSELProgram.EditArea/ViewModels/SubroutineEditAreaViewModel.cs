/*
 * View model for a subroutine's diagram edit area. It wraps a SubroutineEditAreaModel and mirrors
 * the model's node and connector collections as view-model collections, disposing entries that are
 * removed and selecting entries re-added by undo or redo. The drop checks reject EXSR items and
 * any type starting with "UDEF". They then add the target connector's depth, the dropped block's
 * depth and the deepest depth at which this subroutine is called, and compare the sum with the
 * runtime nest limits. The constructors subscribe to ShowSubroutineNavigationEvent, and OnDispose
 * detaches that subscription and the collection handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Common.Helper;
using EditArea.Models;
using EditArea.ViewModels;
using EditArea.Services;
using System.Collections.Specialized;
using Prism.Events;
using System.Windows.Controls;
using EditArea.Interfaces;
using EditArea.Constants;
using EventAggregator;
using DropCheckTypes = EditArea.Models.BaseEditAreaModel.DropCheckTypes;

namespace EditArea.ViewModels
{
	public class SubroutineEditAreaViewModel : BaseEditAreaViewModel
	{
        /// <summary>
        /// Modelへの参照
        /// </summary>
		public SubroutineEditAreaModel ThisModel
		{
			get
			{
				// Hard cast: if base.Model holds another model type this throws
				// InvalidCastException, while a null base.Model simply yields null.
				return (SubroutineEditAreaModel)base.Model;
			}
		}

		public int SubroutineNo { get { return this.ThisModel.Program.ProgramId; } }

        /// <summary>
        /// 妥当かつ先頭は自己使用登録に使用しているかを調べて、結果を返す
        /// </summary>
        public bool IsIsValidAndUsageMain
        {
            get
            {
                // A view model with no model reports false instead of failing on the call below.
                if (this.ThisModel == null)
                    return false;
                return this.ThisModel.IsIsValidAndUsageMain();
            }
        }

		public SubroutineEditAreaViewModel(IEventAggregator ea, int programId = 0)
		{
            // Ea is assigned only after this initialisation, so the navigation subscription does
            // not exist while the model and view models are being built.
            this.InitializeEditAreaVM<SubroutineModel>(programId);
			Ea = ea;
			// The handler is marshalled to the UI thread; OnDispose unsubscribes the same method.
			Ea.GetEvent<ShowSubroutineNavigationEvent>().Subscribe(ChangeNavigationDisplayStatus, ThreadOption.UIThread);
		}

		public SubroutineEditAreaViewModel(SubroutineModel model, IEventAggregator ea, int programId = 0)
		{
            // Same as the other constructor, but it builds the edit area around an existing
            // SubroutineModel instead of loading one by programId.
            this.InitializeEditAreaVM<SubroutineModel>(model, programId);
			Ea = ea;
			Ea.GetEvent<ShowSubroutineNavigationEvent>().Subscribe(ChangeNavigationDisplayStatus, ThreadOption.UIThread);
		}

        /// <summary>
        /// Items, Connectionsを再構成する
        /// </summary>
        /// <remarks>
        /// selectionも再構成されます。
        /// </remarks>
        protected override void buildViewModels()
        {
            // Each node model is wrapped in a DiagramItemViewModel that refers back to this edit
            // area.
            Func<ItemModelBase, DiagramItemViewModel> itemVMCreator = model => new DiagramItemViewModel(this, model);
            // Lazy delays creating the collection that mirrors ThisModel.NodeCollection until it
            // is first read.
            _items = new Lazy<ObservableCollection<DiagramItemViewModel>>(() => new ObservableViewModelCollection<DiagramItemViewModel, ItemModelBase>(ThisModel.NodeCollection, itemVMCreator));

            Func<ConnectorModel, ConnectorViewModel> connectVMCreator = model => new ConnectorViewModel(this, model);
            _connections = new Lazy<ObservableCollection<ConnectorViewModel>>(() => new ObservableViewModelCollection<ConnectorViewModel, ConnectorModel>(ThisModel.ConnectorCollection, connectVMCreator));

            // These handlers dispose removed view models and reselect items restored by undo or
            // redo; OnDispose detaches them.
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
        /// サイド表示機能直接呼び出しによる追加のアイテムが選択されていた場合、選択されているものとして更新する
        /// </summary>
        public void SelectItemWithUndo()
        {
            // With no pending additions, it only asks for a scroll, and only when something is
            // already selected.
            if (this._AddSelectItems == null || this._AddSelectItems.Count == 0)
            {
                if (this.SelectedItems == null || this.SelectedItems.Count() == 0) return;
                this.IsScrollSelectedItem = true;
                return;
            }
            this.SelectItems(this._AddSelectItems);
            this.IsScrollSelectedItem = true;
            // Clearing the pending list stops the same items from being selected again on the next
            // call.
            this._AddSelectItems.Clear();
        }

        /// <summary>
        /// ConnectorのObservableCollection変更時
        /// </summary>
        private void Connections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Remove actions dispose connector view models; other actions leave the old
            // entries alone.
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
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // An Add with no new items has nothing to select.
                if (e.NewItems == null || e.NewItems.Count == 0)
                {
                    return;
                }
                // Plain additions keep the current selection; only items brought back by undo or
                // redo are selected here.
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
        /// NodeCollection.CollectionChangedイベントを再登録する
        /// </summary>
        public void NodeCollectionChangedAddHandlers()
        {
            // Lets callers reattach the model's NodeCollection change handlers, for example after
            // the handlers have been removed.
            _editAreaModel.AddHandlers();
        }


        /// <summary>
        /// リソースを解放する
        /// </summary>
        protected override void OnDispose()
        {
            // Handlers are removed before the base disposal so that no further collection event
            // reaches this instance.
            this.Items.CollectionChanged -= Items_CollectionChanged;
            this.Connections.CollectionChanged -= Connections_CollectionChanged;
            this.Ea.GetEvent<ShowSubroutineNavigationEvent>().Unsubscribe(ChangeNavigationDisplayStatus);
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
            //nodeIDsがnullのとき、nodeIDsの内容は現緩衝領域のもの
            IEnumerable<ItemModelBase> bufferItem = null;
            // Paste path: reject the whole buffer if any copied item is a subroutine call or a
            // user-defined item; a null ItemType counts as neither.
            if (nodeIDs == null)
            {
                if(PasteService.CopiedModels.Any(item => item.ItemType == "EXSR"))
                {
                    return false;
                }
                if (PasteService.CopiedModels.Any(item => (item.ItemType == null)?false:item.ItemType.StartsWith("UDEF")))
                {
                    return false;
                }

            }
            else
            {
                //先頭要素はドラッグ元の種別
                int source = nodeIDs.First();
                // This changes the caller's collection in place, so afterwards it holds only node
                // ids.
                nodeIDs.RemoveAt(0);

                // Source 0 means the ids belong to the main program, so they are resolved through
                // the parent program's IdDictionary. For example, {0, 12, 15} becomes source 0
                // with nodes 12 and 15 looked up there.
                if (source == 0)
                {
                    // Select is deferred, so the dictionary lookups run again each time bufferItem
                    // is enumerated (both Any calls and the collection built further down).
                    bufferItem = nodeIDs.Select((IDinMain) =>
                    {
                        return ((SubroutineModel)this.ThisModel.Program).parent.IdDictionary[IDinMain];
                    });
                    if (bufferItem.Any(item => item.ItemType == "EXSR"))
                    {
                        return false;
                    }
                    if (bufferItem.Any(item => (item.ItemType == null) ? false : item.ItemType.StartsWith("UDEF")))
                    {
                        return false;
                    }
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

            // The nest check is given the paste buffer, the items resolved from the main program,
            // or the raw ids, depending on which path was taken above.
            if (nodeIDs == null)
            {
                return this.IsNestLevelAcceptable(connectorVM as ConnectorViewModel, PasteService.CopiedModels, DropCheckTypes.All);
            }
            else if (bufferItem != null)
            {
                return this.IsNestLevelAcceptable(connectorVM as ConnectorViewModel, new ObservableCollection<ItemModelBase>(bufferItem), DropCheckTypes.All);
            }
            else
            {
                return this.IsNestLevelAcceptable(connectorVM as ConnectorViewModel, nodeIDs, DropCheckTypes.All);
            }
        }

        internal override bool CanDropFuncChanged(object connectorVM, string itemType)
        {
            // Palette check for a single item type, with no dropped block to measure; the block
            // depth is taken as 1.
            if (!(connectorVM is ConnectorViewModel)) { return false; }

            if (itemType.StartsWith("UDEF")) { return false; }

            ConnectorViewModel connector = connectorVM as ConnectorViewModel;

            switch (itemType)
            {
                case "DWXX": case "EDDO": case "IFXX": case "EDIF":
                    // Example: a connector at IF/loop depth 2, plus 1 for the new block, plus a
                    // caller depth of 3, gives 6. That is allowed only when IfAndLoopNest is at
                    // least 6.
                    return (connector.IfAndLoopNestLevel + 1 + ThisModel.DeepestCallerIFLOOPDepth) <=
                        RuntimeConstants.GetInstance().IfAndLoopNest ? true : false;
                case "SLCT": case "EDSL":
                    return (connector.SelectNestLevel + 1 + ThisModel.DeepestCallerSELECTDepth) <=
                        RuntimeConstants.GetInstance().SelectiveNest ? true : false;
                case "LEAV": case "ITER":
                    // LEAV and ITER may only go where the model reports the connector as lying at
                    // a loop's top level.
                    return Model.IsConnectorAtLoopTopLevel(connector.From.Id, connector.To.Id);
                case "UDEF":
                case "EXSR":
                    return false;
                default:
                    // Any other item type adds no nesting and is always allowed.
                    return true;
            }
        }

        /// <summary>
        /// Gives the same answers as the two-argument overload for every item type; only the order
        /// of the cases differs.
        /// </summary>
        internal bool CanDropFuncChanged(object connectorVM, string itemType, string extention)
        {
            if (!(connectorVM is ConnectorViewModel)) { return false; }

            if (itemType.StartsWith("UDEF")) { return false; }

            ConnectorViewModel connector = connectorVM as ConnectorViewModel;

            switch (itemType)
            {
                case "UDEF":
                case "EXSR":
                    return false;
                case "DWXX":
                case "EDDO":
                case "IFXX":
                case "EDIF":
                    return (connector.IfAndLoopNestLevel + 1 + ThisModel.DeepestCallerIFLOOPDepth) <=
                        RuntimeConstants.GetInstance().IfAndLoopNest ? true : false;
                case "SLCT":
                case "EDSL":
                    return (connector.SelectNestLevel + 1 + ThisModel.DeepestCallerSELECTDepth) <=
                        RuntimeConstants.GetInstance().SelectiveNest ? true : false;
                case "LEAV":
                case "ITER":
                    return ThisModel.IsConnectorAtLoopTopLevel(connector.From.Id, connector.To.Id);
                default:
                    return true;
            }
        }

        /// <summary>
        /// selectLevel and ifLoopLevel are the dropped block's own depths. LeavAndIter checks only
        /// the loop position, NestLevel checks only the two depth limits, and All checks both.
        /// Example: a connector at select depth 1, a block of depth 2 and a caller depth of 1 give
        /// 4, which must not exceed SelectiveNest. Unknown check types are logged and rejected.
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
                        ((!HasLeavOrIterInTopLevel) || (HasLeavOrIterInTopLevel && Model.IsConnectorAtLoopTopLevel(connectorVM.From.Id, connectorVM.To.Id))));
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
