using EditArea.Constants;
using EditArea.Interfaces;
using SelCommon.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace EditArea.Models
{
    /// <summary>
    /// EditArea model for user-defined item to register.
    /// <remarks>This is added in order to express the nest depth specific to user-defined items.</remarks>
    /// </summary>
    public class UserDefinedItemEditAreaModel : BaseEditAreaModel, ICallerNestLevelDepth
    {
        /// <summary>
        /// Deepest depth of IF and LOOP structure among caller program.
        /// </summary>
        public int DeepestCallerIFLOOPDepth { get; set; } = -1;

        /// <summary>
        /// Deepest depth of SELECT structure among caller program.
        /// </summary>
        public int DeepestCallerSELECTDepth { get; set; } = -1;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="prog">registering user-defined item</param>
        /// <param name="programId">ID number of registering user-defined item</param>
        /// <param name="IsDeserializedModel">true... Deserialization is job.</param>
        public UserDefinedItemEditAreaModel(UserDefinedItemModel prog, int programId, bool IsDeserializedModel = true)
        {
            // All setup is done by the base builder. The caller-depth properties stay at -1 unless
            // the factory sets them after construction.
            BuildObject(prog, programId, IsDeserializedModel);
        }

        /// <summary>
        /// User-defined item registering
        /// </summary>
        public UserDefinedItemModel ThisProgram
        {
            get
            {
                // Null when Program is not a UserDefinedItemModel.
                return Program as UserDefinedItemModel;
            }
        }

        // Structure of creating, updating or deleting user-defined item
        public UserDefineEditMode Editmode { get; set; }

        #region Override Method

        /// <summary>
        /// To execute something after save user-defined item.
        /// <remarks>the implementation to Split block item</remarks>
        /// </summary>
        public override void ClearingUpAfterSave()
        {
            // Nothing to clean up when no program has been built.
            if (Program != null)
            {
                Program.ClearingUpAfterSave();
            }
        }

        /// Add to event handler the executions caused by adding/removing items to the diagram
        internal override void AddHandlers()
        {
            // Must be paired with DeleteHandlers. Subscribing twice would record every add or
            // remove twice in the undo history.
            this.NodeCollection.CollectionChanged += NodeCollection_CollectionChanged;
        }

        /// Remove from event handler the executions caused by adding/removing items to the diagram
        internal override void DeleteHandlers()
        {
            this.NodeCollection.CollectionChanged -= NodeCollection_CollectionChanged;
        }

        /// <summary>
        /// Notice changes of collection
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Notice changes object</param>
        protected override void NodeCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Interacts with the undo and redo mechanisms
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Only Add and Remove actions are recorded. Replace, Move and Reset leave no undo
                // entry.
                foreach (ItemModelBase adding in e.NewItems)
                {
                    // Changes made while the undo manager is replaying are skipped. Otherwise each
                    // undo or redo would push a new undoable change.
                    if (!Program._UndoManager.IsPerformingUndo &&
                        !Program._UndoManager.IsPerformingRedo)
                    {
                        SetUndoRedoAction(NotifyCollectionChangedAction.Add, adding);
                    }
                }
            }

            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (ItemModelBase removing in e.OldItems)
                {
                    if (!Program._UndoManager.IsPerformingUndo &&
                        !Program._UndoManager.IsPerformingRedo)
                    {
                        SetUndoRedoAction(NotifyCollectionChangedAction.Remove, removing);
                    }
                }
            }
        }

        /// <summary>
        /// Set Undo/Redo Action delegates for add/remove item commands
        /// </summary>
        /// <param name="action">collection operation</param>
        /// <param name="item">item adding/removing to diagram</param>
        private void SetUndoRedoAction(NotifyCollectionChangedAction action, ItemModelBase item)
        {
            // The item shares the program's undo manager before its delegates are registered.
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

        /// <summary>
        /// Set Undo/Redo Action for add command
        /// </summary>
        /// <param name="item">Item model</param>
        private void SetUndoRedoAdd(ItemModelBase item)
        {
            // Undo of an add removes the item, and for a block start also its parent block item,
            // from both dictionaries, and drops usage info for items with an instance. Redo
            // restores them.
            ItemModelBaseHelper helper = new ItemModelBaseHelper();

            // Action if add is undone
            Func<bool> undoAction = () =>
            {
                Program.IdDictionary.Remove(item.Id);
                if (item.ItemInstance != null)
                {
                    helper.DeleteUsageInfo(item, Program.ProgramId);
                }
                Program.SequenceDictionary.Remove(item.Id);

                // A block start's parent block item is registered under its own id, so it is
                // removed together with the start.
                BlockItemModel blockItem = (item as BlockStartModel)?.ParentNode;
                if (blockItem != null)
                {
                    Program.IdDictionary.Remove(blockItem.Id);
                    Program.SequenceDictionary.Remove(blockItem.Id);
                }
                return true;
            };

            // Find the sequence of removed block end item
            ItemSequenceModel seqModel = null;
            // The sequence is captured when the add is recorded. Redo can then put back the same
            // sequence object after undo removed the entry.
            if (Program.SequenceDictionary.ContainsKey(item.Id))
            {
                seqModel = Program.SequenceDictionary[item.Id];
            }

            // Find the sequence of removed block item if block end
            ItemSequenceModel blockSeqModel = null;
            // The parent block's sequence is read with the indexer, so it must already be
            // registered when a block start is added.
            BlockItemModel blockItem2 = (item as BlockStartModel)?.ParentNode;
            if (blockItem2 != null)
            {
                blockSeqModel = Program.SequenceDictionary[blockItem2.Id];
            }

            // redo 
            Func<bool> redoAction = () =>
            {
                // The item and sequence entries are re-added only when absent.
                if (!Program.IdDictionary.ContainsKey(item.Id))
                {
                    Program.IdDictionary.Add(item.Id, item);
                }
                if (item.ItemInstance != null)
                {
                    helper.AddUsageInfo(item, Program.ProgramId);
                }
                if ((seqModel != null) && (!Program.SequenceDictionary.ContainsKey(item.Id)))
                {
                    Program.SequenceDictionary.Add(item.Id, seqModel);
                }

                BlockItemModel blockItem3 = (item as BlockStartModel)?.ParentNode;
                if (blockItem3 != null)
                {
                    Program.IdDictionary.Add(blockItem3.Id, blockItem3);
                    if (blockSeqModel != null)
                    {
                        Program.SequenceDictionary.Add(blockItem2.Id, blockSeqModel);
                    }
                }
                return true;
            };

            Program._UndoManager.AddChange(null, null, undoAction, redoAction, null);
        }

        /// <summary>
        /// Set Undo/Redo Action for remove command
        /// </summary>
        /// <param name="item">Item model</param>
        private void SetUndoRedoRemove(ItemModelBase item)
        {
            // Mirror of SetUndoRedoAdd: undo restores the entries, redo removes them again.
            ItemModelBaseHelper helper = new ItemModelBaseHelper();

            // Find the sequence of removed block end item
            ItemSequenceModel seqModel = null;
            // The sequences are captured when the removal is recorded, so undo restores the
            // objects registered at that time.
            if (Program.SequenceDictionary.ContainsKey(item.Id))
            {
                seqModel = Program.SequenceDictionary[item.Id];
            }

            // Find the sequence of removed block item if block end
            ItemSequenceModel blockSeqModel = null;
            BlockItemModel blockItem = (item as BlockStartModel)?.ParentNode;
            if (blockItem != null)
            {
                blockSeqModel = Program.SequenceDictionary[blockItem.Id];
            }

            // Undo
            Func<bool> undoAction = () =>
            {
                // Each re-add is guarded by a key check, so entries still present are left
                // untouched.
                if (!Program.IdDictionary.ContainsKey(item.Id))
                {
                    Program.IdDictionary.Add(item.Id, item);
                }
                if (item.ItemInstance != null)
                {
                    helper.AddUsageInfo(item, Program.ProgramId);
                }
                if ((seqModel != null) && (!Program.SequenceDictionary.ContainsKey(item.Id)))
                {
                    Program.SequenceDictionary.Add(item.Id, seqModel);
                }

                BlockItemModel blockItem2 = (item as BlockStartModel)?.ParentNode;
                if (blockItem2 != null)
                {
                    if (!Program.IdDictionary.ContainsKey(blockItem2.Id))
                    {
                        Program.IdDictionary.Add(blockItem2.Id, blockItem2);
                    }
                    if (blockSeqModel != null)
                    {
                        if (!Program.SequenceDictionary.ContainsKey(blockItem.Id))
                        {
                            Program.SequenceDictionary.Add(blockItem.Id, blockSeqModel);
                        }
                    }
                }
                return true;
            };

            // Action if remove is redone
            Func<bool> redoAction = () =>
            {
                // Redo repeats the removal: ids, usage info, sequence and any parent block
                // entries.
                Program.IdDictionary.Remove(item.Id);
                if (item.ItemInstance != null)
                {
                    helper.DeleteUsageInfo(item, Program.ProgramId);
                }
                Program.SequenceDictionary.Remove(item.Id);

                BlockItemModel blockItem3 = (item as BlockStartModel)?.ParentNode;
                if (blockItem3 != null)
                {
                    Program.IdDictionary.Remove(blockItem3.Id);
                    Program.SequenceDictionary.Remove(blockItem3.Id);
                }
                return true;
            };

            Program._UndoManager.AddChange(null, null, undoAction, redoAction, null);
        }

        /// <summary>
        /// The one part to execute reinitializing after execution of user-defined item registering
        /// </summary>
        /// <typeparam name="T">Type of 'program to noticing'. (Design or realtime EditArea model)</typeparam>
        /// <param name="prog">'program to noticing'. (Design or realtime EditArea model)</param>
        /// <param name="id">id of 'program to noticing'</param>
        public override void ExecuteReinitialize<T>(T prog, int id)
        {
        }

        /// <summary>
        /// Generation of StepData list.
        /// </summary>
        /// <returns>StepData list</returns>
        public override System.Collections.ObjectModel.Collection<Fenrorex.Sel.SelFunctionBlock.StepData> GenerateStepData()
        {
            return Program.GenerateStepData(false);
        }

        /// <summary>
        /// Whether all item was completed of 'set property'
        /// </summary>
        public override bool? IsAllItemPropertyCompleted
        {
            get
            {
                // Reads .Value, so the program's flag must be non-null here even though this
                // property is nullable.
                return Program.IsAllItemPropertyCompleted.Value;
            }

            set
            {
                Program.IsAllItemPropertyCompleted = value;
            }
        }

        #endregion Override Method

        #region Implement overriding abstract method

        /// <summary>
        /// Acquisition of IF and LOOP nest depth from connector
        /// <remarks>The nest depth of block item is 1. the process must work correctly.</remarks>
        /// </summary>
        /// <param name="cm">connector model</param>
        /// <returns>Depth of IF and LOOP</returns>
        internal override int IfAndLoopNestLevel(ConnectorModel cm)
        {
            if (cm == null)
            {
                LOG.Fatal("connector model is null");
                // A null connector is logged as fatal and throws instead of returning a depth.
                throw new Exception("connector model is null");
            }

            // A divided connector is judged by its logical endpoints, not by its temporary segment
            // ends.
            ItemModelBase from = cm is DividedConnectorModel ? ((DividedConnectorModel)cm).LogicalFrom : cm.fromItem;
            ItemModelBase to = cm is DividedConnectorModel ? ((DividedConnectorModel)cm).LogicalTo : cm.toItem;

            // Checks run in order: block start as source, block end as target, ordinary or
            // conditional-jump item on either side, block end as source. The first branch whose
            // type matches decides. If its edge test fails, later branches are not tried and the
            // fallback is returned.
            if (from is BlockStartModel)
            {
                return ((BlockStartModel)from).IfAndLoopNestLevel;
            }
            else if (to is BlockEndModel)
            {
                // A block end target takes the depth of its own block's start.
                return ((BlockEndModel)to).ParentNode.blockStartItem.IfAndLoopNestLevel;
            }
            else if (from is OrdinaryItemModel || from is ConditionalJumpItemModel)
            {
                // When the first element of the item's sequence is an edge of a block start, the
                // item takes that block's depth.
                ItemModelBase fromEdge = Program.SequenceDictionary[from.Id].ElementAt(0); // get beginning of the sequence
                if (fromEdge is ItemSequenceEdgeItemModel && ((ItemSequenceEdgeItemModel)fromEdge).BlockEdgeItem is BlockStartModel)
                {
                    return ((BlockStartModel)((ItemSequenceEdgeItemModel)fromEdge).BlockEdgeItem).IfAndLoopNestLevel;
                }
            }
            else if (to is OrdinaryItemModel || to is ConditionalJumpItemModel)
            {
                ItemModelBase toEdge = Program.SequenceDictionary[to.Id].ElementAt(0);
                if (toEdge is ItemSequenceEdgeItemModel && ((ItemSequenceEdgeItemModel)toEdge).BlockEdgeItem is BlockStartModel)
                {
                    return ((BlockStartModel)((ItemSequenceEdgeItemModel)toEdge).BlockEdgeItem).IfAndLoopNestLevel;
                }
            }
            else if (from is BlockEndModel)
            {
                // A block end source looks up the sequence that holds its parent block item, so it
                // gets the depth outside the block being left.
                ItemModelBase fromBlockItemEdge = Program.SequenceDictionary[((BlockEndModel)from).ParentNode.Id].ElementAt(0);
                if (fromBlockItemEdge is ItemSequenceEdgeItemModel && ((ItemSequenceEdgeItemModel)fromBlockItemEdge).BlockEdgeItem is BlockStartModel)
                {
                    return ((BlockStartModel)((ItemSequenceEdgeItemModel)fromBlockItemEdge).BlockEdgeItem).IfAndLoopNestLevel;
                }
            }

            // process when not find corresponding NestLevel. error log
            LOG.Info(string.Format("structure around connector {0} : from {1} to {2} branch {3} is broken.", cm, from.Id, to.Id, cm.BranchNumber));
            // When no enclosing block start is found, the IF/LOOP limit is returned. This is the
            // same limit IsLevelAfterCutAcceptable compares against.
            return RuntimeConstants.GetInstance().IfAndLoopNest;
        }

        /// <summary>
        /// Acquisition of Select nest depth from connector
        /// <remarks>The nest depth of block item is 1. the process must work correctly.</remarks>
        /// </summary>
        /// <param name="cm">connector model</param>
        /// <returns>Depth of SELECT structure</returns>
        internal override int SelectNestLevel(ConnectorModel cm)
        {
            if (cm == null)
            {
                LOG.Fatal("connector model is null");
                throw new Exception("connector model is null");
            }

            ItemModelBase from = cm is DividedConnectorModel ? ((DividedConnectorModel)cm).LogicalFrom : cm.fromItem;
            ItemModelBase to = cm is DividedConnectorModel ? ((DividedConnectorModel)cm).LogicalTo : cm.toItem;

            // Same resolution order as IfAndLoopNestLevel, reading SelectNestLevel instead.
            if (from is BlockStartModel)
            {
                return ((BlockStartModel)from).SelectNestLevel;
            }
            else if (to is BlockEndModel)
            {
                return ((BlockEndModel)to).ParentNode.blockStartItem.SelectNestLevel;
            }
            else if (from is OrdinaryItemModel || from is ConditionalJumpItemModel)
            {
                ItemModelBase fromEdge = Program.SequenceDictionary[from.Id].ElementAt(0);
                if (fromEdge is ItemSequenceEdgeItemModel && ((ItemSequenceEdgeItemModel)fromEdge).BlockEdgeItem is BlockStartModel)
                {
                    return ((BlockStartModel)((ItemSequenceEdgeItemModel)fromEdge).BlockEdgeItem).SelectNestLevel;
                }
            }
            else if (to is OrdinaryItemModel || to is ConditionalJumpItemModel)
            {
                ItemModelBase toEdge = Program.SequenceDictionary[to.Id].ElementAt(0);
                if (toEdge is ItemSequenceEdgeItemModel && ((ItemSequenceEdgeItemModel)toEdge).BlockEdgeItem is BlockStartModel)
                {
                    return ((BlockStartModel)((ItemSequenceEdgeItemModel)toEdge).BlockEdgeItem).SelectNestLevel;
                }
            }
            else if (from is BlockEndModel)
            {
                ItemModelBase fromBlockItemEdge = Program.SequenceDictionary[((BlockEndModel)from).ParentNode.Id].ElementAt(0);
                if (fromBlockItemEdge is ItemSequenceEdgeItemModel && ((ItemSequenceEdgeItemModel)fromBlockItemEdge).BlockEdgeItem is BlockStartModel)
                {
                    return ((BlockStartModel)((ItemSequenceEdgeItemModel)fromBlockItemEdge).BlockEdgeItem).SelectNestLevel;
                }
            }

            // process when not find corresponding NestLevel. error log
            LOG.Info(string.Format("structure around connector {0} : from {1} to {2} branch {3} is broken.", cm, from.Id, to.Id, cm.BranchNumber));
            // Fallback is the SELECT limit from RuntimeConstants.
            return RuntimeConstants.GetInstance().SelectiveNest;
        }

        /// <summary>
        /// Determining the validity of the current selection to add given items according to the rules imposed on sequences and blocks selection.
        /// Overrides the base class method
        /// </summary>
        /// <param name="currentSelection">Current selection of nodes</param>
        /// <param name="itemIDsToBeChecked">IDs of items to verify if they can be added to the current selection</param>
        /// <returns>
        ///		True if the current selection is valid and new items can be selected.
        ///		False if any of the given IDs stands for items that are not included in the current selection
        /// </returns>
        internal override bool CanItemsBeAddedToSelection(IEnumerable<ItemModelBase> currentSelection, IEnumerable<int> itemIDsToBeChecked)
        {

            // Deferred query over NodeCollection, re-run on every Count() or enumeration. Unknown
            // ids are dropped silently, so only a list with no known id fails the next check.
            var itemsToBeChecked = NodeCollection.Where(item => itemIDsToBeChecked.Contains(item.Id));
            ItemSequenceModel commonSequence = null;

            // Cannot operate if the current selection is invalid
            if (currentSelection == null)
            {
                return false;
            }

            // One or more invalid IDs
            if (itemsToBeChecked == null || itemsToBeChecked.Count() == 0)
            {
                return false;
            }

            // Check if the items to be checked are already included in the current selection
            IOrderedEnumerable<ItemModelBase> itemizedCurrentSelection = null;
            // With an empty current selection this block is skipped and commonSequence stays null.
            if (currentSelection.Count() != 0)
            {
                // The common sequence can be determined only if there is a current selection
                itemizedCurrentSelection = BlockItemizeSelection(currentSelection, true);
                if (itemizedCurrentSelection == null || itemizedCurrentSelection.Count() == 0)
                {
                    return false;
                }

                // All itemized current entries must share one sequence. A mismatch is logged as
                // fatal and rejects the request.
                foreach (ItemModelBase item in itemizedCurrentSelection)
                {
                    if (commonSequence == null)
                    {
                        commonSequence = Program.SequenceDictionary[item.Id];
                    }
                    else
                    {
                        ItemSequenceModel otherSequenceModel = Program.SequenceDictionary[item.Id];
                        if (commonSequence != otherSequenceModel)
                        {
                            LOG.Fatal(string.Format("compared selected items belong to different sequences. compared item id={0}", item.Id));
                            return false;
                        }
                    }
                }

            }

            // Start by itemizing the incoming selection
            IOrderedEnumerable<ItemModelBase> itemizedIncomingSelection = BlockItemizeSelection(itemsToBeChecked, true);
            // Each itemized entry strikes off the raw items it covers: a block item strikes all
            // its containing items, any other item strikes itself. A leftover item means the
            // itemization did not cover the request.
            var remainingItemsToBeChecked = itemsToBeChecked;
            foreach (ItemModelBase item in itemizedIncomingSelection)
            {
                if (item is BlockItemModel)
                {
                    remainingItemsToBeChecked = remainingItemsToBeChecked.Except((item as BlockItemModel).ContainingItems);
                }
                else
                {
                    remainingItemsToBeChecked = remainingItemsToBeChecked.Where(i => i != item);
                }
            }

            // All the individual items to be checked are already in the current selection
            if (remainingItemsToBeChecked.Count() > 0)
            {
                return false;
            }

            // Verify if all items to be checked (counting blocks as single items) belong to the same sequence
            ItemSequenceModel incomingSequence = null;
            bool incomingIsSingleSequence = true;
            foreach (ItemModelBase cm in itemizedIncomingSelection)
            {
                // Limitation
                if (cm is BlockItemModel && (cm as BlockItemModel).BlockType == BlockItemModel.BlockTypes.UserDefinedItem)
                {
                    // A user-defined-item block accepts the request at once. This skips the
                    // sequence comparison and the current-selection checks.
                    return true;
                }

                if (incomingSequence == null)
                {
                    incomingSequence = Program.SequenceDictionary[cm.Id];
                }
                else
                {
                    ItemSequenceModel otherSequenceModel = Program.SequenceDictionary[cm.Id];
                    if (incomingSequence != otherSequenceModel)
                    {
                        incomingIsSingleSequence = false;
                        break;
                    }

                }
            }

            // If there is no item currently selected, the selection can be added
            if (currentSelection.Count() == 0)
            {
                // With nothing selected, acceptance depends only on the incoming entries sharing
                // one sequence.
                return incomingIsSingleSequence;
            }

            // The selection to be added belongs to the same sequence as the current selection
            if (incomingIsSingleSequence && commonSequence == incomingSequence)
            {
                // Identity comparison: both sides must map to the same ItemSequenceModel instance.
                return true;
            }

            // Check if the selection to be added expands an existing selected block
            foreach (ItemModelBase item in itemizedIncomingSelection)
            {
                // A single diagram item cannot expand a block
                if (item is BlockItemModel)
                {
                    // Otherwise, accept only when some incoming block contains every currently
                    // selected item. Single items cannot satisfy this.
                    List<ItemModelBase> containedItems = (item as BlockItemModel).ContainingItems;
                    // The current selection contains all the block
                    if (currentSelection.Except(containedItems).Count() == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Check whether range of selection is acceptable level after cut items.
        /// </summary>
        /// <param name="selection">Current selection of nodes</param>
        /// <returns>ture : acceptable level</returns>
        public override bool IsLevelAfterCutAcceptable(IOrderedEnumerable<ItemModelBase> selection)
        {
            // A null or empty selection is never acceptable.
            if (selection == null || selection.Count() == 0)
            {
                return false;
            }

            ItemSequenceModel seqModel;
            // The depth is taken from the first item's sequence alone.
            if (Program.SequenceDictionary.TryGetValue(selection.ElementAt(0).Id, out seqModel))
            {
                if (seqModel != null && seqModel[0] is ItemSequenceEdgeItemModel)
                {
                    var blockItem = (seqModel[0] as ItemSequenceEdgeItemModel).BlockEdgeItem;
                    if (blockItem is BlockStartModel)
                    {
                        var blockStart = blockItem as BlockStartModel;
                        // Both depths must be within the RuntimeConstants limits. A depth equal to
                        // its limit passes; one more fails.
                        return blockStart.IfAndLoopNestLevel <= RuntimeConstants.GetInstance().IfAndLoopNest && blockStart.SelectNestLevel <= RuntimeConstants.GetInstance().SelectiveNest;
                    }
                    else
                    {
                        // item does not belong to a block (harmless inconsistency)
                        return false;
                    }
                }
                else
                {
                    // this should never happen
                    LOG.Fatal("Item at the beginning of a sequence is not an edge Item.");

                    return false;
                }
            }
            else
            {
                // This should never happen
                LOG.Fatal(string.Format("Item {0} not found in dictionary.", selection.ElementAt(0).Id));
                return false;
            }
        }

        #endregion Implement overriding abstract method
    }
}
