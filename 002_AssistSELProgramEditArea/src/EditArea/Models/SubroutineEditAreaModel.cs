/*
 * Edit area model for a single subroutine, with a SubroutineModel as its Program. Node additions
 * and removals in NodeCollection update usage information keyed by the owning program's id, and
 * each one registers an undo/redo closure pair. These closures restore or remove entries in
 * Program.IdDictionary and Program.SequenceDictionary. The same two dictionaries are used to find
 * the block that encloses a connector or selection, which gives the local IF/LOOP and SELECT
 * nesting. Selection and cut checks compare that nesting plus the deepest caller depths, which the
 * factory sets, against the limits in RuntimeConstants.
 */
using Fenrorex.Sel.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Fenrorex.Sel.SelFunctionBlock;
using System.Collections.Specialized;
using EditArea.Constants;
using EditArea.Interfaces;

namespace EditArea.Models
{
    public class SubroutineEditAreaModel : BaseEditAreaModel, ICallerNestLevelDepth
    {
        #region Properties

        public bool IsDefined
        {
            // The type check short-circuits first, so the cast inside ThisSubroutine is only
            // reached when Program really is a SubroutineModel.
            get
            {
                // subroutine root block will have at least three items (plus connectors at beginning and end)
                if (this.Program == null || !(this.Program is SubroutineModel)
                    || (this.ThisSubroutine.ProgramBlock.branch[0].Count < 3))
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// The getter returns -1 when no subroutine is attached. The setter has no such guard and
        /// needs Program set, because it writes straight through to the SubroutineModel.
        /// </summary>
        public int DeepestCallerIFLOOPDepth
        {
            get
            {
                if (ThisSubroutine == null)
                    return -1;
                else
                    return ThisSubroutine.DeepestCallerIFLOOPDepth;
            }
            set
            {
                ThisSubroutine.DeepestCallerIFLOOPDepth = value;
            }
        }

        /// <summary>
        /// Same pattern for SELECT nesting; IsLevelAfterCutAcceptable adds this value to the local
        /// SELECT level.
        /// </summary>
        public int DeepestCallerSELECTDepth
        {
            get
            {
                if (ThisSubroutine == null)
                    return -1;
                else
                    return ThisSubroutine.DeepestCallerSELECTDepth;
            }
            set
            {
                ThisSubroutine.DeepestCallerSELECTDepth = value;
            }
        }

        /// <summary>
        /// A direct cast: a null Program gives null, while a Program of any other type throws
        /// InvalidCastException, so callers that are unsure test with "is" first, as IsDefined
        /// does.
        /// </summary>
        private SubroutineModel ThisSubroutine
        {
            get
            {
                return (SubroutineModel)this.Program;
            }
        }

        #endregion

        /// <summary>
        /// IsDeserializedModel defaults to true here, unlike the factory's selection-based Create,
        /// which defaults to false.
        /// </summary>
        public SubroutineEditAreaModel(SubroutineModel prog, int programId, bool IsDeserializedModel = true)
        {
            BuildObject<SubroutineModel>(prog, programId, IsDeserializedModel);
        }

        public override void ClearingUpAfterSave()
        {
            if (this.Program != null)
            {
                ThisSubroutine.ClearingUpAfterSave();
            }
        }

        #region event handling

        internal override void AddHandlers()
        {
            // DeleteHandlers must remove this same delegate; subscribing twice without removing
            // would run usage and undo bookkeeping twice per change.
            this.NodeCollection.CollectionChanged += NodeCollection_CollectionChanged;
        }

        internal override void DeleteHandlers()
        {
            this.NodeCollection.CollectionChanged -= NodeCollection_CollectionChanged;
        }

        /// <summary>
        /// Only Add and Remove are handled. Replace, Move and Reset (which Clear raises) pass
        /// without usage or undo updates, so ExecuteReinitialize removes usages through the manager
        /// before clearing.
        /// </summary>
        protected override void NodeCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ItemModelBaseHelper helper = new ItemModelBaseHelper();

            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // While the undo manager replays, the registered closures update usage and
                // dictionaries themselves. Both steps here are therefore skipped, so nothing is
                // counted twice and a replay is not recorded as a new change.
                foreach (ItemModelBase removed in e.OldItems)
                {
                    if (removed.ItemInstance != null && !Program._UndoManager.IsPerformingUndo && !Program._UndoManager.IsPerformingRedo) // Undo/Redoでは登録したデリゲートが更新する
                    {
                        // Usage is keyed by the id of the program that owns this subroutine
                        // (parent), not by the subroutine's own id.
                        helper.DeleteUsageInfo(removed, this.ThisSubroutine.parent.ProgramId);
                    }
                    //register undo action in undo stack
                    if (!Program._UndoManager.IsPerformingUndo && !Program._UndoManager.IsPerformingRedo)
                    {
                        SetUndoRedoAction(NotifyCollectionChangedAction.Remove, removed);
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (ItemModelBase added in e.NewItems)
                {
                    if (added.ItemInstance != null && !Program._UndoManager.IsPerformingUndo && !Program._UndoManager.IsPerformingRedo)
                    {
                        helper.AddUsageInfo(added, this.ThisSubroutine.parent.ProgramId);
                    }
                    //register undo action in undo stack
                    if (!Program._UndoManager.IsPerformingUndo && !Program._UndoManager.IsPerformingRedo)
                    {
                        SetUndoRedoAction(NotifyCollectionChangedAction.Add, added);
                    }
                }
            }
        }

        internal bool IsIsValidAndUsageMain()
        {
            // Without an attached subroutine, the answer is false rather than an exception.
            if (this.ThisSubroutine == null)
                return false;

            return this.ThisSubroutine.IsValidAndUsageMain();
        }

        #endregion

        #region undo/redo setting

        /// <summary>
        /// setting undo/redo featur
        /// when user perform undo operation, if undo stack is not empty, undo feature is called.
        /// </summary>
        private void SetUndoRedoAction(NotifyCollectionChangedAction action, ItemModelBase item)
        {
            // The item receives the program's undo manager before its closures are registered.
            item.SetUndoManager(Program._UndoManager);
            if (action == NotifyCollectionChangedAction.Remove)
            {
                SetUndoRedoRemove(item);
            }
            else if (action == NotifyCollectionChangedAction.Add)
            {
                SetUndoRedoAdd(item);
            }
        }

        private void SetUndoRedoAdd(ItemModelBase item)
        {
            ItemModelBaseHelper helper = new ItemModelBaseHelper();
            // Undo of an add takes the item out of the id and sequence dictionaries and usage; for
            // a BlockStartModel it also drops the entries of its parent block.
            Func<bool> undoAction = delegate()
            {
                // called from action stack and queue to register event
                ThisSubroutine.SelectedThisSubroutine?.Invoke(this.ThisSubroutine.ProgramId);
                // delete from idDictionary
                Program.IdDictionary.Remove(item.Id);
                // delete from usage information
                if (item.ItemInstance != null)
                {
                    helper.DeleteUsageInfo(item, ThisSubroutine.parent.ProgramId);
                }
                // delete from sequence dictionary
                Program.SequenceDictionary.Remove(item.Id);

                // for BlockStartModel
                BlockItemModel parent = (item as BlockStartModel)?.ParentNode;

                if (parent == null) { return true; }

                Program.IdDictionary.Remove(parent.Id);
                Program.SequenceDictionary.Remove(parent.Id);

                return true;
            };

            // get sequence model
            ItemSequenceModel seqModel = null;
            // Sequence entries are captured now, while the item is still registered, so redo can
            // put back the same ItemSequenceModel instances after undo removed them.
            if (Program.SequenceDictionary.ContainsKey(item.Id))
            {
                seqModel = Program.SequenceDictionary[item.Id];
            }

            // get block sequence model
            ItemSequenceModel blockSeqModel = null;
            BlockItemModel blockItem = (item as BlockStartModel)?.ParentNode;
            if (blockItem != null)
            {
                // Uses the indexer, so a block start whose parent block has no SequenceDictionary
                // entry throws KeyNotFoundException at registration time.
                blockSeqModel = Program.SequenceDictionary[blockItem.Id];
            }

            // Redo of an add re-inserts the item's id, usage and captured sequence entries, then
            // its parent block's entries when the item is a block start.
            Func<bool> redoAction = delegate()
            {
                // called from action stack and queue to register event
                ThisSubroutine.SelectedThisSubroutine?.Invoke(this.ThisSubroutine.ProgramId);
                // add IdDictionary
                if (!Program.IdDictionary.ContainsKey(item.Id))
                {
                    Program.IdDictionary.Add(item.Id, item);
                }
                // add usage
                if (item.ItemInstance != null)
                {
                    helper.AddUsageInfo(item, ThisSubroutine.parent.ProgramId);
                }
                // add sequence dictionary
                if (seqModel != null && !Program.SequenceDictionary.ContainsKey(item.Id))
                {
                    Program.SequenceDictionary.Add(item.Id, seqModel);
                }

                // for BlockStartModel
                BlockItemModel parent = (item as BlockStartModel)?.ParentNode;

                if (parent == null) { return true; }

                Program.IdDictionary.Add(parent.Id, parent);

                if (blockSeqModel == null) { return true; }

                Program.SequenceDictionary.Add(blockItem.Id, blockSeqModel);

                return true;
            };

            // Registers the pair with the program's undo manager, with the undo delegate passed
            // ahead of the redo delegate.
            Program._UndoManager.AddChange(null, null, undoAction, redoAction, null);
        }

        /// <summary>
        /// Mirror of SetUndoRedoAdd: here undo re-inserts what a removal took out and redo removes
        /// it again, and every insert in the undo path is guarded by ContainsKey.
        /// </summary>
        private void SetUndoRedoRemove(ItemModelBase item)
        {
            ItemModelBaseHelper helper = new ItemModelBaseHelper();
            // get sequence model
            ItemSequenceModel seqModel = null;
            // Captured when the Remove event fires; if the item is no longer in SequenceDictionary
            // by then, seqModel stays null and undo restores no sequence entry for it.
            if (Program.SequenceDictionary.ContainsKey(item.Id))
            {
                seqModel = Program.SequenceDictionary[item.Id];
            }

            // get block sequence model
            ItemSequenceModel blockSeqModel = null;
            BlockItemModel blockItem = (item as BlockStartModel)?.ParentNode;
            if (blockItem != null)
            {
                blockSeqModel = Program.SequenceDictionary[blockItem.Id];
            }

            Func<bool> undoAction = delegate()
            {
                // called from action stack and queue to register event
                ThisSubroutine.SelectedThisSubroutine?.Invoke(this.ThisSubroutine.ProgramId);
                // add IdDictionary
                if (!Program.IdDictionary.ContainsKey(item.Id))
                {
                    Program.IdDictionary.Add(item.Id, item);
                }
                // add usage
                if (item.ItemInstance != null)
                {
                    helper.AddUsageInfo(item, ThisSubroutine.parent.ProgramId);
                }
                // add sequence dictionary
                if (seqModel != null && !Program.SequenceDictionary.ContainsKey(item.Id))
                {
                    Program.SequenceDictionary.Add(item.Id, seqModel);
                }

                BlockItemModel parent = (item as BlockStartModel)?.ParentNode;

                // Only a BlockStartModel with a parent block goes on to restore that block's
                // entries; any other item is finished here.
                if (parent == null) { return true; }

                if (!Program.IdDictionary.ContainsKey(parent.Id))
                {
                    Program.IdDictionary.Add(parent.Id, parent);
                }

                if (blockSeqModel == null) { return true; }

                if (!Program.SequenceDictionary.ContainsKey(blockItem.Id))
                {
                    Program.SequenceDictionary.Add(blockItem.Id, blockSeqModel);
                }

                return true;
            };

            Func<bool> redoAction = delegate()
             {
                 // called from action stack and queue to register event
                 ThisSubroutine.SelectedThisSubroutine?.Invoke(this.ThisSubroutine.ProgramId);
                 // delete from idDictionary
                 Program.IdDictionary.Remove(item.Id);
                 // delete from usage information
                 if(item.ItemInstance != null)
                 {
                     helper.DeleteUsageInfo(item, ThisSubroutine.parent.ProgramId);
                 }
                 // delete from sequence dictionary
                 Program.SequenceDictionary.Remove(item.Id);

                 BlockItemModel parent = (item as BlockStartModel)?.ParentNode;

                 if (parent == null) { return true; }

                 Program.IdDictionary.Remove(parent.Id);
                 Program.SequenceDictionary.Remove(parent.Id);

                 return true;
             };

            Program._UndoManager.AddChange(null, null, undoAction, redoAction, null);
        }
        #endregion

        #region implementations of methods defined in SelSystemModel

        public override void ExecuteReinitialize<T>(T prog, int id)
        {
            //remove all usages from manager, clear item set
            Program.RemoveAllItemsFromManager<SubroutineModel>();
            NodeCollection.Clear();
            ConnectorCollection.Clear();
            BuildObject<SubroutineModel>(prog as SubroutineModel, id, false);

            DeleteHandlers();
        }

        //Overrloading
        public void ExecuteReinitialize<T>(T prog, int id, bool isDeserialized)
        {
            //remove all usages from manager, clear item set
            Program.RemoveAllItemsFromManager<SubroutineModel>();
            NodeCollection.Clear();
            ConnectorCollection.Clear();
            BuildObject<SubroutineModel>(prog as SubroutineModel, id, isDeserialized);

            DeleteHandlers();
        }

        public override System.Collections.ObjectModel.Collection<Fenrorex.Sel.SelFunctionBlock.StepData> GenerateStepData()
        {
            return Program.GenerateStepData(false);
        }

        public override bool? IsAllItemPropertyCompleted
        {
            get
            {
                // 一個のサブルーチンのすべてのノード
                return Program.IsAllItemPropertyCompleted.Value;
            }
            set
            {
                Program.IsAllItemPropertyCompleted = value;
            }
        }

        #endregion

        // element of file class is generated from connector model, taking account of
        // if / loop / select nest level.
        internal override int IfAndLoopNestLevel(ConnectorModel cm)
        {
            // A null connector is a hard error and is never mapped to a default nesting level.
            if (cm == null)
            {
                BaseEditAreaModel.LOG.Fatal("connector model is null");
                throw new Exception("connector model is null");
            }

            // For a DividedConnectorModel, the logical endpoints are used rather than the drawn
            // ones.
            ItemModelBase from_item = 
                ((cm is DividedConnectorModel) ? (cm as DividedConnectorModel).LogicalFrom : cm.fromItem);

            ItemModelBase to_item = 
                ((cm is DividedConnectorModel) ? (cm as DividedConnectorModel).LogicalTo : cm.toItem);

            // The method looks for the nearest enclosing BlockStartModel in order. It is the from
            // item if that is a block start, or the start of the block whose end the connector
            // enters. Otherwise it is the block start at the head of an endpoint's sequence. For
            // example, a connector leaving a block start at level 2 returns 2 at once.
            if (from_item is BlockStartModel)
            {
                return (from_item as BlockStartModel).IfAndLoopNestLevel;
            }

            if (to_item is BlockEndModel)
            {
                // from other item to block-end item
                return (to_item as BlockEndModel).ParentNode.blockStartItem.IfAndLoopNestLevel;
            }

            // Only the first matching branch of this chain is tried. If the from item is an
            // ordinary or jump item whose sequence header is not a block-start edge, the to item
            // is never examined and control falls to the fallback. The SequenceDictionary indexer
            // throws if the id is missing.
            if ((from_item is OrdinaryItemModel) || (from_item is ConditionalJumpItemModel))
            {
                ItemModelBase header = Program.SequenceDictionary[from_item.Id].ElementAt(0);
                if (header is ItemSequenceEdgeItemModel)
                {
                    if ((header as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockStartModel)
                    {
                        return ((header as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel).IfAndLoopNestLevel;
                    }
                }
            }
            else if ((to_item is OrdinaryItemModel) || (to_item is ConditionalJumpItemModel))
            {
                ItemModelBase header = Program.SequenceDictionary[to_item.Id].ElementAt(0);
                if (header is ItemSequenceEdgeItemModel)
                {
                    if ((header as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockStartModel)
                    {
                        return ((header as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel).IfAndLoopNestLevel;
                    }
                }
            }
            else if (from_item is BlockEndModel)
            {
                // For a connector leaving a block end, the sequence that holds the block node
                // itself is looked up, so its header gives the block that surrounds the closed
                // block.
                ItemModelBase header = Program.SequenceDictionary[(from_item as BlockEndModel).ParentNode.Id].ElementAt(0);
                if (header is ItemSequenceEdgeItemModel)
                {
                    if ((header as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockStartModel)
                    {
                        return ((header as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel).IfAndLoopNestLevel;
                    }
                }
            }

            // An unresolved structure is only logged at Info level; the configured maximum
            // IfAndLoopNest is returned instead of throwing.
            BaseEditAreaModel.LOG.Info(string.Format(
                "structure around connector {0} : from {1} to {2} branch {3} is broken.",
                cm,
                from_item.Id,
                to_item.Id,
                cm.BranchNumber)
                );
            return RuntimeConstants.GetInstance().IfAndLoopNest;
        }

        // for details, see comment of IfAndLoopNestLevel
        internal override int SelectNestLevel(ConnectorModel cm)
        {
            // Resolution is identical to IfAndLoopNestLevel, but it reads SelectNestLevel and
            // falls back to SelectiveNest.
            if (cm == null)
            {
                BaseEditAreaModel.LOG.Fatal("connector model is null");
                throw new Exception("connector model is null");
            }

            ItemModelBase from_item =
                ((cm is DividedConnectorModel) ? (cm as DividedConnectorModel).LogicalFrom : cm.fromItem);

            ItemModelBase to_item =
                ((cm is DividedConnectorModel) ? (cm as DividedConnectorModel).LogicalTo : cm.toItem);

            if (from_item is BlockStartModel)
            {
                return (from_item as BlockStartModel).SelectNestLevel;
            }

            if (to_item is BlockEndModel)
            {
                // from other item to block-end item
                return (to_item as BlockEndModel).ParentNode.blockStartItem.SelectNestLevel;
            }

            if ((from_item is OrdinaryItemModel) || (from_item is ConditionalJumpItemModel))
            {
                ItemModelBase header = Program.SequenceDictionary[from_item.Id].ElementAt(0);
                if (header is ItemSequenceEdgeItemModel)
                {
                    if ((header as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockStartModel)
                    {
                        return ((header as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel).SelectNestLevel;
                    }
                }
            }
            else if ((to_item is OrdinaryItemModel) || (to_item is ConditionalJumpItemModel))
            {
                ItemModelBase header = Program.SequenceDictionary[to_item.Id].ElementAt(0);
                if (header is ItemSequenceEdgeItemModel)
                {
                    if ((header as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockStartModel)
                    {
                        return ((header as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel).SelectNestLevel;
                    }
                }
            }
            else if (from_item is BlockEndModel)
            {
                ItemModelBase header = Program.SequenceDictionary[(from_item as BlockEndModel).ParentNode.Id].ElementAt(0);
                if (header is ItemSequenceEdgeItemModel)
                {
                    if ((header as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockStartModel)
                    {
                        return ((header as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel).SelectNestLevel;
                    }
                }
            }

            BaseEditAreaModel.LOG.Info(string.Format(
                "structure around connector {0} : from {1} to {2} branch {3} is broken.",
                cm,
                from_item.Id,
                to_item.Id,
                cm.BranchNumber)
                );
            return RuntimeConstants.GetInstance().SelectiveNest;
        }

        internal override bool CanItemsBeAddedToSelection(
            IEnumerable<ItemModelBase> currentSelection, IEnumerable<int> itemIDsToBeChecked)
        {
            // Deferred LINQ query: every Count or foreach below re-runs it against NodeCollection,
            // together with the Except/Where filters chained on later. Ids with no node are
            // silently dropped.
            IEnumerable<ItemModelBase> itemsToBeChecked_ =
                NodeCollection.Where(item => itemIDsToBeChecked.Contains(item.Id));

            ItemSequenceModel sequence_of_selected = null;

            if (currentSelection == null) return false;
            if (itemsToBeChecked_ == null || itemsToBeChecked_.Count() == 0) return false;

            if (currentSelection.Count() != 0)
            {
                IOrderedEnumerable<ItemModelBase> minimum_selected = BlockItemizeSelection(currentSelection, true);

                if (minimum_selected == null || minimum_selected.Count() == 0) return false;

                // Every reduced selected item must map to the same ItemSequenceModel. The first
                // item sets the reference, and any mismatch is logged and rejects the request.
                foreach (ItemModelBase item in minimum_selected)
                {
                    if (sequence_of_selected == null)
                    {
                        sequence_of_selected = Program.SequenceDictionary[item.Id];
                    }
                    else
                    {
                        ItemSequenceModel ths_sequence = Program.SequenceDictionary[item.Id];

                        if (sequence_of_selected != ths_sequence)
                        {
                            BaseEditAreaModel.LOG.Fatal(string.Format(
                                "compared selected items belong to different sequences. compared item id={0}",
                                item.Id
                                ));
                            return false;
                        }
                    }
                }
            }

            // BLOCKに含まれている要素を、含んでいるBLOCKで置き換える
            IOrderedEnumerable<ItemModelBase> minimum_to_be_checked =
                BlockItemizeSelection(itemsToBeChecked_, true);

            // Strips from the candidates everything their reduced form accounts for: a block
            // removes all of its ContainingItems, and any other item removes itself. Example:
            // candidates {A, B} inside block K reduce to {K}, and Except(K.ContainingItems) leaves
            // nothing.
            foreach (ItemModelBase item in minimum_to_be_checked)
            {
                // 最初からBLOCKを含んでいる箇所に対しては、BLOCKが要素を含んでいても構わない

                if (item is BlockItemModel)
                {
                    itemsToBeChecked_ = itemsToBeChecked_.Except((item as BlockItemModel).ContainingItems);
                }
                else
                {
                    itemsToBeChecked_ = itemsToBeChecked_.Where(i => i != item);
                }
            }

            // この段階で残っている要素は、問題のあるBLOCKに属していたもの
            if (itemsToBeChecked_.Count() > 0)
            {
                return false;
            }

            // no selection to be extended: allow only subroutine index block
            ItemSequenceModel sequence_of_to_be_checked = null;
            // Stays true only while every reduced candidate lies in one sequence; a second
            // sequence clears it and stops the scan.
            bool checkForSubroutineIndexBlockOnly = true;
            foreach (ItemModelBase item in minimum_to_be_checked)
            {
                // A subroutine-type block among the candidates is accepted immediately, provided
                // it is met before a sequence mismatch ends the loop.
                if ((item is BlockItemModel blockItem) && (blockItem.BlockType == BlockItemModel.BlockTypes.SubroutineBlock))
                {
                    return true;
                }

                if (sequence_of_to_be_checked == null)
                {
                    sequence_of_to_be_checked = Program.SequenceDictionary[item.Id];
                }
                else
                {
                    ItemSequenceModel ths_sequence = Program.SequenceDictionary[item.Id];

                    if (sequence_of_to_be_checked != ths_sequence)
                    {
                        checkForSubroutineIndexBlockOnly = false;
                        break;
                    }
                }
            }

            // if no selection to be extended:
            //    可能な直接の言葉：一個のsequenceだったらTrue OR 条件は満たしませんが、サブルーチンインデックスブロックの場合はTrue
            // if minimum selection consists of one item: 1
            //    可能な直接の言葉：BLOCKの一部かOR新たに選択されたものが同じsequenceにあるならTrue
            if (currentSelection.Count() == 0)
            {
                // With an empty current selection, the result is simply whether all candidates
                // share one sequence.
                return checkForSubroutineIndexBlockOnly;
            }
            // Example: a selection {A} and a candidate {C}, both in sequence S, are accepted here.
            if (checkForSubroutineIndexBlockOnly && sequence_of_selected == sequence_of_to_be_checked)
            {
                return true;
            }

            // build union of selected and to_be_checked: 2.
            //    可能な直接の言葉：上のsequenceを結合してnew_sequenceを作り、new_sequenceがblockで表装できるならTrue
            // 1または2のどちらかが適合すればTrue、でないならFalse
            foreach (ItemModelBase item in minimum_to_be_checked)
            {
                // Last case: a candidate block whose ContainingItems include every currently
                // selected item lets the selection grow to that block; otherwise the request is
                // refused.
                if (item is BlockItemModel)
                {
                    IList<ItemModelBase> to_be_checked = (item as BlockItemModel).ContainingItems;

                    if (currentSelection.Except(to_be_checked).Count() == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public override bool IsLevelAfterCutAcceptable(IOrderedEnumerable<ItemModelBase> selection)
        {
            // An empty or null selection is never acceptable.
            if (selection == null || selection.Count() == 0) return false;

            ItemSequenceModel sequence;
            // Only the first selected item is looked up; the selection is assumed to lie in one
            // sequence, as CanItemsBeAddedToSelection enforces.
            if (Program.SequenceDictionary.TryGetValue(selection.ElementAt(0).Id, out sequence))
            {
                if (sequence != null && sequence[0] is ItemSequenceEdgeItemModel)
                {
                    if ((sequence[0] as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockStartModel)
                    {
                        // if there is an block-start edge : one of BLOCK, IF, LOOP, SELECT
                        BlockStartModel enclosingBlockStart =
                            (sequence[0] as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel;

                        // Local nesting plus the deepest caller nesting must stay within the
                        // limit. For example, local IF/LOOP level 2 with a caller at depth 3
                        // against IfAndLoopNest 7 gives 5 <= 7, so it passes; the SELECT check
                        // must pass as well.
                        bool IfAndLoopNestLevelIsAcceptable =
                            (enclosingBlockStart.IfAndLoopNestLevel + this.DeepestCallerIFLOOPDepth
                            <= RuntimeConstants.GetInstance().IfAndLoopNest);

                        bool SelectNestLevelIsAcceptable =
                            (enclosingBlockStart.SelectNestLevel + this.DeepestCallerSELECTDepth
                            <= RuntimeConstants.GetInstance().SelectiveNest);

                        return IfAndLoopNestLevelIsAcceptable && SelectNestLevelIsAcceptable;
                    }
                    else return false;
                }
                else
                {
                    // A header edge that is not a block start returns false without logging, while
                    // a header that is not an edge item at all is logged as Fatal.
                    BaseEditAreaModel.LOG.Fatal("Item at the beginning of a sequence is not an edge Item.");
                    return false;
                }
            }
            else
            {
                BaseEditAreaModel.LOG.Fatal(string.Format(
                    "Item {0} not found in dictionary.", selection.ElementAt(0).Id));
                return false;
            }
        }
    }
}
