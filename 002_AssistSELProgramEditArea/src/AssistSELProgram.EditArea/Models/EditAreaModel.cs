/*
 * Holds the editing model of one program and keeps the program's lookup tables, usage info and
 * undo history in step with its node collection. When nodes are added or removed, the handler
 * records usage changes and registers undo/redo closures that remove or restore the node's entries
 * in IdDictionary and SequenceDictionary. It also answers nesting questions for dropping,
 * selecting and cutting items by adding an item's own IF/LOOP and SELECT depth to the level at the
 * target point and comparing the sum with the limits in RuntimeConstants. Two static stores are
 * shared by every instance: AllProgram, a map from program id to ProgramModel filled through
 * UpdateDictionary, and UserDefinedItemArray, the table of user-defined items. Step-number queries
 * for breakpoints and stepping are passed through to the ProgramModel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using EditArea.Constants;
using EditArea.Interfaces;
using Fenrorex.Sel.Property;
using Common.Globalization;
using SelCommon.FENROREXDisplayAndIconItems;
using DataManager.SheelBean;
using Infragistics.Windows.Controls;
using Fenrorex.Sel.SelFunctionBlock;

namespace EditArea.Models
{
    public class EditAreaModel : BaseEditAreaModel, IEditAreaRuntime
    {
        /// <summary>
        /// Shared by all instances and keyed by ProgramId, so iteration runs in ascending id order.
        /// UpdateDictionary fills it, ClearUserItems empties it, and SearchDeepestUserDefinedItem
        /// reads it.
        /// </summary>
        private static SortedDictionary<int, ProgramModel>
            AllProgram = new SortedDictionary<int, ProgramModel>();

        /// <summary>
        /// The cast returns null when Program is null and throws InvalidCastException when Program
        /// is some other model type.
        /// </summary>
        public ProgramModel ThisProgram
        {
            get
            {
                return (ProgramModel)Program;
            }
        }

        /// <summary>
        /// After BuildObject, the loop touches the shared static array. Any model construction
        /// therefore fills empty slots and renumbers every slot, including slots that already hold
        /// items.
        /// </summary>
        public EditAreaModel(ProgramModel prog, int programId, bool IsDeserializedModel = true)
        {
            BuildObject<ProgramModel>(prog, programId, IsDeserializedModel);

            for (int no = 0; no < RuntimeConstants.GetInstance().UserDefinedItemNum; no++)
            {
                if (UserDefinedItemArray[no] == null)
                {
                    UserDefinedItemArray[no] = new UserDefinedItemModel();
                }
                // The slot number is one-based: slot 0 gets ProgramId 1 and slot 3 gets ProgramId
                // 4. CanDropUserItem relies on this numbering to find a slot.
                UserDefinedItemArray[no].ProgramId = no + 1;
            }
        }

        /// <summary>
        /// Does nothing when no program is built yet. Otherwise the whole cleanup is delegated to
        /// the ProgramModel.
        /// </summary>
        public override void ClearingUpAfterSave()
        {
            if (Program != null)
            {
                ThisProgram.ClearingUpAfterSave();
            }
        }

        /// <summary>
        /// Static, so it affects every program's view of the shared table. Null slots and slots
        /// whose definition is not valid are skipped.
        /// </summary>
        public static void ClearingUpUserDefinedItemsAfterSave()
        {
            foreach (var item in UserDefinedItemArray)
            {
                if (item != null && item.IsValidDefinition)
                {
                    item.ClearingUpAfterSave();
                }
            }
        }

        /// <summary>
        /// Hides the base member with "new", so code in this class reads this array. Its length is
        /// fixed from RuntimeConstants when the type is first initialised, and its slots stay null
        /// until a constructor fills them.
        /// </summary>
        public new static UserDefinedItemModel[] UserDefinedItemArray { get; private set; } =
                     new UserDefinedItemModel[RuntimeConstants.GetInstance().UserDefinedItemNum];

        /// <summary>
        /// Resets the shared program map, the shared display-icon user items and the array
        /// together. The new array has only null slots, so code that reads slot members, such as
        /// GetUserDefinedDeadNum, needs a constructor run first to refill them.
        /// </summary>
        public new static void ClearUserItems()
        {
            AllProgram.Clear();
            SelCommon.FENROREXDisplayAndIconItems.FENROREXDisplayIconItems.ClearUserDefinedItem();
            UserDefinedItemArray = new UserDefinedItemModel[RuntimeConstants.GetInstance().UserDefinedItemNum];
        }

        /// <summary>
        /// AddHandlers and DeleteHandlers must stay balanced. Calling AddHandlers twice subscribes
        /// twice, and each add or remove would then record usage info and undo steps twice.
        /// </summary>
        internal override void AddHandlers()
        {
            NodeCollection.CollectionChanged += NodeCollection_CollectionChanged;
        }
        internal override void DeleteHandlers()
        {
            NodeCollection.CollectionChanged -= NodeCollection_CollectionChanged;
        }

        /// <summary>
        /// Only Add and Remove are handled. Reset, Replace and Move are ignored, so
        /// NodeCollection.Clear in ExecuteReinitialize records neither usage changes nor undo
        /// steps.
        /// </summary>
        protected override void NodeCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var helper = new ItemModelBaseHelper();

            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // Usage info is tracked only for items with an ItemInstance and for user-defined
                // item instances. Other items are not counted.
                foreach (ItemModelBase item in e.OldItems)
                {
                    if ((item.ItemInstance != null || item is UserDefinedItemInstanceModel) && !Program._UndoManager.IsPerformingUndo && !Program._UndoManager.IsPerformingRedo) // Undo/Redoでは登録したデリゲートが更新する
                    {
                        helper.DeleteUsageInfo(item, Program.ProgramId);
                    }

                    // An undo step is recorded for every removed item, including items without an
                    // ItemInstance, so their dictionary entries can also be restored.
                    if (!Program._UndoManager.IsPerformingUndo && !Program._UndoManager.IsPerformingRedo)
                    {
                        this.SetUndoRedoAction(NotifyCollectionChangedAction.Remove, item);
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (ItemModelBase item in e.NewItems)
                {
                    if ((item.ItemInstance != null || item is UserDefinedItemInstanceModel) && !Program._UndoManager.IsPerformingUndo && !Program._UndoManager.IsPerformingRedo) // Undo/Redoでは登録したデリゲートが更新する
                    {
                        helper.AddUsageInfo(item, Program.ProgramId);
                    }

                    // Removal has no BGPD/EDPD exclusion, so deleting one of those items still
                    // records an undo step.
                    if (!Program._UndoManager.IsPerformingUndo && !Program._UndoManager.IsPerformingRedo
                        && !(((ItemModelBase)item).ItemType == "BGPD")
                        && !(((ItemModelBase)item).ItemType == "EDPD")) //First two items of a program.
                    {
                        this.SetUndoRedoAction(NotifyCollectionChangedAction.Add, item);
                    }
                }
            }
        }

        /// <summary>
        /// The item gets the program's undo manager before its closures are registered.
        /// </summary>
        private void SetUndoRedoAction(NotifyCollectionChangedAction action, ItemModelBase item)
        {
            item.SetUndoManager(Program._UndoManager);

            if (action == NotifyCollectionChangedAction.Remove)
            {
                this.SetUndoRedoRemove(item);
            }
            else if (action == NotifyCollectionChangedAction.Add)
            {
                this.SetUndoRedoAdd(item);
            }
        }

        /// <summary>
        /// Undo reverses an add by removing the item's entries, and redo puts them back. The
        /// sequence entries are captured now, while they still exist, because after undo removes
        /// them the redo closure could not look them up.
        /// </summary>
        private void SetUndoRedoAdd(ItemModelBase item)
        {
            var helper = new ItemModelBaseHelper();
            // Undo Delegates
            Func<bool> undoDelegate = (() =>
            {
                // Order inside undo: id entry, then usage info, then sequence entry. For a block
                // start, the parent block's entries follow.
                Program.IdDictionary.Remove(item.Id);
                // Remove from dictionary if it's not an edge item
                if (item.ItemInstance != null || (item is UserDefinedItemInstanceModel))
                {
                    helper.DeleteUsageInfo(item, Program.ProgramId);
                }
                Program.SequenceDictionary.Remove(item.Id);
                // A BlockStartModel brings its ParentNode along, so undoing its add also drops the
                // parent block's id and sequence entries.
                var parentNode = (item as BlockStartModel)?.ParentNode;
                if (parentNode != null)
                {
                    Program.IdDictionary.Remove(parentNode.Id);
                    Program.SequenceDictionary.Remove(parentNode.Id);
                }
                return true;
            });

            // Added on Redo
            ItemSequenceModel seqModel = null;
            // If the item has no sequence entry yet when the add is registered, seqModel stays
            // null and redo will not recreate one.
            if (Program.SequenceDictionary.ContainsKey(item.Id))
            {
                seqModel = Program.SequenceDictionary[item.Id];
            }
            ItemSequenceModel blockSeqModel = null;
            var blockItem = (item as BlockStartModel)?.ParentNode;
            if (blockItem != null)
            {
                // Unlike the guarded lookup above, this indexer throws KeyNotFoundException when
                // the parent block has no sequence entry at registration time.
                blockSeqModel = Program.SequenceDictionary[blockItem.Id];
            }

            Func<bool> redoDelegate = (() =>
            {
                // The ContainsKey guards let redo skip entries that are still present instead of
                // throwing from Dictionary.Add.
                if (!Program.IdDictionary.ContainsKey(item.Id))
                {
                    Program.IdDictionary.Add(item.Id, item);
                }
                if (item.ItemInstance != null || (item is UserDefinedItemInstanceModel))
                {
                    helper.AddUsageInfo(item, Program.ProgramId);
                }
                if (seqModel != null && !Program.SequenceDictionary.ContainsKey(item.Id))
                {
                    Program.SequenceDictionary.Add(item.Id, seqModel);
                }
                var parentNode = (item as BlockStartModel)?.ParentNode;
                if (parentNode == null) return true;
                // This Add is unguarded, so redo expects the parent id to be absent, which is the
                // state undo leaves behind.
                Program.IdDictionary.Add(parentNode.Id, parentNode);
                if (blockSeqModel != null)
                {
                    Program.SequenceDictionary.Add(blockItem.Id, blockSeqModel);
                }
                return true;
            });

            // Registers the undo/redo pair with the program's undo manager. The closures share the
            // captured item, seqModel and blockSeqModel.
            Program._UndoManager.AddChange(null, null, undoDelegate, redoDelegate, null);
        }

        /// <summary>
        /// Mirrors SetUndoRedoAdd: undo re-adds the item's entries and redo removes them again. The
        /// sequence entries are captured when the Remove event is handled, so whatever
        /// SequenceDictionary holds at that moment is what undo restores.
        /// </summary>
        private void SetUndoRedoRemove(ItemModelBase item)
        {
            var helper = new ItemModelBaseHelper();
            // Added when Undo
            ItemSequenceModel seqModel = null;
            if (Program.SequenceDictionary.ContainsKey(item.Id))
            {
                seqModel = Program.SequenceDictionary[item.Id];
            }
            ItemSequenceModel blockSeqModel = null;
            var blockItem = (item as BlockStartModel)?.ParentNode;
            if (blockItem != null)
            {
                blockSeqModel = Program.SequenceDictionary[blockItem.Id];
            }

            // Undo Delegates
            Func<bool> undoDelegate = (() =>
            {
                // Every add in this undo closure is guarded by ContainsKey, so entries that are
                // still present are left as they are.
                if (!Program.IdDictionary.ContainsKey(item.Id))
                {
                    Program.IdDictionary.Add(item.Id, item);
                }
                if (item.ItemInstance != null || (item is UserDefinedItemInstanceModel))
                {
                    helper.AddUsageInfo(item, Program.ProgramId);
                }
                if (seqModel != null && !Program.SequenceDictionary.ContainsKey(item.Id))
                {
                    Program.SequenceDictionary.Add(item.Id, seqModel);
                }
                var parentNode = (item as BlockStartModel)?.ParentNode;
                if (parentNode == null) return true;
                if (!Program.IdDictionary.ContainsKey(parentNode.Id))
                {
                    Program.IdDictionary.Add(parentNode.Id, parentNode);
                }
                if (blockSeqModel != null)
                {
                    if (!Program.SequenceDictionary.ContainsKey(blockItem.Id))
                    {
                        Program.SequenceDictionary.Add(blockItem.Id, blockSeqModel);
                    }
                }
                return true;
            });
            // Same removal order as the undo closure in SetUndoRedoAdd, including the parent block
            // for a BlockStartModel.
            Func<bool> redoDelegate = (() =>
            {
                Program.IdDictionary.Remove(item.Id);
                // Remove from dictionary if it's not an edge item
                if (item.ItemInstance != null || (item is UserDefinedItemInstanceModel))
                {
                    helper.DeleteUsageInfo(item, Program.ProgramId);
                }
                Program.SequenceDictionary.Remove(item.Id);

                var parentNode = (item as BlockStartModel)?.ParentNode;
                if (parentNode != null)
                {
                    Program.IdDictionary.Remove(parentNode.Id);
                    Program.SequenceDictionary.Remove(parentNode.Id);
                }
                return true;
            });
            Program._UndoManager.AddChange(null, null, undoDelegate, redoDelegate, null);
        }

        /// <summary>
        /// Items are removed from the manager before the collections are cleared and rebuilt. The
        /// Reset raised by Clear is ignored by the collection handler, so nothing here enters the
        /// undo history. This override always rebuilds with isDeserialized set to false.
        /// </summary>
        public override void ExecuteReinitialize<T>(T prog, int id)
        {
            Program.RemoveAllItemsFromManager<ProgramModel>();
            NodeCollection.Clear();
            ConnectorCollection.Clear();
            this.BuildObject<ProgramModel>(prog as ProgramModel, id, false);
        }

        /// <summary>
        /// プログラムを再初期化する
        /// </summary>
        /// <param name="prog">プログラムモデル</param>
        /// <param name="id">プログラムID</param>
        /// <param name="isDeserialized">パラメータ初期化を行うか</param>
        public void ExecuteReinitialize<T>(T prog, int id, bool isDeserialized)
        {
            // Same sequence as the override above, but the caller picks the flag passed to
            // BuildObject.
            Program.RemoveAllItemsFromManager<ProgramModel>();
            NodeCollection.Clear();
            ConnectorCollection.Clear();
            this.BuildObject<ProgramModel>(prog as ProgramModel, id, isDeserialized);
        }

        public override Collection<StepData> GenerateStepData()
        {

            // Always calls the ProgramModel variant with false.
            return ThisProgram.GenerateStepData(false);
        }
        
        public override bool? IsAllItemPropertyCompleted
        {
            get
            {
                // Reading .Value throws InvalidOperationException when the program's value is
                // null, so this getter returns true or false or throws.
                return Program.IsAllItemPropertyCompleted.Value;
            }
            set
            {
                Program.IsAllItemPropertyCompleted = value;
            }
        }

        /// <summary>
        /// extention is the zero-based subroutine index. The subroutine's own depths are added to
        /// the connector's levels and each sum must not exceed its limit. With a limit of 5, depth
        /// 2 plus level 3 gives 5 and passes, while level 4 gives 6 and the drop is refused.
        /// </summary>
        public bool CanDropSubroutineCallItem(string itemType, int extention,
            int connectorIfLoopLevel, int connectorSelectLevel)
        {
            int subIdx = extention;
            // An index outside 0..SubroutineNum-1 is refused before the array is indexed.
            if (subIdx < 0 || subIdx >= RuntimeConstants.GetInstance().SubroutineNum)
            {
                LOG.Debug(string.Format("subroutine index interger out of range (string \"{0}\")", extention));
                return false;
            }

            var target = (Program as ProgramModel).Subroutines[subIdx];

            var ifLoopLv = target.IfAndLoopNestDepth;
            var selectLv = target.SelectNestDepth;

            if (ifLoopLv + connectorIfLoopLevel > RuntimeConstants.GetInstance().IfAndLoopNest)
            {
                return false;
            }
            if (selectLv + connectorSelectLevel > RuntimeConstants.GetInstance().SelectiveNest)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks an EXSR item already in the program rather than a drop point. The levels come
        /// from the item's own sequence, and subroutineIdx is used directly as the zero-based array
        /// index.
        /// </summary>
        public bool CanSubroutineBeCalledHere(int exsrItemId, int subroutineIdx)
        {
            ItemModelBase item = null;
            Program.IdDictionary.TryGetValue(exsrItemId, out item);

            // item type check
            if (item == null || item.ItemType != "EXSR") { return false; }

            ItemSequenceModel seq;
            Program.SequenceDictionary.TryGetValue(exsrItemId, out seq);

            // Without a sequence entry the item's nesting position is unknown, so the call is
            // refused.
            if (seq == null) { return false; } // cannot find sequence

            ProgramModel prg = ThisProgram;

            // Both sums are checked and either one exceeding its limit refuses the call. For
            // example, sequence level 2 plus subroutine depth 1 against a limit of 3 passes.
            if ((seq.IfAndLoopNestLV + prg.Subroutines[subroutineIdx].IfAndLoopNestDepth) > RuntimeConstants.GetInstance().IfAndLoopNest ||
                (seq.SelectNestLV + prg.Subroutines[subroutineIdx].SelectNestDepth) > RuntimeConstants.GetInstance().SelectiveNest)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// itemList only decides which subroutines get refreshed. The depths themselves are
        /// searched over every EXSR item in the program.
        /// </summary>
        internal void RecalcSubroutineCallerDepth(IEnumerable<ItemModelBase> itemList)
        {
            // search EXSR items
            IEnumerable<ItemModelBase> exsrItems = itemList.Where(item =>
                 item.ItemType == "EXSR"); // kind of EXSR item
            if (exsrItems == null || exsrItems.Count() <= 0)
            {
                return;
            }

            // EXSR items whose first property is null or empty refer to no subroutine and are left
            // out.
            IEnumerable<ItemModelBase> validExsrs =
                exsrItems.Where(item =>
                    (item.ItemInstance as EXSRItem).GetPropertyData()[0].PropertyValue != null &&
                    !string.IsNullOrEmpty((item.ItemInstance as EXSRItem).GetPropertyData()[0].PropertyValue.ToString()));
            if (validExsrs == null || validExsrs.Count() == 0)
            {
                return;
            }

            // The property value is boxed as a double and unboxed before the int cast. A value of
            // 2.0 becomes 2 and selects Subroutines[1]. Distinct keeps each subroutine from being
            // searched more than once.
            foreach (int dstSubRoutineId in validExsrs.Select(item =>
            (int)(double)(item.ItemInstance as EXSRItem).GetPropertyData()[0].PropertyValue).Distinct())
            {
                int ifloopDepth;
                int selectDepth;
                // The boolean result is ignored. When no caller is found, the outputs are 0, so
                // the stored caller depths fall back to 0, for example after the last EXSR calling
                // that subroutine is deleted.
                SearchDeepestSubroutineCall(Program as ProgramModel, dstSubRoutineId - 1, out ifloopDepth, out selectDepth);
                (Program as ProgramModel).Subroutines[dstSubRoutineId - 1].DeepestCallerIFLOOPDepth = ifloopDepth;
                (Program as ProgramModel).Subroutines[dstSubRoutineId - 1].DeepestCallerSELECTDepth = selectDepth;
            }
        }

        /// <summary>
        /// サブルーチンコールを検索し、最大depthを算出する
        /// </summary>
        /// <param name="progModel">呼び出し中プログラム</param>
        /// <param name="SubroutineIdNum">呼び出し先サブルーチンID 0..3</param>
        /// <param name="IfLoopLv">検索結果 if,loop深さ</param>
        /// <param name="SelectLv">検索結果 select深さ</param>
        /// <returns>成功</returns>
        public static bool SearchDeepestSubroutineCall(ProgramModel progModel, int SubroutineIdNum, out int IfLoopLv, out int SelectLv)
        {
            // Any exception from the scan, such as a missing sequence key or a property that is
            // not a boxed double, is logged and turned into false with both outputs 0.
            try
            {
                if (SubroutineIdNum < 0 || SubroutineIdNum >= RuntimeConstants.GetInstance().SubroutineNum)
                {
                    IfLoopLv = 0;
                    SelectLv = 0;
                    return false;
                }

                // Matches EXSR items whose first property, cast to int, equals the one-based
                // subroutine number. SubroutineIdNum 0 matches a property value of 1.0.
                IEnumerable<ItemModelBase> ItemList = progModel.IdDictionary
                                                .Where(kvpair => kvpair.Value.ItemType == "EXSR" &&
                                                                kvpair.Value.ItemInstance.GetPropertyData()[0].PropertyValue != null &&
                                                                !string.IsNullOrEmpty(kvpair.Value.ItemInstance.GetPropertyData()[0].PropertyValue.ToString()) &&
                                                                (int)(double)kvpair.Value.ItemInstance.GetPropertyData()[0].PropertyValue == SubroutineIdNum + 1)
                                                .Select(kvpair => kvpair.Value);

                // ItemList is lazy, so the dictionary is scanned again by Count and by each Max.
                if (ItemList.Count() == 0)
                {
                    IfLoopLv = 0;
                    SelectLv = 0;
                    return false;
                }

                // The two maxima are taken independently. Callers at (IF/LOOP 3, SELECT 0) and
                // (IF/LOOP 1, SELECT 2) yield 3 and 2, even though no single caller has both.
                IfLoopLv = ItemList.Max(item => progModel.SequenceDictionary[item.Id].IfAndLoopNestLV);
                SelectLv = ItemList.Max(item => progModel.SequenceDictionary[item.Id].SelectNestLV);

                return true;
            }
            catch (Exception e)
            {
                string msg = string.Format("Unknown error occured during ID sequence lookup or other dictionary operation. exception:{0}", e);
                LOG.Error(msg);
            }
            IfLoopLv = 0;
            SelectLv = 0;
            return false;
        }

        /// <summary>
        /// Replace-or-insert on the shared static map, so the instance method changes what every
        /// instance sees.
        /// </summary>
        public void UpdateDictionary(ProgramModel prog)
        {
            ProgramModel outItem;
            if (AllProgram.TryGetValue(prog.ProgramId, out outItem))
            {
                AllProgram.Remove(prog.ProgramId);
            }
            AllProgram.Add(prog.ProgramId, prog);
        }

        public void UpdateDictionary(IEnumerable<ProgramModel> progList)
        {
            // Builds a fresh map. A duplicate ProgramId in progList makes Add throw
            // ArgumentException partway through, leaving AllProgram holding only the programs
            // before it.
            AllProgram = new SortedDictionary<int, ProgramModel>();
            foreach (ProgramModel prog in progList)
            {
                AllProgram.Add(prog.ProgramId, prog);
            }
        }

        /// <summary>
        /// Searches every program in AllProgram for instances of the given user item and keeps the
        /// largest levels across all programs. It returns true with both levels 0 when no instance
        /// exists. Only an exception gives false.
        /// </summary>
        public static bool SearchDeepestUserDefinedItem(int ItemIdNum, out int IfLoopLv, out int SelectLv)
        {
            IfLoopLv = 0;
            SelectLv = 0;

            try
            {
                foreach (var progId in AllProgram.Keys)
                {
                    ProgramModel Prog;

                    if (!AllProgram.TryGetValue(progId, out Prog))
                    {
                        string msg = string.Format("Program Id search failed with Id:{0}", progId);
                        LOG.Error(msg);
                        return false;
                    }

                    // Items are matched on UserItemId, not on their id in IdDictionary.
                    var ItemList = (Prog.IdDictionary.Values.Where(item => item is UserDefinedItemInstanceModel && (item as UserDefinedItemInstanceModel).UserItemId == ItemIdNum));
                    if (ItemList.Count() > 0)
                    {
                        // Each program's maxima are merged into the running maxima. A level of 2
                        // in program 1 and 4 in program 3 ends as 4.
                        var SeqNum = ItemList.Max(item => Prog.SequenceDictionary[item.Id].IfAndLoopNestLV);
                        if (IfLoopLv < SeqNum)
                        {
                            IfLoopLv = SeqNum;
                        }
                        var SelNum = ItemList.Max(item => Prog.SequenceDictionary[item.Id].SelectNestLV);
                        if (SelectLv < SelNum)
                        {
                            SelectLv = SelNum;
                        }
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                string msg = string.Format("Unknown error occured during UserDefinedItem lookup or other dictionary operation. exception:{0}", e);
                LOG.Error(msg);
            }
            IfLoopLv = 0;
            SelectLv = 0;
            return false;
        }

        /// <summary>
        /// Finds the IF/LOOP level at a connector. A divided connector is judged by its logical
        /// ends. The checks run in order: from a block start, then into a block end, then via the
        /// sequence of an ordinary or conditional-jump item, then via a block end's parent. The
        /// first one that applies gives the answer.
        /// </summary>
        internal override int IfAndLoopNestLevel(ConnectorModel cm)
        {
            if (cm == null)
            {
                LOG.Fatal("connector model is null");
                throw new Exception("connector model is null");
            }

            ItemModelBase fromItem = (cm is DividedConnectorModel) ? ((DividedConnectorModel)cm).LogicalFrom : cm.fromItem;
            ItemModelBase toItem = (cm is DividedConnectorModel) ? ((DividedConnectorModel)cm).LogicalTo : cm.toItem;

            // The Connector starts from a StartBlockItem
            if (fromItem is BlockStartModel)
            {
                return ((BlockStartModel)fromItem).IfAndLoopNestLevel;
            }

            // The Connector ends at a EndBlockItem
            if (toItem is BlockEndModel)
            {
                // A block end has no level of its own, so the level of the matching start of its
                // parent block is used.
                return ((BlockEndModel)toItem).ParentNode.blockStartItem.IfAndLoopNestLevel;
            }

            // This is an else-if chain, so the to-side item is consulted only when the from-side
            // item is neither ordinary nor a conditional jump, and the block-end parent only when
            // neither side qualifies.
            if (fromItem is OrdinaryItemModel || fromItem is ConditionalJumpItemModel)
            {
                // The first element of a sequence is expected to be an edge item whose block edge
                // is the enclosing block start, and that start carries the level.
                ItemModelBase item = Program.SequenceDictionary[fromItem.Id].ElementAt(0);
                if (item is ItemSequenceEdgeItemModel
                    && (item as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockStartModel)
                {
                    return ((item as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel).IfAndLoopNestLevel;
                }
            }
            else if (toItem is OrdinaryItemModel || toItem is ConditionalJumpItemModel)
            {
                ItemModelBase item = Program.SequenceDictionary[toItem.Id].ElementAt(0);
                if (item is ItemSequenceEdgeItemModel
                    && (item as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockStartModel)
                {
                    return ((item as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel).IfAndLoopNestLevel;
                }
            }
            else if (fromItem is BlockEndModel)
            {
                ItemModelBase item = Program.SequenceDictionary[((fromItem as BlockEndModel).ParentNode.Id)].ElementAt(0);
                if (item is ItemSequenceEdgeItemModel
                    && (item as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockStartModel)
                {
                    return ((item as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel).IfAndLoopNestLevel;
                }
            }
            LOG.Info(string.Format("structure around connector {0} : from {1} to {2} branch {3} is broken."
                , cm, fromItem.Id, toItem.Id, cm.BranchNumber));

            // On an unrecognised structure, the limit itself is returned. In checks of the form
            // level + depth > limit, any depth above zero then fails while depth zero still
            // passes.
            return RuntimeConstants.GetInstance().IfAndLoopNest;
        }
        /// <summary>
        /// Same case order and fallback as IfAndLoopNestLevel, but it reads SELECT levels and falls
        /// back to SelectiveNest.
        /// </summary>
        internal override int SelectNestLevel(ConnectorModel cm)
        {
            if (cm == null)
            {
                LOG.Fatal("connector model is null");
                throw new Exception("connector model is null");
            }

            ItemModelBase fromItem = (cm is DividedConnectorModel) ? ((DividedConnectorModel)cm).LogicalFrom : cm.fromItem;
            ItemModelBase toItem = (cm is DividedConnectorModel) ? ((DividedConnectorModel)cm).LogicalTo : cm.toItem;

            // The Connector starts from a StartBlockItem
            if (fromItem is BlockStartModel)
            {
                return ((BlockStartModel)fromItem).SelectNestLevel;
            }

            // The Connector ends at a EndBlockItem
            if (toItem is BlockEndModel)
            {
                return ((BlockEndModel)toItem).ParentNode.blockStartItem.SelectNestLevel;
            }

            // The Connector starts from an Ordinary Item
            if (fromItem is OrdinaryItemModel || fromItem is ConditionalJumpItemModel)
            {
                ItemModelBase item = Program.SequenceDictionary[fromItem.Id].ElementAt(0);
                if (item is ItemSequenceEdgeItemModel
                    && (item as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockStartModel)
                {
                    return ((item as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel).SelectNestLevel;
                }
            }
            // Ends at an Ordinary Item
            else if (toItem is OrdinaryItemModel || toItem is ConditionalJumpItemModel)
            {
                ItemModelBase item = Program.SequenceDictionary[toItem.Id].ElementAt(0);
                if (item is ItemSequenceEdgeItemModel
                    && (item as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockStartModel)
                {
                    return ((item as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel).SelectNestLevel;
                }
            }
            // If from connector is BlockEnd
            else if (fromItem is BlockEndModel)
            {
                ItemModelBase item = Program.SequenceDictionary[((fromItem as BlockEndModel).ParentNode.Id)].ElementAt(0);
                if (item is ItemSequenceEdgeItemModel
                    && (item as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockStartModel)
                {
                    return ((item as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel).SelectNestLevel;
                }
            }
            LOG.Info(string.Format("structure around connector {0} : from {1} to {2} branch {3} is broken."
                , cm, fromItem.Id, toItem.Id, cm.BranchNumber));

            return RuntimeConstants.GetInstance().SelectiveNest;
        }

        /// <summary>
        /// Decides whether the items with the given ids may join the current selection. It requires
        /// the current selection to lie in one sequence. Once blockized, the candidates must leave
        /// no stray items. The sequences then have to match, unless the candidates include a
        /// program block or a block that holds the whole current selection.
        /// </summary>
        internal override bool CanItemsBeAddedToSelection(
            IEnumerable<ItemModelBase> currentSelection,
            IEnumerable<int> itemIDsToBeChecked)
        {
            // Ids without a matching node are dropped here, so a request made only of unknown ids
            // is refused below.
            var checkItems = NodeCollection.Where(item => itemIDsToBeChecked.Contains(item.Id));
            ItemSequenceModel targetSequence = null;

            if (currentSelection == null)
            {
                return false;
            }
            if (checkItems == null || checkItems.Count() == 0)
            {
                return false;
            }

            IOrderedEnumerable<ItemModelBase> blockizedItems = null;

            // With an empty current selection there is no target sequence, and the answer depends
            // only on whether the candidates group into one sequence.
            if (currentSelection.Count() != 0)
            {
                //items belong to the same sequence needed
                //in order to give a correct response to a group selection--------------------
                blockizedItems = BlockItemizeSelection(currentSelection, true);
                if (blockizedItems == null || blockizedItems.Count() == 0)
                {
                    return false;
                }
                //same sequence confirm
                foreach (var item in blockizedItems)
                {
                    // The first blockized item fixes the target sequence. Every later item must
                    // map to the same sequence object.
                    if (targetSequence == null)
                    {
                        targetSequence = Program.SequenceDictionary[item.Id];
                        continue;
                    }
                    var testSequence = Program.SequenceDictionary[item.Id];
                    if (targetSequence != testSequence)
                    {
                        LOG.Fatal(string.Format("compared selected items belong to different sequences. compared item id={0}", item.Id));
                        return false;
                    }
                }
            }

            // Whatever BlockItemizeSelection returns for the candidates is used to check which of
            // them it accounts for.
            var blockizedItemsIfSelected = BlockItemizeSelection(checkItems, true);

            //computes which items are to be added into the presently selected items
            IEnumerable<ItemModelBase> itemWillBeSelected = checkItems;
            // Starts from all candidates and removes those covered by the blockized result. A
            // block removes its containing items, and a plain item removes itself. Anything left
            // over was not covered, so the request is refused.
            foreach (var itemToBeSelected in blockizedItemsIfSelected)
            {
                if (itemToBeSelected is BlockItemModel)
                {
                    itemWillBeSelected = itemWillBeSelected.Except(
                        (itemToBeSelected as BlockItemModel).ContainingItems);
                    continue;
                }
                itemWillBeSelected = itemWillBeSelected.Where(i => i != itemToBeSelected as ItemModelBase);
            }
            //the rest of items that should not be included are found out.
            if (itemWillBeSelected.Count() > 0)
            {
                return false;
            }

            //there should not co-exist items that belong to different sequences
            ItemSequenceModel testSequenceWhenSelected = null;
            bool wellDividedIntoGroups = true;
            foreach (var item in blockizedItemsIfSelected)
            {
                // A program block in the blockized candidates ends the check at once with true,
                // before any sequence comparison.
                if (item is BlockItemModel && (item as BlockItemModel).BlockType == BlockItemModel.BlockTypes.ProgramBlock)
                {
                    return true;
                }
                //because blockItemized selection of items that will be selected is given,
                //only first items must be distinguished.
                if (testSequenceWhenSelected == null)
                {
                    testSequenceWhenSelected = Program.SequenceDictionary[item.Id];
                    continue;
                }

                // A candidate in another sequence clears the flag and stops the scan, but the
                // block-containment check below can still allow the selection.
                ItemSequenceModel checkingSequence = Program.SequenceDictionary[item.Id];
                if (testSequenceWhenSelected != checkingSequence)
                {
                    wellDividedIntoGroups = false;
                    break;
                }
            }

            if (currentSelection.Count() == 0)
            {
                return wellDividedIntoGroups;
            }

            // Candidates in one sequence that equals the current selection's sequence can always
            // be added.
            if (wellDividedIntoGroups && targetSequence == testSequenceWhenSelected)
            {
                return true;
            }

            //check next condition
            //first of all, a block item does not exist over the sequences
            //second, what a block exists over a sequences contains all items that are presently selected.
            foreach (var item in blockizedItemsIfSelected)
            {
                // Otherwise a candidate block must contain every currently selected item. Except
                // leaves nothing only in that case.
                if (item is BlockItemModel)
                {
                    List<ItemModelBase> childItems = (item as BlockItemModel).ContainingItems;
                    if (currentSelection.Except(childItems).Count() == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Judges a cut by the first selected item. Its sequence must begin with an edge item of a
        /// BlockStartModel whose own levels are within the limits. Here the levels are compared
        /// directly, with no added depth.
        /// </summary>
        public override bool IsLevelAfterCutAcceptable(IOrderedEnumerable<ItemModelBase> selection)
        {
            if (selection == null || selection.Count() == 0)
            {
                return false;
            }
            ItemSequenceModel testitemseq;
            if (Program.SequenceDictionary.TryGetValue(selection.ElementAt(0).Id, out testitemseq))
            {
                // An edge item whose block edge is not a block start refuses the cut without
                // logging. A first element that is not an edge item is logged as fatal.
                if (testitemseq != null && (testitemseq[0] as ItemSequenceEdgeItemModel) != null)
                {
                    if ((testitemseq[0] as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockStartModel)
                    {
                        BlockStartModel blockitem = (testitemseq[0] as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel;

                        if (blockitem.IfAndLoopNestLevel > RuntimeConstants.GetInstance().IfAndLoopNest
                            || blockitem.SelectNestLevel > RuntimeConstants.GetInstance().SelectiveNest)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    LOG.Fatal("Item at the beginning of a sequence is not an edge Item.");
                    return false;
                }
            }
            else
            {
                LOG.Fatal(string.Format("Item {0} not found in dictionary.", selection.ElementAt(0).Id));
                return false;
            }
            return true;
        }

        /// <summary>
        /// extention must parse as an integer giving the zero-based slot. With the constructor's
        /// numbering, "0" matches ProgramId 1 in slot 0. Text that does not parse, and numbers
        /// matching zero slots or more than one slot, are refused.
        /// </summary>
        public bool CanDropUserItem(string itemType, string extention,
            int connectorIfLoopLevel, int connectorSelectLevel)
        {
            int userDefNum;

            if (!int.TryParse(extention, out userDefNum))
            {
                LOG.Error(string.Format("UserDefNum returned false from string \"{0}\".", extention));
                return false;
            }

            // Each slot is dereferenced, so every slot must be filled when this runs.
            var search = UserDefinedItemArray.Where(item => item.ProgramId == userDefNum + 1);

            if (search == null || search.Count() < 1)
            {
                LOG.Debug(String.Format("Given GUID string \"{0}\" returned zero Linq result.", extention));
                return false;
            }
            else if (search.Count() > 1)
            {
                LOG.Debug(String.Format("Given GUID string \"{0}\" returned more than one Linq result (GUID dupe).", extention));
                return false;
            }

            var target = search.ElementAt(0);

            var ifLoopLv = target.IfAndLoopNestDepth;
            var selectLv = target.SelectNestDepth;

            // The same depth rule as for subroutine calls: the user item's own depth plus the
            // connector level must not exceed each limit.
            if (ifLoopLv + connectorIfLoopLevel > RuntimeConstants.GetInstance().IfAndLoopNest)
            {
                return false;
            }
            if (selectLv + connectorSelectLevel > RuntimeConstants.GetInstance().SelectiveNest)
            {
                return false;
            }

            return true;
        }

        // 使っていない未使用ユーザーアイテムを探す
        public static int? GetUserDefinedDeadNum()
        {
            // Returns the zero-based index of the first slot whose name is null or whitespace.
            // With names in slots 0 and 1 and slot 2 blank, it returns 2. It returns null when
            // every slot is named.
            foreach (int searchNo in Enumerable.Range(1, RuntimeConstants.GetInstance().UserDefinedItemNum))
            {
                if (string.IsNullOrWhiteSpace(UserDefinedItemArray[searchNo - 1].UserItemName))
                {
                    return searchNo - 1;
                }
            }

            return null;
        }

        //名称から探す
        public static int GetUserDefinedDeadNumName()
        {
            // Looks for the lowest number not yet used as a suffix on the localized default name.
            // It returns 1 when no name starts with that text and 0 when every number up to
            // UserDefinedItemNum is taken.
            string userDefinedItemName = ResourceService.GetString("UserDefinedItem");

            var search = UserDefinedItemArray.Where(item =>
                ((item.UserItemName != null) && (item.UserItemName.StartsWith(userDefinedItemName))));

            if (search == null || search.Count() == 0)
            {
                return 1;
            }

            // Replace removes every occurrence of the default text, not only the prefix. A suffix
            // such as "01" stays "01" and does not occupy the number 1.
            IEnumerable<String> remnants = search.Select(item => item.UserItemName.Replace(userDefinedItemName, ""));
            // With remnants "1" and "3", the first missing number is 2, so that is returned.
            foreach (int checkName in Enumerable.Range(1, RuntimeConstants.GetInstance().UserDefinedItemNum))
            {
                if (!remnants.Contains(checkName.ToString()))
                {
                    return checkName;
                }
            }
            return 0;
        }

        public static IEnumerable<string> GetUserDefinedNames()
        {
            // The property is read at call time, so the lazy sequence keeps reading the array it
            // got then, even if ClearUserItems later swaps in a new one. There is one entry per
            // slot, in slot order, and null names are included.
            return UserDefinedItemArray.Select(item => item.UserItemName);
        }

        public IEnumerable<short> GetBreakPointStepNumbers()
        {
            // Yields null when no program is built.
            return ThisProgram?.GetBreakPointStepNumbers();
        }
        public IEnumerable<short> GetBreakPointStepNumbers(ref StepDataGenerator sdg, bool GenerateDictionaries)
        {
            return ThisProgram.GetBreakPointStepNumbers(ref sdg, GenerateDictionaries);
        }

        /// <summary>
        /// retNextOfExSR is set to null first so it is assigned even on the early return when no
        /// program exists.
        /// </summary>
        public IEnumerable<short> GetNextStepNumbers(int currentStepNo, ref StepDataGenerator sdg, out IEnumerable<short> retNextOfExSR)
        {
            retNextOfExSR = null;
            if (this.Program == null)
                return null;

            return ThisProgram.GetNextStepNumbers(currentStepNo, ref sdg, out retNextOfExSR);
        }
        public RoutineAndItem GetRoutineAndItem(int stepNumber)
        {
            return ThisProgram?.GetRoutineAndItem(stepNumber);
        }

        /// <summary>
        /// Passed straight to the ProgramModel. The nullable result carries whatever the
        /// ProgramModel returns.
        /// </summary>
        public bool? IsThisEndOfSubroutine(int currentStepNum, ref StepDataGenerator sdg)
        {
            return ThisProgram.IsThisEndOfSubroutine(currentStepNum, ref sdg);
        }

        /// <summary>
        /// Returns null when no program is built. Otherwise the ProgramModel resolves the item's
        /// last step.
        /// </summary>
        public int? GetLastStepOfItem(RoutineAndItem routineAndItem)
        {
            if (Program == null) return null;
            return ThisProgram.GetLastStepOfItem(routineAndItem);
        }

        /// <summary>
        /// Returns null when no program is built. Otherwise the ProgramModel resolves the item's
        /// first step.
        /// </summary>
        public int? GetFirstStepOfItem(RoutineAndItem routineAndItem)
        {
            if (Program == null) return null;
            return ThisProgram.GetFirstStepOfItem(routineAndItem);
        }
    }
}
