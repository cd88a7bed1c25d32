/*
 * Maintains the editable view of a block-structured program: a flat NodeCollection and
 * ConnectorCollection derived from the program's nested sequences and branches, kept in step with
 * IdDictionary and SequenceDictionary. BuildObject must run first, binding Program and both
 * collections to one undo manager; the node and connector builders then fill the collections from
 * program traversers. Each edit unhooks items from their connectors, changes sequences and
 * dictionaries, then splices items into the target connector through AddConnectorToCollection,
 * which adds dummy junction nodes for offset branches and jumps. Nest levels, grid coordinates and
 * dummy positions are refreshed last.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Infragistics.Collections;
using Infragistics.Undo;
using Fenrorex.Sel.Property;
using Fenrorex.Sel.SelFunctionBlock;
using System.Collections.Specialized;

namespace EditArea.Models
{
    /// <summary>
    /// Subclasses supply ExecuteReinitialize and the two nest-level queries; everything else works
    /// on the shared Program, NodeCollection and ConnectorCollection. Almost every member
    /// dereferences these without a null check, so BuildObject has to have run, directly or through
    /// the public constructor, before any other call.
    /// </summary>
    public abstract class BaseEditAreaModel : EditArea.Interfaces.IEditAreaModel
    {
        /// <summary>
        /// One logger shared by all instances. Fatal entries here mark a broken sequence or
        /// connector structure and are usually followed by a thrown exception.
        /// </summary>
        protected static readonly log4net.ILog LOG = Common.Logger.GetLogger();

        /// <summary>
        /// Factory for the dummy junction items that bend divided connectors; used by the jump and
        /// offset-branch builders near the end of the class, each of which adds the created dummies
        /// to NodeCollection itself.
        /// </summary>
        protected DummyItemFactory dif = FactoryHolder.DummyItemFactory;

        #region Abstract members

        public abstract void ExecuteReinitialize<T>(T progModel, int id) where T:DiagramModelBase;

        /// <summary>
        /// Chooses between the If and Select connector families in DoBlockStartAndCrank. Loop
        /// blocks need no entry because AnalyzeStartNode gives them only Ordinary connectors.
        /// </summary>
        protected enum BlockType { SelectBlock, IfBlock, };

        /// <summary>
        /// Bit flags tested with &amp; in CalculateNestLevel: bit 1 requests the nest depths and
        /// bit 2 requests the top-level LEAV/ITER check. BlockStatus, MultiItemMove and All all
        /// equal 3, so any of them turns on both checks; passing NestLevel alone leaves
        /// HasTopLevelLeavOrIter false.
        /// </summary>
        public enum DropCheckTypes
        {
            NestLevel = 1,
            LeavAndIter = 2,
            BlockStatus = NestLevel | LeavAndIter,
            MultiItemMove = BlockStatus,
            All = BlockStatus,
        }

        abstract internal int IfAndLoopNestLevel(ConnectorModel cm);
        abstract internal int SelectNestLevel(ConnectorModel cm);
      
        #endregion

        #region public Member
        /// <summary>
        /// Backed by the _program auto-property. The getter is virtual and the setter protected, so
        /// only this class and its subclasses can replace the wrapped program.
        /// </summary>
        public virtual DiagramModelBase Program
        {
            get { return _program; }
            protected set { _program = value; }
        }
        #endregion

        #region Protected Member
        protected DiagramModelBase _program { get; set; }
        /// <summary>
        /// Set by BuildObject: true for a freshly created program, otherwise the result of
        /// ValidateProgramModel. Building the node or connector collection resets it to false when
        /// it throws.
        /// </summary>
        protected bool _isValidModel = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves Program and both collections null; a subclass using this constructor must call
        /// BuildObject itself before touching any other member.
        /// </summary>
        protected BaseEditAreaModel() { }

        /// <summary>
        /// 指定されたProgramBlockデータモデルを元にEditAreaProgramDataを生成する
        /// </summary>
        /// <param name="prog">プログラムデータモデル</param>
        public BaseEditAreaModel(DiagramModelBase prog, int programId, bool IsDeserializedModel = true)
        {
            // Calls BuildObject with the base DiagramModelBase type argument, so a null prog
            // yields a plain DiagramModelBase. Because BuildObject is virtual, a subclass override
            // runs here, before the subclass constructor body.
            BuildObject<DiagramModelBase>(prog, programId, IsDeserializedModel);
        }
        #endregion

        #region Internal members
        /// <summary>
        /// Flat list of every node shown in the edit area: ordinary items, block start and end
        /// nodes, and the dummy junctions of divided connectors. It is constructed with the
        /// program's undo manager, so it must be created after that manager is settled.
        /// </summary>
        internal ObservableCollectionExtendedWithUndo<ItemModelBase> NodeCollection {
            get; 
            private set; 
        }

        /// <summary>
        /// Connectors between nodes. A DividedConnectorModel is one segment of a logical link that
        /// bends through dummy items; its LogicalFrom and LogicalTo give the real ends, which most
        /// lookups below match on instead of fromItem and toItem.
        /// </summary>
        internal ObservableCollectionExtendedWithUndo<ConnectorModel> ConnectorCollection { 
            get; 
            private set; 
        }

        #endregion

        #region Public members
        /// <summary>
        /// Reads false and ignores writes while Program is null, so it can be queried before
        /// BuildObject has run.
        /// </summary>
        public bool IsModified { 
            get { return Program != null && Program.IsModified; } 
            set { if (Program != null) Program.IsModified = value; } 
        }

        public bool IsValidModel { 
            get{return _isValidModel;} 
            set{_isValidModel = value;} 
        }
        #endregion

        #region Private members
        /// <summary>
        /// A null prog creates a new T, assumes validity, registers its items and gives a
        /// user-defined program a fresh Guid. An existing prog is adopted and validated, then its
        /// references are rebuilt (deserialized) or its items registered (built in memory).
        /// Collections are created only while still null, so a second call keeps the collections
        /// bound to the first undo manager.
        /// </summary>
        protected virtual void BuildObject<T>(T prog, int programId, bool IsDeserializedModel = true) where T:DiagramModelBase, new()
        {
            if (prog == null)
            {
                Program = new T();
                // The collections are created only after Program exists, because each takes the
                // program's undo manager.
                NodeCollection = new ObservableCollectionExtendedWithUndo<ItemModelBase>(Program._UndoManager);
                ConnectorCollection = new ObservableCollectionExtendedWithUndo<ConnectorModel>(Program._UndoManager);
                Program.ProgramId = programId;
                _isValidModel = true;

                Program.RegisterAllItemsToManager();

                if (Program is UserDefinedItemModel)
                {
                    (Program as UserDefinedItemModel).DefinitionID = Guid.NewGuid();
                }
            }
            else
            {
                Program = prog as DiagramModelBase;
                // This must precede creation of the collections below; otherwise a subroutine's
                // collections would be bound to its own null manager rather than the parent's.
                if (prog is SubroutineModel && prog._UndoManager == null && (prog as SubroutineModel).parent._UndoManager != null)//サブルーチンの場合はundoManager は親を引き継ぐ
                {
                    Program._UndoManager = (prog as SubroutineModel).parent._UndoManager;
                }

                if (NodeCollection == null)
                {
                    NodeCollection = new ObservableCollectionExtendedWithUndo<ItemModelBase>(Program._UndoManager);
                }
                if (ConnectorCollection == null)
                {
                    ConnectorCollection = new ObservableCollectionExtendedWithUndo<ConnectorModel>(Program._UndoManager);
                }

                // A subroutine keeps the ProgramId it already carries; every other program kind is
                // assigned the id passed in.
                if (!(Program is SubroutineModel))
                {
                    Program.ProgramId = programId;
                }
                // An invalid model is still adopted; only IsValidModel records the result, so
                // callers must check it.
                _isValidModel = ValidateProgramModel(prog);
                
                // A deserialized model has its item cross-references rebuilt; a model built in
                // memory gets the same registration as the new-program path.
                if (IsDeserializedModel)
                {
                    Program.RebuildReferences();
                }
                else
                {
                    Program.RegisterAllItemsToManager();
                }
            }
        }

        /// <summary>
        /// True only when prog and its ProgramBlock, IdDictionary and SequenceDictionary are all
        /// non-null. Their contents are not inspected, so a model with empty dictionaries passes.
        /// </summary>
        protected virtual bool ValidateProgramModel<T>(T prog) where T:DiagramModelBase
        {
            if (prog != null)
                if (prog.ProgramBlock != null)
                    if( prog.IdDictionary != null )
                        if (prog.SequenceDictionary != null)
                            return true;
            return false;
        }

        #region build data from Program Data
        /// <summary>
        /// Pulls items from ProgramNodeTraverser until GetNext returns null, binding each to the
        /// program's undo manager before adding it. If AddHandlers has already run, each Add also
        /// reaches NodeCollection_CollectionChanged and records usage info.
        /// </summary>
        internal virtual void BuildNodeCollectionFromModel()
        {
            try
            {
                ItemModelBase Item;
                var exp = new ProgramNodeTraverser(Program);
                while ((Item = exp.GetNext()) != null)
                {
                    Item.SetUndoManager(Program._UndoManager);
                    NodeCollection.Add(Item);
                    // A user-defined instance holds its own definition model, whose references are
                    // rebuilt as each instance is reached.
                    if (Item is UserDefinedItemInstanceModel)
                    {
                        (Item as UserDefinedItemInstanceModel).Definition.RebuildReferences();
                    } 
                }
            }
            catch (Exception ex)
            {
                // The model is marked invalid and the same exception is rethrown; only its type
                // name is logged.
                _isValidModel = false;
                LOG.Debug(string.Format("Exception thrown while attempting to build node collection {0}",ex.GetType().Name));
                throw;
            }
        }

        /// <summary>
        /// Builds the connector collection from a diagram model;
        /// </summary>
        internal virtual void BuildConnectorCollectionFromModel()
        {
            // The traverser built without a block walks the whole program; the overload below
            // builds one for a single block.
            try
            {

                var exp = new ProgramConnectorTraverser(Program);
                BuildConnectorCollectionFromModelCommon(exp);
            }
            catch (Exception ex)
            {
                _isValidModel = false;
                LOG.Debug(string.Format("Exception thrown while attempting to build connector collection {0}", ex.GetType().Name));
                throw;
            }
        }
        /// <summary>
        /// Called with a block just dropped or pasted, after UpdateDroppedConnector has rewired the
        /// block's outer connections; the connectors come from a traverser constructed for that
        /// block only.
        /// </summary>
        internal virtual void BuildConnectorCollectionFromModel(BlockItemModel bItem)
        {
            try
            {
                var exp = new ProgramConnectorTraverser(Program, bItem);
                BuildConnectorCollectionFromModelCommon(exp);
            }
            catch (Exception ex)
            {
                _isValidModel = false;
                LOG.Debug(string.Format("Exception thrown while attempting to build connector collection {0}",  ex.GetType().Name));
                throw;
            }
        }
        /// <summary>
        ///  builds a connector collection from a program connector traverser
        /// </summary>
        /// <param name="pct">a connector program traverser</param>
        protected virtual void BuildConnectorCollectionFromModelCommon(ProgramConnectorTraverser pct)
        {
            // Each tuple holds two item ids whose sign marks the start or end side (see the
            // comments below). Both ends resolve through the absolute value, so the sign matters
            // only to AnalyzeStartNode. For example, (-12, 15) looks up items 12 and 15, and
            // AnalyzeStartNode sees a negative first id.
            Tuple<int, int> connectorNodeTuple;
            while ((connectorNodeTuple = pct.GetNext()) != null)
            {
                ItemModelBase fromItem, toItem;

                if (connectorNodeTuple.Item1 >= 0) // positive value indicates an id of BlockStart item in a sequence
                {
                    fromItem = Program.IdDictionary[connectorNodeTuple.Item1];
                }
                else  //negative value indicates an id of BlockEnd item in a sequence
                {
                    fromItem = Program.IdDictionary[-connectorNodeTuple.Item1];
                }

                if (connectorNodeTuple.Item2 >= 0)
                {
                    toItem = Program.IdDictionary[connectorNodeTuple.Item2];
                }
                else
                {
                    toItem = Program.IdDictionary[-connectorNodeTuple.Item2];
                }
                // Defaults describe a plain connector on branch 0 without offset; each analyzer
                // overwrites only what its case needs.
                ConnectorModel.ConnectorTypes conType = ConnectorModel.ConnectorTypes.Ordinary;
                int offset = 0, branchNumber = 0;

                // The start must be analyzed first, because AnalyzeEndNode reads conType to decide
                // between a Crank and an End connector.
                AnalyzeStartNode(ref conType, ref offset, ref branchNumber, connectorNodeTuple, ref fromItem);
                AnalyzeEndNode(ref conType, ref offset, ref branchNumber, ref toItem);
                AddConnectorToCollection(conType, offset, fromItem, toItem, branchNumber);
            }
        }

        /// <summary>
        /// Analyse the start node of a connector collection
        /// </summary>
        /// <param name="conType"></param>
        /// <param name="offset"></param>
        /// <param name="branchNumber"></param>
        /// <param name="connectorNodeTuple"></param>
        /// <param name="fromItem"></param>
        protected void AnalyzeStartNode(ref ConnectorModel.ConnectorTypes conType, ref int offset, ref int branchNumber, Tuple<int, int> connectorNodeTuple, ref ItemModelBase fromItem)
        {
            // A start that is a sequence edge of a BlockStartModel is replaced by that block
            // start, and the type follows the block: If/Select give their Start type, every other
            // block type Ordinary. Non-first If/Select branches get offset = edge X − block X; an
            // edge at X=7 on a block at X=3 gives 4. A conditional jump only adjusts type and
            // offset.
            if (fromItem is ItemSequenceEdgeItemModel)
            {
                var sequenceEdgeItem = fromItem as ItemSequenceEdgeItemModel;
                if (sequenceEdgeItem.BlockEdgeItem is BlockStartModel)
                {
                    var blockItem = sequenceEdgeItem.BlockEdgeItem as BlockStartModel;

                    switch (blockItem.BlockType)
                    {
                        case BlockItemModel.BlockTypes.IfBlock:

                            conType = ConnectorModel.ConnectorTypes.IfStart;
                            // Branch 0 keeps offset 0, so AddConnectorToCollection later builds
                            // the single straight form rather than the divided form with dummies.
                            if (sequenceEdgeItem.MyBranchNumber != 0)
                                offset = sequenceEdgeItem.X - blockItem.X;
                            branchNumber = sequenceEdgeItem.MyBranchNumber;
                            break;
                        case BlockItemModel.BlockTypes.SelectBlock:
                            conType = ConnectorModel.ConnectorTypes.SelectStart;
                            if (sequenceEdgeItem.MyBranchNumber != 0)
                                offset = sequenceEdgeItem.X - blockItem.X;
                            branchNumber = sequenceEdgeItem.MyBranchNumber;
                            break;
                        case BlockItemModel.BlockTypes.LoopBlock:
                            conType = ConnectorModel.ConnectorTypes.Ordinary;
                            break;
                        case BlockItemModel.BlockTypes.ProgramBlock:
                        case BlockItemModel.BlockTypes.SubroutineBlock:
                        case BlockItemModel.BlockTypes.UserDefinedItem:
                            conType = ConnectorModel.ConnectorTypes.Ordinary;
                            break;
                    }
                    // The connector is drawn from the visible block start, not the sequence edge;
                    // the early return skips the jump checks.
                    fromItem = blockItem;
                    return;
                }
            }

            if (fromItem is ConditionalJumpItemModel)
            {
                if (connectorNodeTuple.Item1 < 0)// conditional Jump is at an end point
                {
                    // The jump line runs at the item's last column: a jump of Width 3 gets offset
                    // 2, and the jump builders place their dummies at fromItem.X + 2.
                    offset = fromItem.Width - 1;
                    if ((fromItem as ConditionalJumpItemModel).JumpType == ConditionalJumpItemModel.JumpItemTypes.Iterate)
                    {
                        branchNumber = 1;
                        conType = ConnectorModel.ConnectorTypes.IterJump;
                    }
                    else
                    {
                        branchNumber = 1;
                        conType = ConnectorModel.ConnectorTypes.LeavJump;
                    }
                }
                else
                {
                    // At its start side a jump is joined like any other item; branchNumber keeps
                    // the caller's value.
                    conType = ConnectorModel.ConnectorTypes.Ordinary;
                    offset = 0;
                }
            }

        }
        /// <summary>
        /// Analyse the End node of a connector collection
        /// </summary>
        /// <param name="conType"></param>
        /// <param name="offset"></param>
        /// <param name="branchNumber"></param>
        /// <param name="toItem"></param>
        protected void AnalyzeEndNode(ref ConnectorModel.ConnectorTypes conType, ref int offset, ref int branchNumber, ref ItemModelBase toItem)
        {
            // Mirrors the start analysis: an edge of a BlockEndModel becomes that block end. For
            // If/Select, branchNumber comes from the edge; if the start was the matching Start
            // type both ends are on the block, an empty branch, so the type becomes Crank.
            // Otherwise it becomes End with offset = block X − edge X, so an edge at X=7 on a
            // block at X=3 gives −4.
            if (toItem is ItemSequenceEdgeItemModel)
            {
                var sequenceEdgeItem = toItem as ItemSequenceEdgeItemModel;
                if (sequenceEdgeItem.BlockEdgeItem is BlockEndModel)
                {
                    var blockItem = sequenceEdgeItem.BlockEdgeItem as BlockEndModel;
                    if (blockItem == null)
                    {
                        LOG.Fatal(string.Format("sequence data broken blockEdge ID = {0}", sequenceEdgeItem.Id));
                        throw new Exception(string.Format("sequence data broken blockEdge ID = {0}", sequenceEdgeItem.Id));
                    }
                    switch (blockItem.BlockType)
                    {
                        case BlockItemModel.BlockTypes.IfBlock:
                            branchNumber = sequenceEdgeItem.MyBranchNumber;
                            if (conType == ConnectorModel.ConnectorTypes.IfStart)
                                conType = ConnectorModel.ConnectorTypes.IfCrank;
                            else
                            {
                                conType = ConnectorModel.ConnectorTypes.IfEnd;
                                if (branchNumber != 0)
                                    offset = blockItem.X - sequenceEdgeItem.X;
                            }
                            break;
                        case BlockItemModel.BlockTypes.SelectBlock:
                            branchNumber = sequenceEdgeItem.MyBranchNumber;
                            if (conType == ConnectorModel.ConnectorTypes.SelectStart)
                                conType = ConnectorModel.ConnectorTypes.SelectCrank;
                            else
                            {
                                conType = ConnectorModel.ConnectorTypes.SelectEnd;
                                if (branchNumber != 0)
                                    offset = blockItem.X - sequenceEdgeItem.X;
                            }
                            break;
                        case BlockItemModel.BlockTypes.ProgramBlock:
                            break;
                        case BlockItemModel.BlockTypes.LoopBlock:
                            break;
                        case BlockItemModel.BlockTypes.SubroutineBlock:
                            break;
                        case BlockItemModel.BlockTypes.UserDefinedItem:
                            break;
                    }
                    toItem = blockItem;

                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Forwards to the program when one is set; before BuildObject it does nothing.
        /// </summary>
        public virtual void ClearingUpAfterSave()
        {
            if (Program != null)
                Program.ClearingUpAfterSave();
        }
        /// <summary>
        /// Hooks usage-info upkeep to node adds and removes. Pair each call with DeleteHandlers; a
        /// second subscription would run the handler twice per change.
        /// </summary>
        internal virtual void AddHandlers()
        {
            NodeCollection.CollectionChanged += NodeCollection_CollectionChanged;
        }


        internal virtual void DeleteHandlers()
        {
            NodeCollection.CollectionChanged -= NodeCollection_CollectionChanged;
        }
        /// <summary>
        /// Remove deletes usage info for each old item that has an ItemInstance; Add binds each new
        /// item to the program's undo manager and records usage info if it has an ItemInstance.
        /// Replace, Move and Reset are ignored, so clearing the collection deletes no usage info.
        /// </summary>
        protected virtual void NodeCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // usage info is registered when collection is changed.
            // do not register when rebuilding from serialized data
            ItemModelBaseHelper ibh = new ItemModelBaseHelper();
            if ( e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (ItemModelBase item in e.OldItems)
                {
                    if(item.ItemInstance != null)
                        ibh.DeleteUsageInfo(item, Program.ProgramId);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (ItemModelBase item in e.NewItems)
                {
                    item.SetUndoManager(Program._UndoManager);
                    if (item.ItemInstance != null)
                        ibh.AddUsageInfo(item, Program.ProgramId);
                }
            }

        }


        /// <summary>
        /// Opens one undo transaction per UI operation. Post queues the commit on the current
        /// synchronization context rather than running it inline, so changes made synchronously
        /// after this call fall into the same transaction. Nothing is started when the manager is
        /// null or suspended.
        /// </summary>
        internal void StartTransaction(string description, string detailedDescription)
        {
            // Do not log changes if Program object is not concrete
            if (Program._UndoManager == null || Program._UndoManager.IsSuspended) { return; }
            // Start a new  transaction and fire off an async task to commit it
            var trans = Program._UndoManager.StartTransaction(description, detailedDescription);
            // UIスレッドのコンテキスト（WPFではDispatcherSynchronizationContext）に投げる。無ければ次のUndo/Redoで確定される
            System.Threading.SynchronizationContext.Current?.Post(o =>
            {
                // The transaction may already have been closed by the time the callback runs; only
                // an open one is committed.
                if (!trans.IsClosed)
                {
                    trans.Commit();
                }
            }, trans);
        }

        /// <summary>
        /// Steps back exactly one undo unit and marks the program modified even if that step
        /// returns it to its saved state.
        /// </summary>
        internal void Undo()
        {
            Program._UndoManager.Undo(1);
            Program.IsModified = true;
        }

        /// <summary>
        /// Same as Undo in the other direction, one unit at a time.
        /// </summary>
        internal void Redo()
        {
            Program._UndoManager.Redo(1);
            Program.IsModified = true;
        }

        /// <summary>
        /// Unlike StartTransaction, this and the three methods around it assume _UndoManager is
        /// non-null.
        /// </summary>
        internal bool Undo_CanExecute()
        {
            return Program._UndoManager.CanUndo;
        }

        internal bool Redo_CanExecute()
        {
            return Program._UndoManager.CanRedo;
        }

        /// <summary>
        /// Registers an undo unit for an item added to the model. Undo removes the item and, for a
        /// block start, its parent block from both dictionaries and deletes usage info; redo puts
        /// them back. The sequence objects are captured at registration time, so redo maps the ids
        /// back to the same ItemSequenceModel instances.
        /// </summary>
        private void SetUndoRedoAdd(ItemModelBase item)
        {
            ItemModelBaseHelper ibh = new ItemModelBaseHelper();
            Func<bool> undoAction = () =>
            {
                Program.IdDictionary.Remove(item.Id);
                if (item.ItemInstance != null)
                    ibh.DeleteUsageInfo(item, Program.ProgramId);

                Program.SequenceDictionary.Remove(item.Id);
                BlockItemModel parent = (item as BlockStartModel)?.ParentNode;
                if (parent == null)
                    return true;
                Program.IdDictionary.Remove(parent.Id);
                Program.SequenceDictionary.Remove(parent.Id);
                return true;
            };

            ItemSequenceModel seqModel = null;
            if (Program.SequenceDictionary.ContainsKey(item.Id))
            {
                seqModel = Program.SequenceDictionary[item.Id];
            }
            ItemSequenceModel blockSeqModel = null;
            BlockItemModel blockItem = (item as BlockStartModel)?.ParentNode;
            if (blockItem != null)
            {
                // Uses the indexer, so the parent block of a block start must already be
                // registered in SequenceDictionary or this throws KeyNotFoundException.
                blockSeqModel = Program.SequenceDictionary[blockItem.Id];
            }

            Func<bool> redoAction = () =>
            {
                if (!Program.IdDictionary.ContainsKey(item.Id))
                {
                    Program.IdDictionary.Add(item.Id, item);
                }
                if (item.ItemInstance != null)
                    ibh.AddUsageInfo(item, Program.ProgramId);

                if (seqModel != null && !Program.SequenceDictionary.ContainsKey(item.Id))
                {
                    Program.SequenceDictionary.Add(item.Id, seqModel);
                }
                var parent = (item as BlockStartModel)?.ParentNode;
                if (parent == null)
                    return true;
                Program.IdDictionary.Add(parent.Id, parent);
                if (blockSeqModel == null)
                    return true;
                Program.SequenceDictionary.Add(blockItem.Id, blockSeqModel);
                return true;
            };

            // Only the undo and redo delegates are supplied; the other arguments are null.
            Program._UndoManager.AddChange(null, null, undoAction, redoAction, null);
        }
        /// <summary>
        /// Inverse of SetUndoRedoAdd, used for deleted edge items: undo restores the item, usage
        /// info, sequence mapping and, for a block start, the parent block, each guarded by
        /// ContainsKey; redo removes them again. The current sequences are captured here, so it
        /// must run before the item leaves SequenceDictionary, as DeleteEdgeItemsInIsolatedSequence
        /// does.
        /// </summary>
        private void SetUndoRedoRemove(ItemModelBase item)
        {
            ItemModelBaseHelper ibh = new ItemModelBaseHelper();
            ItemSequenceModel seqModel = null;
            if (Program.SequenceDictionary.ContainsKey(item.Id))
            {
                seqModel = Program.SequenceDictionary[item.Id];
            }
            ItemSequenceModel blockSeqModel = null;
            BlockItemModel blockItem = (item as BlockStartModel)?.ParentNode;
            if (blockItem != null)
            {
                blockSeqModel = Program.SequenceDictionary[blockItem.Id];
            }

            Func<bool> undoAction = () =>
            {
                if (!Program.IdDictionary.ContainsKey(item.Id))
                {
                    Program.IdDictionary.Add(item.Id, item);
                }
                if (item.ItemInstance != null)
                    ibh.AddUsageInfo(item, Program.ProgramId);

                if (seqModel != null && !Program.SequenceDictionary.ContainsKey(item.Id))
                {
                    Program.SequenceDictionary.Add(item.Id, seqModel);
                }
                var parent = (item as BlockStartModel)?.ParentNode;
                if (parent == null)
                    return true;
                if (!Program.IdDictionary.ContainsKey(parent.Id))
                {
                    Program.IdDictionary.Add(parent.Id, parent);
                }
                if (blockSeqModel == null)
                    return true;
                if (!Program.SequenceDictionary.ContainsKey(blockItem.Id))
                {

                    Program.SequenceDictionary.Add(blockItem.Id, blockSeqModel);
                }
                return true;
            };

            Func<bool> redoAction = () =>
            {
                Program.IdDictionary.Remove(item.Id);
                if (item.ItemInstance != null)
                    ibh.DeleteUsageInfo(item, Program.ProgramId);

                Program.SequenceDictionary.Remove(item.Id);
                BlockItemModel parent = (item as BlockStartModel)?.ParentNode;
                if (parent == null)
                    return true;
                Program.IdDictionary.Remove(parent.Id);
                Program.SequenceDictionary.Remove(parent.Id);
                return true;
            };

            Program._UndoManager.AddChange(null, null, undoAction, redoAction, null);
        }
        #region translate DroppedItem to Model

        /// <summary>
        /// Processes items in the caller's order, each unhooked from its connectors (its neighbours
        /// are joined) and then removed from sequences and dictionaries. Nest levels are then
        /// recomputed from branch 0 of ProgramBlock and grid coordinates updated. UpdateDummyItems
        /// reads item X and Y, so it comes after the coordinate update.
        /// </summary>
        public void ExecuteDelete(IOrderedEnumerable<ItemModelBase> sortedList )
        {
            foreach(ItemModelBase item in sortedList)
            {
                DisconnectItem(item);
                DeleteIsolatedItem(item);
            }
            IsModified = true;
            Program.UpdateNestLevelInfo(Program.ProgramBlock.branch[0], 0, 0);
            Program.UpdateGridCoordinate();
            UpdateDummyItems();
        }

        protected void DeleteIsolatedItem(ItemModelBase movingItem)
        {
            // Runs while the item is still in its sequence, before any removal below.
            Program.MoveBreakPointToNextInRow(movingItem);
            // Order for a block: its branches are emptied recursively, its inner connectors
            // removed, then its start and end nodes with their sequence entries and outer
            // connectors, and finally the block itself from its sequence and all three ids from
            // IdDictionary.
            if (movingItem is BlockItemModel)
            {
                DeleteAndClearBranches(movingItem);
                RemoveConnectionsBetweenBlockstartAndBlockend(movingItem);
                if (NodeCollection.Contains( (movingItem as BlockItemModel).blockStartItem))
                    NodeCollection.Remove ( (movingItem as BlockItemModel).blockStartItem);
                if (NodeCollection.Contains((movingItem as BlockItemModel).blockEndItem))
                    NodeCollection.Remove((movingItem as BlockItemModel).blockEndItem);

                RemoveBlockstartAndBlockend(movingItem as BlockItemModel);

                RemoveBlockItem(movingItem);
            }
            else if (movingItem is ConditionalJumpItemModel)
            { 
                 // Jumps and plain items take the same removal steps; an item not registered in
                 // SequenceDictionary is treated as a broken structure and throws.
                 ItemSequenceModel seq;
                if (!Program.SequenceDictionary.TryGetValue(movingItem.Id, out seq))
                {
                    LOG.Fatal(string.Format("item (id={0}) is not found in sequence dictionary", movingItem.Id));
                    throw new Exception(string.Format("item (id={0}) is not found in sequence dictionary", movingItem.Id));
                }
                NodeCollection.Remove(movingItem);
                seq.Remove(movingItem);
                Program.SequenceDictionary.Remove(movingItem.Id);
                Program.IdDictionary.Remove(movingItem.Id);
            }
            else
            {
                ItemSequenceModel seq;
                if (!Program.SequenceDictionary.TryGetValue(movingItem.Id, out seq))
                {
                    LOG.Fatal(string.Format("item (id={0}) is not found in sequence dictionary", movingItem.Id));
                    throw new Exception(string.Format("item (id={0}) is not found in sequence dictionary", movingItem.Id));
                }
                try
                {
                    NodeCollection.Remove(movingItem);
                    seq.Remove(movingItem);
                    Program.SequenceDictionary.Remove(movingItem.Id);
                    Program.IdDictionary.Remove(movingItem.Id);
                }
                catch (Exception ex)
                {
                    // The full exception is logged here, then rethrown unchanged.
                    LOG.Error(string.Format("Node removal error\n{0}",ex));
                    throw;
                }
            }
        }

        /// <summary>
        /// Removes the block from its enclosing sequence and drops the ids of the block, its start
        /// and its end from IdDictionary. The Contains check tolerates a block that was never added
        /// itself, since ExecuteDropCommon adds only its start and end nodes.
        /// </summary>
        protected void RemoveBlockItem(ItemModelBase movingItem)
        {
            ItemSequenceModel seq;
            if (!Program.SequenceDictionary.TryGetValue(movingItem.Id, out seq))
            {
                LOG.Fatal(string.Format("item (id={0}) is not found in sequence dictionary", movingItem.Id));
                throw new Exception(string.Format("item (id={0}) is not found in sequence dictionary", movingItem.Id));
            }
            if (NodeCollection.Contains(movingItem))
                NodeCollection.Remove(movingItem);
            seq.Remove(movingItem);
            Program.SequenceDictionary.Remove(movingItem.Id);
            Program.IdDictionary.Remove(movingItem.Id);
            Program.IdDictionary.Remove((movingItem as BlockItemModel).blockStartItem.Id);
            Program.IdDictionary.Remove((movingItem as BlockItemModel).blockEndItem.Id);
        }

        /// <summary>
        /// Drops the start and end sequence entries, then every connector leaving the block start
        /// (physically or logically) and every connector entering the block end, deleting dummy
        /// items at the far end of divided segments. The query is lazy, so each loop test re-runs
        /// it against the shrinking collection until nothing matches.
        /// </summary>
        protected void RemoveBlockstartAndBlockend(BlockItemModel movingItem)
        {
            if (Program.SequenceDictionary.Keys.Contains(movingItem.blockStartItem.Id))
            {
                Program.SequenceDictionary.Remove(movingItem.blockStartItem.Id);
            }

            if (Program.SequenceDictionary.Keys.Contains(movingItem.blockEndItem.Id))
            {
                Program.SequenceDictionary.Remove(movingItem.blockEndItem.Id);
            }
            IEnumerable<ConnectorModel> connectors = ConnectorCollection.Where(connector => connector.fromItem == movingItem.blockStartItem || ((connector is DividedConnectorModel) && ((connector as DividedConnectorModel).LogicalFrom == movingItem.blockStartItem)));
            while (connectors.Count() > 0)
            {
                if (connectors.First() is DividedConnectorModel)
                {
                    ItemModelBase toItem = connectors.First().toItem;
                    if (toItem is DummyItemModel)
                    {
                        // Only the first segment of a divided link ends at a dummy; later segments
                        // end at real items, which are left in place.
                        NodeCollection.Remove(toItem);
                        Program.IdDictionary.Remove(toItem.Id);
                    }
                }
                ConnectorCollection.Remove(connectors.First());
            }

            connectors = ConnectorCollection.Where(connector => (connector.toItem == movingItem.blockEndItem || ((connector is DividedConnectorModel) && ((connector as DividedConnectorModel).LogicalTo == movingItem.blockEndItem))));
            while (connectors.Count() > 0)
            {
                if (connectors.First() is DividedConnectorModel)
                {
                    ItemModelBase fromItem = connectors.First().fromItem;
                    if (fromItem is DummyItemModel)
                    {
                        NodeCollection.Remove(fromItem);
                        Program.IdDictionary.Remove(fromItem.Id);
                    }
                }
                ConnectorCollection.Remove(connectors.First());

            }

        }
        
        protected void RemoveConnectionsBetweenBlockstartAndBlockend(ItemModelBase movingItem)//branchの接続線削除
        {
            //dividedconnectorの中でLogicalFromがblockStartItemであるものを探す
            IEnumerable<ConnectorModel> connectors = ConnectorCollection.Where(con => (con is DividedConnectorModel && (con as DividedConnectorModel).LogicalFrom == (movingItem as BlockItemModel).blockStartItem));
            // The matches are copied to a list before removal, because the live query would change
            // while being enumerated; the copy is reused below to find dummies.
            List<ConnectorModel> connectorsTemp = new List<ConnectorModel>(connectors);
            foreach (ConnectorModel connector in connectorsTemp)
            {
                ConnectorCollection.Remove(connector);
            }
            // After the divided segments, every remaining connector physically leaving the block
            // start is removed, re-querying until none is left.
            connectors = ConnectorCollection.Where(con => con.fromItem == (movingItem as BlockItemModel).blockStartItem);
            while (connectors.Count()>0)
            {
                ConnectorCollection.Remove(connectors.ElementAt(0));
            }
            foreach (ConnectorModel conDummy in connectorsTemp)
            {
                // Dummies at the from end of the removed divided segments are taken out of
                // NodeCollection and IdDictionary too.
                if (conDummy.fromItem is DummyItemModel)
                {
                    NodeCollection.Remove(conDummy.fromItem);
                    Program.IdDictionary.Remove(conDummy.fromItem.Id);
                }
                    
            }
        }

        /// <summary>
        /// Each branch is emptied through DeleteIsolatedSequence, then the block's branch list
        /// itself is cleared.
        /// </summary>
        protected void DeleteAndClearBranches(ItemModelBase movingItem)
        {
            foreach (ItemSequenceModel branch in (movingItem as BlockItemModel).branch )
            {
                DeleteIsolatedSequence(branch);
            }
            (movingItem as BlockItemModel).branch.Clear();
        }

        /// <summary>
        /// Inner items are deleted while the two edges still bound the sequence; only then are the
        /// edges unregistered.
        /// </summary>
        protected void DeleteIsolatedSequence(ItemSequenceModel seq)
        {
            DeleteAnItemInIsolatedSequence(seq);
            DeleteEdgeItemsInIsolatedSequence(seq);
        }

        /// <summary>
        /// Always deletes the element at index 1, the first item after the leading edge, until only
        /// the two edges remain. For [edge, A, B, edge] it deletes A, then B, then stops at count
        /// 2. A nested block is handled by the recursion in DeleteIsolatedItem.
        /// </summary>
        protected void DeleteAnItemInIsolatedSequence(ItemSequenceModel seq)
        {
            while (seq.Count() > 2)
            {
                ItemModelBase item = seq.ElementAt(1);
                DisconnectItem(item);
                DeleteIsolatedItem(item);
            }
        }

        /// <summary>
        /// The sequence must be non-empty, since First and Last throw otherwise. Undo is registered
        /// for each edge before its dictionary entries are removed so the undo closures capture its
        /// sequence; the sequence is cleared afterwards.
        /// </summary>
        protected void DeleteEdgeItemsInIsolatedSequence(ItemSequenceModel seq)
        {
            if (seq.First() != null)
            {
                SetUndoRedoRemove(seq.First());
                Program.SequenceDictionary.Remove(seq.First().Id);
                Program.IdDictionary.Remove(seq.First().Id);
            }

            if (seq.Last() != null)
            {
                SetUndoRedoRemove(seq.Last());
                Program.SequenceDictionary.Remove(seq.Last().Id);
                Program.IdDictionary.Remove(seq.Last().Id);
            }
            seq.Clear();

        }

        /// <summary>
        /// Splices an inserted item into the connector it was dropped on: a block attaches on the
        /// way in to its block start and on the way out to its block end. An Ordinary A→B with X
        /// inserted becomes A→X and X→B, and X→B is returned; ExecuteDropFromBuffer uses the
        /// returned connector as the target for the next item. Jump connectors give null.
        /// </summary>
        protected ConnectorModel UpdateDroppedConnector(ItemModelBase insertedItem, ConnectorModel cm)
        {
            ItemModelBase fromItem = cm.fromItem;
            ItemModelBase toItem = cm.toItem;
            ItemModelBase insertedItemAsFromItem = null;
            ItemModelBase insertedItemAsToItem = null;

            if (insertedItem is BlockItemModel)
            {
                insertedItemAsFromItem = (insertedItem as BlockItemModel).blockEndItem;
                insertedItemAsToItem = (insertedItem as BlockItemModel).blockStartItem;
            }
            else
            {
                insertedItemAsFromItem = insertedItem;
                insertedItemAsToItem = insertedItem;
            }

            int branch = cm.BranchNumber;

            switch(cm.ConnectorType)
            {
                case ConnectorModel.ConnectorTypes.Ordinary:
                    ConnectorCollection.Remove(cm);
                    AddConnectorToCollection(ConnectorModel.ConnectorTypes.Ordinary, 0, fromItem, insertedItemAsToItem, branch);
                    return AddConnectorToCollection(ConnectorModel.ConnectorTypes.Ordinary, 0, insertedItemAsFromItem, toItem, branch);
                case ConnectorModel.ConnectorTypes.IfStart:
                case ConnectorModel.ConnectorTypes.IfEnd:
                case ConnectorModel.ConnectorTypes.IfCrank:
                case ConnectorModel.ConnectorTypes.SelectStart:
                case ConnectorModel.ConnectorTypes.SelectEnd:
                case ConnectorModel.ConnectorTypes.SelectCrank:
                        return DoBlockConnectorUpdates(cm, insertedItem);       
                case ConnectorModel.ConnectorTypes.IterJump:
                case ConnectorModel.ConnectorTypes.LeavJump:
                default:
                    LOG.Fatal(string.Format("Connector at the dropped position must not appear here. type={0}, subtype={1}",
                                            cm.ConnectorType, cm.ConnectorSubType));
                    return null;
            }
        }
        /// <summary>
        /// Maps any If type, or any Select type, to that family's Start, End and Crank types and
        /// its downward subtype. Every other type throws NotImplementedException, so callers pass
        /// only If/Select connectors.
        /// </summary>
        protected void SetUpConnectorParams(ConnectorModel.ConnectorTypes conType, out ConnectorModel.ConnectorTypes StartType, out ConnectorModel.ConnectorTypes EndType,
                                            out ConnectorModel.ConnectorTypes CrankType, out ConnectorModel.ConnectorSubTypes DownwardType)
        {
            switch (conType)
            {
                case ConnectorModel.ConnectorTypes.IfStart:
                case ConnectorModel.ConnectorTypes.IfEnd:
                case ConnectorModel.ConnectorTypes.IfCrank:
                    StartType = ConnectorModel.ConnectorTypes.IfStart;
                    EndType = ConnectorModel.ConnectorTypes.IfEnd;
                    CrankType = ConnectorModel.ConnectorTypes.IfCrank;
                    DownwardType = ConnectorModel.ConnectorSubTypes.IfDownward;
                    return;

                case ConnectorModel.ConnectorTypes.SelectStart:
                case ConnectorModel.ConnectorTypes.SelectEnd:
                case ConnectorModel.ConnectorTypes.SelectCrank:
                    StartType = ConnectorModel.ConnectorTypes.SelectStart;
                    EndType = ConnectorModel.ConnectorTypes.SelectEnd;
                    CrankType = ConnectorModel.ConnectorTypes.SelectCrank;
                    DownwardType = ConnectorModel.ConnectorSubTypes.SelectDownward;
                    return;
                default:
                    LOG.Fatal(string.Format("Illegal ConnectorType: {0}", conType));
                    throw new NotImplementedException(string.Format("Illegal ConnectorType: {0}", conType));
            }
        }
        /// <summary>
        /// Straight connectors on branch 0 are split by DoFirstBranchConnectorUpdate. On other
        /// branches the whole divided link is removed with its dummies and replaced by two links
        /// through the inserted item: a Crank becomes Start plus End, a Start becomes Start plus
        /// Ordinary, an End becomes Ordinary plus End. The second connector is returned.
        /// </summary>
        protected ConnectorModel DoBlockConnectorUpdates(ConnectorModel cm,ItemModelBase insertedItem)
        {
            ConnectorModel.ConnectorTypes conType = cm.ConnectorType;
            ConnectorModel resultCon = null;

            ConnectorModel.ConnectorTypes StartType, EndType, CrankType;
            ConnectorModel.ConnectorSubTypes DownwardType;
            SetUpConnectorParams(conType, out StartType, out EndType, out CrankType, out DownwardType);

            ItemModelBase fromItem = cm.fromItem;
            ItemModelBase toItem = cm.toItem;
            int branch = cm.BranchNumber;
            int offset = cm.Offset;


            ItemModelBase insertedItemAsFromItem = null;
            ItemModelBase insertedItemAsToItem = null;

            // Only ordinary items and blocks can be spliced into an If/Select connector; anything
            // else is logged and throws.
            if (insertedItem is OrdinaryItemModel)
            {
                insertedItemAsFromItem = insertedItem as OrdinaryItemModel;
                insertedItemAsToItem = insertedItem as OrdinaryItemModel;
            }
            else if (insertedItem is BlockItemModel)
            {
                insertedItemAsFromItem = (insertedItem as BlockItemModel).blockEndItem;
                insertedItemAsToItem = (insertedItem as BlockItemModel).blockStartItem;
            }
            else
            {
                LOG.Fatal(string.Format("an item of unexpected class is inserted (class={0})", insertedItem.GetType().Name));
                throw new Exception();
            }

            // A branch 0 connector that is not divided takes the straight-split path; every other
            // connector is treated as divided from here on.
            if (cm.BranchNumber == 0 && !(cm is DividedConnectorModel))
            {
                resultCon = DoFirstBranchConnectorUpdate(cm, resultCon, CrankType, fromItem, toItem, 
                                                         out branch, out offset, insertedItemAsFromItem, insertedItemAsToItem);
            }
            else   //out of first branch
            {

                ItemModelBase LogicalFromItem = (cm as DividedConnectorModel).LogicalFrom;
                ItemModelBase LogicalToItem = (cm as DividedConnectorModel).LogicalTo;

                // Removal comes before adding: for a Start connector the new Start link has the
                // same type, logical from and branch, and would otherwise be matched by the
                // removal filter together with its new dummies.
                DoOtherBranchConnectorUpdateRemove(conType, DownwardType, branch, LogicalFromItem);
                switch (conType)
                {
                    case ConnectorModel.ConnectorTypes.IfCrank:
                    case ConnectorModel.ConnectorTypes.SelectCrank:
                        // For an empty branch with offset 8, a Start link to the item is built
                        // with offset 8 and an End link back with −8; nonzero offsets make
                        // AddConnectorToCollection build the divided forms with dummies.
                        AddConnectorToCollection(StartType, offset, LogicalFromItem, insertedItemAsToItem, branch);
                        resultCon = AddConnectorToCollection(EndType, -offset, insertedItemAsFromItem, LogicalToItem, branch);
                        break;
                    case ConnectorModel.ConnectorTypes.IfStart:
                    case ConnectorModel.ConnectorTypes.SelectStart:
                        AddConnectorToCollection(StartType, cm.Offset, LogicalFromItem, insertedItemAsToItem, cm.BranchNumber);
                        resultCon = AddConnectorToCollection(ConnectorModel.ConnectorTypes.Ordinary, cm.Offset, insertedItemAsFromItem, LogicalToItem, cm.BranchNumber);
                        break;
                    case ConnectorModel.ConnectorTypes.IfEnd:
                    case ConnectorModel.ConnectorTypes.SelectEnd:
                        AddConnectorToCollection(ConnectorModel.ConnectorTypes.Ordinary, cm.Offset, LogicalFromItem, insertedItemAsToItem, cm.BranchNumber);
                        resultCon = AddConnectorToCollection(EndType, cm.Offset, insertedItemAsFromItem, LogicalToItem, cm.BranchNumber);
                        break;
                    default:
                        throw new NotImplementedException(string.Format("Connector Type not implemented. type = {0}", conType));
                }

            }
            return resultCon;
        }
        /// <summary>
        /// Collects every divided segment of this type logically leaving logicalFromItem on the
        /// branch, copies them so removal does not disturb the query, and removes them. Dummies are
        /// found on the downward segment: for a Crank both of its ends, for a Start its from end,
        /// for an End its to end, matching the layouts the branch builders below create.
        /// </summary>
        protected void DoOtherBranchConnectorUpdateRemove(ConnectorModel.ConnectorTypes conType, 
                                                          ConnectorModel.ConnectorSubTypes DownwardType, int branch, ItemModelBase logicalFromItem)
        {
            List<ConnectorModel> connectorList =
                new List<ConnectorModel>(ConnectorCollection.Where(A => A is DividedConnectorModel
                                                                        && A.ConnectorType == conType 
                                                                        && (A as DividedConnectorModel).LogicalFrom == logicalFromItem
                                                                        && A.BranchNumber == branch));


            foreach (ConnectorModel con in connectorList)
            {
                ConnectorCollection.Remove(con);
            }
            foreach (ConnectorModel con in connectorList )
            {
                int fromItemId = con.fromItem.Id;
                int toItemId = con.toItem.Id;
                if (con.ConnectorSubType == DownwardType )
                {
                    ItemModelBase itemToRemove;

                    switch (conType)
                    {
                        case ConnectorModel.ConnectorTypes.IfCrank:
                        case ConnectorModel.ConnectorTypes.SelectCrank:
                            itemToRemove = Program.IdDictionary[fromItemId];
                            NodeCollection.Remove(itemToRemove);
                            Program.IdDictionary.Remove(fromItemId);
                            itemToRemove = Program.IdDictionary[toItemId];
                            NodeCollection.Remove(itemToRemove);
                            Program.IdDictionary.Remove(toItemId);
                            break;
                        case ConnectorModel.ConnectorTypes.IfStart:
                        case ConnectorModel.ConnectorTypes.SelectStart:
                            itemToRemove = Program.IdDictionary[fromItemId];
                            NodeCollection.Remove(itemToRemove);
                            Program.IdDictionary.Remove(fromItemId);
                            break;
                        case ConnectorModel.ConnectorTypes.IfEnd:
                        case ConnectorModel.ConnectorTypes.SelectEnd:
                            itemToRemove = Program.IdDictionary[toItemId];
                            NodeCollection.Remove(itemToRemove);
                            Program.IdDictionary.Remove(toItemId);
                            break;
                        default:
                            throw new NotImplementedException(string.Format("Connector Type not implemented. type = {0}", conType));
                    }

 
                }
            }
        }

        /// <summary>
        /// Always reports branch 0 and offset 0 and removes the original connector. The side
        /// touching a block edge keeps the Crank type and the other side becomes Ordinary:
        /// start→end gives Crank+Crank, start→item gives Crank+Ordinary, item→end gives
        /// Ordinary+Crank. When neither end is a block edge no connector is added and the passed-in
        /// con is returned.
        /// </summary>
        protected ConnectorModel DoFirstBranchConnectorUpdate(ConnectorModel cm, ConnectorModel con,ConnectorModel.ConnectorTypes CrankType, ItemModelBase fromItem, ItemModelBase toItem,
                                                             out int branch, out int offset, ItemModelBase insertedItemAsFromItem, ItemModelBase insertedItemAsToItem)
        {
            branch = 0;
            offset = 0;
            ConnectorCollection.Remove(cm);
            if (fromItem is BlockStartModel && toItem is BlockEndModel)
            {
                AddConnectorToCollection(CrankType, offset, fromItem, insertedItemAsToItem, branch);
                con = AddConnectorToCollection(CrankType, offset, insertedItemAsFromItem, toItem, branch);
            }
            else if (fromItem is BlockStartModel && !(toItem is BlockEndModel))
            {
                AddConnectorToCollection(CrankType, offset, fromItem, insertedItemAsToItem, branch);
                con = AddConnectorToCollection(ConnectorModel.ConnectorTypes.Ordinary, offset, insertedItemAsFromItem, toItem, branch);
            }
            else if (!(fromItem is BlockStartModel) && toItem is BlockEndModel)
            {
                AddConnectorToCollection(ConnectorModel.ConnectorTypes.Ordinary, offset, fromItem, insertedItemAsToItem, branch);
                con = AddConnectorToCollection(CrankType, offset, insertedItemAsFromItem, toItem, branch);
            }
            return con;

        }

        /// <summary>
        /// Items that are neither ordinary, block nor conditional jump keep their connectors.
        /// </summary>
        protected void DisconnectItem(ItemModelBase item)
        {
            if (item is OrdinaryItemModel || item is BlockItemModel)
                DisconnectItemOrdinaryAndBlocks(item);
            else if (item is ConditionalJumpItemModel)
                DisconnectItemConditionalJumps(item);
        }

        /// <summary>
        /// First removes the item's own jump link: the LeavJump/IterJump segments logically leaving
        /// it, with the dummies of their vertical segment. Then the single sequence connector into
        /// the item and the one out of it are replaced by one Ordinary connector joining its
        /// neighbours, keeping the incoming offset and branch.
        /// </summary>
        protected void DisconnectItemConditionalJumps(ItemModelBase item)
        {
            IEnumerable<ConnectorModel> incomingLogicalConnectors = ConnectorCollection.Where(A => A is DividedConnectorModel && (A as DividedConnectorModel).LogicalTo == item);
            IEnumerable<ConnectorModel> outgoingLogicalConnectors = ConnectorCollection.Where(A => A is DividedConnectorModel && (A as DividedConnectorModel).LogicalFrom == item);
            IEnumerable<ConnectorModel> inComingConnectors = ConnectorCollection.Where(A => A.toItem == item);
            IEnumerable<ConnectorModel> outGoingConnectors = ConnectorCollection.Where(A => A.fromItem == item);

            IEnumerable<ConnectorModel> jumpOutgoingConnectors = outgoingLogicalConnectors.Where(A => A.ConnectorType == ConnectorModel.ConnectorTypes.LeavJump || A.ConnectorType == ConnectorModel.ConnectorTypes.IterJump);

            // Except drops the jump's outward segment, whose physical from is also the item, so
            // that only the sequence connector is left in the outgoing set.
            outGoingConnectors = outGoingConnectors.Except(jumpOutgoingConnectors);

            List<ConnectorModel> removables = new List<ConnectorModel>(jumpOutgoingConnectors);
            foreach (ConnectorModel con in removables)
            {
                ConnectorCollection.Remove(con);
            }
            
            foreach (ConnectorModel con in removables)
            {
                // Only the vertical segment (IterUpward or LeavDownward) has dummies at both ends,
                // so removing its two ends removes both dummies of the jump.
                if (con.ConnectorSubType == ConnectorModel.ConnectorSubTypes.IterUpward || con.ConnectorSubType == ConnectorModel.ConnectorSubTypes.LeavDownward)
                {
                    ItemModelBase removableItem = con.fromItem;
                    NodeCollection.Remove(removableItem);
                    Program.IdDictionary.Remove(removableItem.Id);

                    removableItem = con.toItem;
                    NodeCollection.Remove(removableItem);
                    Program.IdDictionary.Remove(removableItem.Id);
                }
            }

            incomingLogicalConnectors = ConnectorCollection.Where(A => A is DividedConnectorModel && (A as DividedConnectorModel).LogicalFrom == item);
            outGoingConnectors = ConnectorCollection.Where(A => A.fromItem == item);

            jumpOutgoingConnectors= incomingLogicalConnectors.Where(A => A.ConnectorType == ConnectorModel.ConnectorTypes.LeavJump || A.ConnectorType == ConnectorModel.ConnectorTypes.IterJump);
            outGoingConnectors = outGoingConnectors.Except(jumpOutgoingConnectors);

            // Expects exactly one remaining incoming and one outgoing sequence connector;
            // ElementAt(0) throws if either set is empty.
            var beforeTo = inComingConnectors.ElementAt(0).fromItem ;
            var afterFrom = outGoingConnectors.ElementAt(0).toItem;
            int offset = inComingConnectors.ElementAt(0).Offset;
            int branch = inComingConnectors.ElementAt(0).BranchNumber;



            ConnectorCollection.Remove(inComingConnectors.ElementAt(0));
            ConnectorCollection.Remove(outGoingConnectors.ElementAt(0));
            AddConnectorToCollection(ConnectorModel.ConnectorTypes.Ordinary, offset, beforeTo, afterFrom, branch);
        }

        /// <summary>
        /// Unhooks an item and rejoins its neighbours; for a block the incoming side is its block
        /// start and the outgoing side its block end. Incoming jump connectors are ignored, so a
        /// jump aimed at the item does not count as its predecessor. An item with no connectors
        /// returns early; otherwise the first matching branch position below decides how the
        /// neighbours are joined.
        /// </summary>
        protected void DisconnectItemOrdinaryAndBlocks(ItemModelBase item)
        {
            IEnumerable<ConnectorModel> incomingLogicalConnectors;
            IEnumerable<ConnectorModel> outgoingLogicalConnectors;
            if (item is OrdinaryItemModel)
            {
                incomingLogicalConnectors = ConnectorCollection.Where(A => A is DividedConnectorModel && (A as DividedConnectorModel).LogicalTo == item);
                outgoingLogicalConnectors = ConnectorCollection.Where(A => A is DividedConnectorModel && (A as DividedConnectorModel).LogicalFrom == item);
            }
            else
            {
                incomingLogicalConnectors = ConnectorCollection.Where(A => A is DividedConnectorModel && (A as DividedConnectorModel).LogicalTo == (item as BlockItemModel).blockStartItem);
                outgoingLogicalConnectors = ConnectorCollection.Where(A => A is DividedConnectorModel && (A as DividedConnectorModel).LogicalFrom == (item as BlockItemModel).blockEndItem);
            }
            IEnumerable<ConnectorModel> inComingConnectors ;
            IEnumerable<ConnectorModel> outGoingConnectors ;
            if (item is OrdinaryItemModel)
            {
                inComingConnectors = ConnectorCollection.Where(A => A.toItem == item);
                outGoingConnectors = ConnectorCollection.Where(A => A.fromItem == item);
            }
            else
            {
                inComingConnectors = ConnectorCollection.Where(A => A.toItem == (item as BlockItemModel).blockStartItem);
                outGoingConnectors = ConnectorCollection.Where(A => A.fromItem == (item as BlockItemModel).blockEndItem);
            }

            incomingLogicalConnectors = incomingLogicalConnectors.Where(con => con.ConnectorType != ConnectorModel.ConnectorTypes.IterJump
                                                                            && con.ConnectorType != ConnectorModel.ConnectorTypes.LeavJump);
            inComingConnectors = inComingConnectors.Where(con => con.ConnectorType != ConnectorModel.ConnectorTypes.IterJump
                                                                            && con.ConnectorType != ConnectorModel.ConnectorTypes.LeavJump);

            if (inComingConnectors.Count() == 0 && outGoingConnectors.Count() == 0)
                return;

            // End checks precede start checks for each family: an item both first and last on its
            // branch has both kinds of logical link, and DoBlockStartAndCrank handles that case.
            if (outgoingLogicalConnectors.Count() != 0 && outgoingLogicalConnectors.ElementAt(0).ConnectorType == ConnectorModel.ConnectorTypes.IfEnd)
            {
                DoBlockStartAndCrank(item, incomingLogicalConnectors, outgoingLogicalConnectors, inComingConnectors, outGoingConnectors, BlockType.IfBlock);
                return;
            }
            if (incomingLogicalConnectors.Count() != 0 && incomingLogicalConnectors.ElementAt(0).ConnectorType == ConnectorModel.ConnectorTypes.IfStart)
            {
                DoSelectAndIfBlockStartWithOrdinaryItem(incomingLogicalConnectors, outgoingLogicalConnectors, inComingConnectors, outGoingConnectors, ConnectorModel.ConnectorTypes.IfStart);
                return;
            }
            if (outgoingLogicalConnectors.Count() != 0 && outgoingLogicalConnectors.ElementAt(0).ConnectorType == ConnectorModel.ConnectorTypes.SelectEnd)
            {
                DoBlockStartAndCrank(item, incomingLogicalConnectors, outgoingLogicalConnectors, inComingConnectors, outGoingConnectors, BlockType.SelectBlock);
                return;
            }

            if (incomingLogicalConnectors.Count() != 0 && incomingLogicalConnectors.ElementAt(0).ConnectorType == ConnectorModel.ConnectorTypes.SelectStart)
            {
                DoSelectAndIfBlockStartWithOrdinaryItem(incomingLogicalConnectors, outgoingLogicalConnectors, inComingConnectors, outGoingConnectors, ConnectorModel.ConnectorTypes.SelectStart);
                return;
            }

            //ordinaryItem一つを挟む構造の削除
            var fromTo = inComingConnectors.ElementAt(0).fromItem;
            var toTo = outGoingConnectors.ElementAt(0).toItem;
            // Offset and branch of the incoming connector carry over to the joining connector.
            int offmem = inComingConnectors.ElementAt(0).Offset;
            int branchmem = inComingConnectors.ElementAt(0).BranchNumber;
            ConnectorCollection.Remove(inComingConnectors.ElementAt(0));
            ConnectorCollection.Remove(outGoingConnectors.ElementAt(0));
            // When the predecessor is an IFXX or SLCT item the joining connector takes that
            // family's Crank type, otherwise Ordinary.
            if (fromTo.ItemType == "IFXX")
                AddConnectorToCollection(ConnectorModel.ConnectorTypes.IfCrank, offmem, fromTo, toTo, branchmem);
            else if (fromTo.ItemType == "SLCT")
                AddConnectorToCollection(ConnectorModel.ConnectorTypes.SelectCrank, offmem, fromTo, toTo, branchmem);
            else
                AddConnectorToCollection(ConnectorModel.ConnectorTypes.Ordinary, offmem, fromTo, toTo, branchmem);
        }

        /// <summary>
        /// The item is last on a non-first branch. If it is also first (incoming logical Start of
        /// this family), removing it leaves the branch empty and both links collapse into a Crank;
        /// otherwise only its End link is replaced. endType holds the Crank type and goes to the
        /// crank handler, crankType holds the End type and goes to the end handler.
        /// </summary>
        protected void DoBlockStartAndCrank(ItemModelBase item, IEnumerable<ConnectorModel> inComingLogicalConnectors, IEnumerable<ConnectorModel> outGoingLogicalConnectors,
                                            IEnumerable<ConnectorModel> inComingConnectors, IEnumerable<ConnectorModel> outGoingConnectors, BlockType block)
        {
            var startType = (block == BlockType.IfBlock) ? ConnectorModel.ConnectorTypes.IfStart : ConnectorModel.ConnectorTypes.SelectStart;
            var endType = (block == BlockType.IfBlock) ? ConnectorModel.ConnectorTypes.IfCrank : ConnectorModel.ConnectorTypes.SelectCrank;
            var crankType = (block == BlockType.IfBlock) ? ConnectorModel.ConnectorTypes.IfEnd : ConnectorModel.ConnectorTypes.SelectEnd;

            if (inComingLogicalConnectors.Count() != 0 && inComingLogicalConnectors.ElementAt(0).ConnectorType == startType)
            {
                
                DoSelectAndIfBlockCrankWithOrdinaryItem(item, inComingLogicalConnectors, outGoingLogicalConnectors, inComingConnectors, outGoingConnectors, endType);
                return;
            }
            else
            {
                DoSelectAndIfBlockEndWithOrdinaryItem(inComingLogicalConnectors, outGoingLogicalConnectors, inComingConnectors, outGoingConnectors, crankType);
                return;
            }
        }
        /// <summary>
        /// Rebuilds an empty branch around the departing item. Its incoming and outgoing connectors
        /// must be divided segments whose logical ends are the block start and block end; every
        /// logical segment around the item is removed, the two dummies next to it deleted, and one
        /// Crank is added with the incoming offset and branch, which recreates fresh dummies.
        /// </summary>
        protected void DoSelectAndIfBlockCrankWithOrdinaryItem(ItemModelBase item, IEnumerable<ConnectorModel> inComingLogicalConnectors, IEnumerable<ConnectorModel> outGoingLogicalConnectors,
                                                              IEnumerable<ConnectorModel> inComingConnectors, IEnumerable<ConnectorModel> outGoingConnectors, ConnectorModel.ConnectorTypes conType)
        {
            ConnectorModel.ConnectorTypes StartType, EndType, CrankType;
            ConnectorModel.ConnectorSubTypes DownwardType;
            SetUpConnectorParams(conType, out StartType, out EndType, out CrankType, out DownwardType);

            if (item is OrdinaryItemModel || item is BlockItemModel)
            {
                var inConnector = ((item is OrdinaryItemModel) ? inComingConnectors.Where(A => A.toItem == item).ElementAt(0) : inComingConnectors.Where(A => A.toItem == (item as BlockItemModel).blockStartItem).ElementAt(0)) as DividedConnectorModel; 
                var outConnector = ((item is OrdinaryItemModel) ? outGoingConnectors.Where(A => A.fromItem == item).ElementAt(0) : outGoingConnectors.Where(A => A.fromItem == (item as BlockItemModel).blockEndItem).ElementAt(0)) as DividedConnectorModel;

                if (inConnector == null || outConnector == null)
                {
                    LOG.Fatal("connector is supposed to be a DividedConnectorModel, but actually it wasn't");
                    throw new Exception("connector is supposed to be a DividedConnectorModel, but actually it wasn't");
                }
                var fromTo = inConnector.fromItem;
                var toTo = outConnector.toItem;
                int offmem = inConnector.Offset;
                var LogFromTo = inConnector.LogicalFrom;
                var LogToTo = outConnector.LogicalTo;
                
                int branchmem = inConnector.BranchNumber;    

                
                // The lazy query is re-run on each pass, so removing element 0 until it is empty
                // drops every match.
                while (inComingLogicalConnectors.Count() > 0)
                {
                    ConnectorCollection.Remove(inComingLogicalConnectors.ElementAt(0));
                }
                while (outGoingLogicalConnectors.Count() > 0)
                {
                    ConnectorCollection.Remove(outGoingLogicalConnectors.ElementAt(0));
                }

                NodeCollection.Remove(Program.IdDictionary[fromTo.Id]);
                Program.IdDictionary.Remove(fromTo.Id);
                NodeCollection.Remove(Program.IdDictionary[toTo.Id]);
                Program.IdDictionary.Remove(toTo.Id);
                AddConnectorToCollection(CrankType,offmem, LogFromTo, LogToTo, branchmem);
            }
        }
        /// <summary>
        /// The item is last on a non-first branch but has a plain predecessor. That connector and
        /// every End segment leaving the item are removed, the End's dummy (to end of the downward
        /// segment) is deleted, and a new End link runs from the predecessor to the block end with
        /// the old offset and branch. A non-dummy on the downward segment is only logged.
        /// </summary>
        protected void DoSelectAndIfBlockEndWithOrdinaryItem(IEnumerable<ConnectorModel> inComingLogicalConnectors, IEnumerable<ConnectorModel> outGoingLogicalConnectors, 
                                                              IEnumerable<ConnectorModel> inComingConnectors, IEnumerable<ConnectorModel> outGoingConnectors, ConnectorModel.ConnectorTypes conType)
        {
            ConnectorModel.ConnectorTypes StartType, EndType, CrankType;
            ConnectorModel.ConnectorSubTypes DownwardType;
            SetUpConnectorParams(conType, out StartType, out EndType, out CrankType, out DownwardType);

   
            int offmem = outGoingLogicalConnectors.ElementAt(0).Offset;
            var fromTo = inComingConnectors.ElementAt(0).fromItem;
            if(!( (outGoingLogicalConnectors.ElementAt(0)) is DividedConnectorModel))
            {
                throw new Exception(string.Format("connector is supposed to be a DividedConnectorModel, but actually {0}"
                                                 , outGoingLogicalConnectors.ElementAt(0).GetType().Name));
            }
            var toTo =  (outGoingLogicalConnectors.ElementAt(0)as DividedConnectorModel).LogicalTo;
            int branchmem = outGoingLogicalConnectors.ElementAt(0).BranchNumber;
            ConnectorCollection.Remove(inComingConnectors.ElementAt(0));
           

            var OutGoingConnetorList = new List<ConnectorModel>(outGoingLogicalConnectors);

            foreach (ConnectorModel con in OutGoingConnetorList)
            {
                ConnectorCollection.Remove(con);
            }
            foreach (ConnectorModel con in OutGoingConnetorList)
            {
                if (con.ConnectorSubType == DownwardType)
                {
                    if( con.toItem is DummyItemModel)
                    { 
                        DummyItemModel removableItem = con.toItem as DummyItemModel;
                        NodeCollection.Remove(removableItem);
                        Program.IdDictionary.Remove(removableItem.Id);
                    }
                    else
                    { 
                        LOG.Fatal(string.Format("item is supposed to be a DummyItem, but actually it is {0}",
                                                 outGoingLogicalConnectors. ElementAt(0).toItem.GetType().Name ));
                    }
                }
            }
            AddConnectorToCollection(EndType, offmem, fromTo, toTo, branchmem);
        }

        /// <summary>
        /// Mirror of the End case: the item is first on a non-first branch with a plain successor.
        /// The successor connector and the Start segments into the item are removed, the Start's
        /// dummy (from end of the downward segment) deleted, and a Start link is added from the
        /// block start to the successor with the old offset and branch.
        /// </summary>
        protected void DoSelectAndIfBlockStartWithOrdinaryItem(IEnumerable<ConnectorModel> inComingLogicalConnectors, IEnumerable<ConnectorModel> outGoingLogicalConnectors,
                                                                IEnumerable<ConnectorModel> inComingConnectors, IEnumerable<ConnectorModel> outGoingConnectors, ConnectorModel.ConnectorTypes conType)
        {
            ConnectorModel.ConnectorTypes StartType, EndType, CrankType;
            ConnectorModel.ConnectorSubTypes DownwardType;
            SetUpConnectorParams(conType, out StartType, out EndType, out CrankType, out DownwardType);
            

            int offmem = inComingLogicalConnectors.ElementAt(0).Offset;
            if (!(inComingLogicalConnectors.ElementAt(0) is DividedConnectorModel))
            {
                throw new Exception(string.Format("connector is supposed to be a DividedConnectorModel, but actually {0}"
                                                 , inComingLogicalConnectors.ElementAt(0).GetType().Name));
            }
            var fromTo = (inComingLogicalConnectors.ElementAt(0) as DividedConnectorModel).LogicalFrom;
            var toTo = outGoingConnectors.ElementAt(0).toItem;     
            int branchmem = inComingLogicalConnectors.ElementAt(0).BranchNumber;
            ConnectorCollection.Remove(outGoingConnectors.ElementAt(0));

            var InComingConnetorList = new List<ConnectorModel>(inComingLogicalConnectors);

            foreach (ConnectorModel con in InComingConnetorList)
            {
                ConnectorCollection.Remove(con);
            }
            foreach (ConnectorModel con in InComingConnetorList)
            {
                if (con.ConnectorSubType == DownwardType && con.fromItem is DummyItemModel)
                {
                    DummyItemModel removableItem = con.fromItem as DummyItemModel;
                    NodeCollection.Remove(removableItem);
                    Program.IdDictionary.Remove(removableItem.Id);
                }
            }
            AddConnectorToCollection(StartType, offmem, fromTo, toTo, branchmem);    
        }

        /// <summary>
        /// A LEAV jump targets the block end of the sequence the item now sits in, so this must run
        /// after the item is placed. The sequence's last element must be an edge of a BlockEndModel
        /// or it throws; the jump uses offset 1 and branch 1.
        /// </summary>
        protected void ReconnectLeavJump(ItemModelBase movedItem)
        {
            ItemSequenceModel seq = Program.SequenceDictionary[movedItem.Id];
            if (seq.Last() is ItemSequenceEdgeItemModel)
            {
                var blockEndModel = (seq.Last() as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockEndModel;
                if (blockEndModel == null)
                {
                    LOG.Fatal("Sequence model is broken, not block End defined in the model.");
                    throw new Exception("Sequence model is broken, not block End defined in the model");
                }
                AddConnectorToCollection(ConnectorModel.ConnectorTypes.LeavJump, 1, movedItem ,blockEndModel , 1);
            }
            else
            {
                LOG.Fatal("the last item in sequence is *NOT* an ItemSequenceEdgeItemModel");
                throw new Exception("the last item in sequence is *NOT* an ItemSequenceEdgeItemModel");
            }
        }
        
        /// <summary>
        /// An ITER jump targets the block edge at index 0 of the item's current sequence; the
        /// edge's block item is used without a type check.
        /// </summary>
        protected void ReconnectIterJump(ItemModelBase movedItem)
        {
            ItemSequenceModel seq = Program.SequenceDictionary[movedItem.Id];
            if (seq[0] is ItemSequenceEdgeItemModel)
            {
                AddConnectorToCollection(ConnectorModel.ConnectorTypes.IterJump, 1, movedItem, (seq[0] as ItemSequenceEdgeItemModel).BlockEdgeItem, 1);
            }
            else
            {
                LOG.Fatal("the last item in sequence is *NOT* an ItemSequenceEdgeItemModel");
                throw new Exception("the last item in sequence is *NOT* an ItemSequenceEdgeItemModel");
            }  
        }

        /// <summary>
        /// Move mode disconnects each item, moves it in the sequences and splices it into the
        /// current target, whose returned connector becomes the next target, and returns null.
        /// Paste mode deep-copies, renews ids, inserts the copies as a range, adds nodes and inner
        /// connectors, then splices each, and returns the new ids. Both end with the layout
        /// refresh.
        /// </summary>
        public virtual IEnumerable<int> ExecuteDropFromBuffer(IOrderedEnumerable<ItemModelBase> sortedList, ConnectorModel targetConnectorModel, bool isMove)
        { 
            
            StartTransaction("BaseEditAreaModel", "ExecuteDropFromBuffer");

            IEnumerable<int> result;
            //処理の進行上の注意：自身のconnectorを変更した後は忘れずに自身のconnectorを再取得するべき（もはやもとのconnectorでは無いから）
            if (isMove)
            {
                ConnectorModel tmpTargetConnector = targetConnectorModel;
                foreach( ItemModelBase item  in sortedList)
                {
                    DisconnectItem(item);
                    MoveItem(item, tmpTargetConnector,true);
                    // MoveItem must come first: it reads the target connector to find the
                    // destination, and UpdateDroppedConnector removes that connector.
                    ConnectorModel tmp = UpdateDroppedConnector(item, tmpTargetConnector);
                    if (item is ConditionalJumpItemModel)
                    {
                        if ((item as ConditionalJumpItemModel).JumpType == ConditionalJumpItemModel.JumpItemTypes.Iterate)
                        {
                            ReconnectIterJump(item);
                        }
                        else
                        {
                            ReconnectLeavJump(item);
                        }
                    }
                    tmpTargetConnector = tmp;
                    IsModified = true;
                }
                result = null;
           }
            else
            { 
                Collection<ItemModelBase> copiedList = new Collection<ItemModelBase>();
                foreach(ItemModelBase item in sortedList)
                {
                    // Copies are built before anything is registered, so the originals stay
                    // untouched until the copies have new ids.
                    var copiedItem =Common.Helper.CopyObject.DeepCopy<ItemModelBase>(item);
                    RebuildUserDefinedForCopy(copiedItem);
                    if (copiedItem is UserDefinedItemInstanceModel)
                    {
                        (copiedItem as UserDefinedItemInstanceModel).Definition?.RebuildReferences();
                    }
                    copiedList.Add(copiedItem);
                }

                // The query is lazy and re-sorted by Y each time it is enumerated; that stays
                // consistent as long as Y values do not change between the steps below.
                var tmpList = from item in copiedList orderby item.Y select item;

                foreach (ItemModelBase item in tmpList)
                {
                    if( item is BlockItemModel)
                    {
                        BlockItemModel bItem = item as BlockItemModel;
                        bItem.RegisterBranchForUndo(Program._UndoManager);
                        // The copied block end takes its start's completion flag, so both halves
                        // report the same state.
                        bItem.blockEndItem.IsItemPropertyCompleted = bItem.blockStartItem.IsItemPropertyCompleted;
                    }
                }
                // Ids are renewed before the copies enter SequenceDictionary or NodeCollection, so
                // the entries below are keyed by the new ids.
                Program.RenewIDs(tmpList, true);
                //dest部分のsequenceを生成しなおす
                ConnectorModel tmpTargetConnector = targetConnectorModel;

                // Paste inserts all copies into the destination sequence here at once, so the
                // splice loop below does not call MoveItem.
                InsertAndRegisterPastedItems(tmpList, tmpTargetConnector, isMove);
                AddCopiedItemsToCollection(tmpList);
                AddNewConnectorsToCollection(tmpList);
                foreach (ItemModelBase item in tmpList)
                {
                    ConnectorModel tmp = UpdateDroppedConnector(item, tmpTargetConnector);
                    if (item is ConditionalJumpItemModel)
                    {
                        if ((item as ConditionalJumpItemModel).JumpType == ConditionalJumpItemModel.JumpItemTypes.Iterate)
                        {
                            ReconnectIterJump(item);
                        }
                        else
                        {
                            ReconnectLeavJump(item);
                        }
                    }
                    tmpTargetConnector = tmp;
                    IsModified = true;
                }

                result = ExtractionCopiedIDs(tmpList);
            }

            Program.UpdateNestLevelInfo(Program.ProgramBlock.branch[0], 0, 0);
            Program.UpdateGridCoordinate();
            UpdateDummyItems();
            return result;
        }

        /// <summary>
        /// Rebuilds definition references for a user-defined item and, for a block, recursively for
        /// every item in ContainingItems.
        /// </summary>
        private void RebuildUserDefinedForCopy(ItemModelBase item)
        {
            if(item is UserDefinedItemInstanceModel)
            {
                (item as UserDefinedItemInstanceModel).Definition?.RebuildReferences();
            }
            var b = item as BlockItemModel;
            if (b == null) { return; }
            foreach(var containsItem in b.ContainingItems)
            {
                RebuildUserDefinedForCopy(containsItem);
            }
        }
        /// <summary>
        /// Moves return at once. Otherwise the logical ends of a divided target locate the
        /// destination sequence and index; all items are inserted as one contiguous range and each
        /// id is mapped to that sequence. Add throws for an id already mapped, which renewing ids
        /// beforehand avoids. When no destination is found nothing is inserted.
        /// </summary>
        protected void InsertAndRegisterPastedItems(IOrderedEnumerable<ItemModelBase> itemList, ConnectorModel cm, bool IsMove)
        {
            //moveの時は必要ない
            if (IsMove) { return; }

            ItemModelBase fromItem = (cm is DividedConnectorModel) ? (cm as DividedConnectorModel).LogicalFrom : cm.fromItem;
            ItemModelBase toItem = (cm is DividedConnectorModel) ? (cm as DividedConnectorModel).LogicalTo : cm.toItem;
            
            ItemSequenceModel destSeq;
            int index = 0;
            destSeq = SearchDestSeqAndIndex(cm, fromItem, toItem, ref index);
            if (destSeq == null) return;
            destSeq.InsertRange(index, itemList);
            foreach (ItemModelBase item in itemList)
            {
                Program.SequenceDictionary.Add(item.Id, destSeq);
            }
        }
        /// <summary>
        /// Null for a null or empty list. A block contributes the ids of its ContainingItems
        /// instead of its own id; any other item contributes its own id, in the list's Y order.
        /// </summary>
        protected virtual IEnumerable<int> ExtractionCopiedIDs(IOrderedEnumerable<ItemModelBase> copiedList)
        {
            if (copiedList == null || copiedList.Count() == 0) { return null; }

            List<int> copiedIds = new List<int>();
            foreach (var item in copiedList)
            {
                if (item is BlockItemModel)
                {
                    copiedIds.AddRange((item as BlockItemModel).ContainingItems.Select(i => i.Id));
                }
                else
                {
                    copiedIds.Add(item.Id);
                }
            }

            return copiedIds;
        }
        /// <summary>
        /// An existing item instance takes the same drop path as a toolbox item.
        /// </summary>
        public virtual int ExecuteDropAnItemInstance(ItemModelBase item, ConnectorModel targetConnectorModel)
        {
            return ExecuteDropCommon(targetConnectorModel, item);         
        }
        /// <summary>
        /// A toolbox type of "UDEF" followed by a number becomes a user-defined item at a position
        /// one above that number, so "UDEF0" creates position 1; any other type string is passed to
        /// the factory unchanged.
        /// </summary>
        public virtual int ExecuteDropFromToolbox(string itemType, ConnectorModel targetConnectorModel)
        {
            int udefPos = -1;
            ItemModelBase droppedItem = null;
            if(UdefCheck(itemType,out udefPos))
            {
                droppedItem = FactoryHolder.DroppedItemFactory.Create(Program, "UDEF", udefPos);
            }
            else
            { 
                droppedItem = FactoryHolder.DroppedItemFactory.Create(Program, itemType);
            }

            return ExecuteDropCommon(targetConnectorModel, droppedItem);
        }

        /// <summary>
        /// True only when "UDEF" is followed by text int.TryParse accepts: "UDEF2" gives 3, "UDEF"
        /// alone gives false with −1, and "UDEFx" gives false with 0, since TryParse writes 0 on
        /// failure.
        /// </summary>
        protected bool UdefCheck(string itemType, out int definitionNum)
        {
            definitionNum = -1;
            if (itemType.StartsWith("UDEF"))
            {
                int l = "UDEF".Length;
                if (itemType.Length <= l) return false;
                if (int.TryParse(itemType.Substring(l), out definitionNum))
                {
                    definitionNum = definitionNum + 1;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// A block gets its grid coordinates first. The item is placed in the sequence at the
        /// target, its nodes added (start and end for a block), spliced into the connector, and a
        /// jump wired to its target; after the layout refresh, a block gets its inner connectors.
        /// Returns the item's id, or its block start's id for a block.
        /// </summary>
        private int ExecuteDropCommon(ConnectorModel targetConnectorModel, ItemModelBase droppedItem)
        {
            if(droppedItem is BlockItemModel)
            {
                Program.UpdateGridCoordinate(droppedItem as BlockItemModel);
            }


            ConnectorModel cm = targetConnectorModel;
            int ret = droppedItem.Id;

            MoveItem(droppedItem, cm, false);

            if (droppedItem is BlockItemModel)
            {
                NodeCollection.Add((droppedItem as BlockItemModel).blockStartItem);
                NodeCollection.Add((droppedItem as BlockItemModel).blockEndItem);
                ret = (droppedItem as BlockItemModel).blockStartItem.Id;
            }
            else
            {
                NodeCollection.Add(droppedItem);
            }
            // The follow-on connector is not needed for a single drop, so the return value is
            // ignored.
            UpdateDroppedConnector(droppedItem, cm);

            if (droppedItem is ConditionalJumpItemModel)
            {
                if ((droppedItem as ConditionalJumpItemModel).JumpType == ConditionalJumpItemModel.JumpItemTypes.Iterate)
                {
                    ReconnectIterJump(droppedItem);
                }
                else
                {
                    ReconnectLeavJump(droppedItem);
                }
            }
            Program.UpdateNestLevelInfo(Program.ProgramBlock.branch[0], 0, 0);
            Program.UpdateGridCoordinate();
            UpdateDummyItems();
            if (droppedItem is BlockItemModel)
                BuildConnectorCollectionFromModel(droppedItem as BlockItemModel);

            IsModified = true;
            IsAllItemPropertyCompleted = null;
            return ret;
        }
        /// <summary>
        /// For a divided target the logical ends locate the destination. In move mode the source
        /// sequence is read with the indexer, so the item must be registered; when no destination
        /// is found nothing changes.
        /// </summary>
        protected void MoveItem(ItemModelBase item, ConnectorModel cm, bool IsMove)
        {
            ItemModelBase fromItem = (cm is DividedConnectorModel) ? (cm as DividedConnectorModel).LogicalFrom : cm.fromItem;
            ItemModelBase toItem = (cm is DividedConnectorModel) ? (cm as DividedConnectorModel).LogicalTo : cm.toItem;

            ItemSequenceModel srcSeq = (IsMove) ? Program.SequenceDictionary[item.Id] : null;
            ItemSequenceModel destSeq;
            int index =0;
            destSeq = SearchDestSeqAndIndex(cm, fromItem, toItem, ref index);
            if (destSeq == null)
                return;

            Program.MoveBreakPointToNextInRow(item);
            MoveItemOnSequences(item, IsMove, srcSeq, destSeq, index);
        }
        /// <summary>
        /// Within one sequence, an item before insertIndex is inserted first and the original
        /// removed afterwards, keeping the index valid: [E,A,B,C,E] moving A to 3 gives
        /// [E,A,B,A,C,E], then [E,B,A,C,E]. Across sequences SequenceDictionary is updated and an
        /// undo unit is registered, but only when the item was already in a source sequence.
        /// </summary>
        protected void MoveItemOnSequences(ItemModelBase item, bool IsMove, ItemSequenceModel srcSeq, ItemSequenceModel destSeq, int insertIndex)
        {
            if (srcSeq == destSeq)
            {
                if (srcSeq.IndexOf(item) < insertIndex)
                {
                    destSeq.Insert(insertIndex, item);
                    srcSeq.Remove(item);
                }
                else
                {
                    srcSeq.Remove(item);
                    destSeq.Insert(insertIndex, item);
                }
                return;
            }

            int? oldSequenceIndex = srcSeq?.IndexOf(item);
            if (IsMove && srcSeq != null)
            {
                Program.SequenceDictionary.Remove(item.Id);
                srcSeq.Remove(item);
            }
            Program.SequenceDictionary.Add(item.Id, destSeq);
            destSeq.Insert(insertIndex, item);

            // New drops have no source index, so nothing needs restoring and no undo unit is
            // registered.
            if (oldSequenceIndex == null || oldSequenceIndex < 0)
            {
                return;
            }

            // Undo and redo only swap the SequenceDictionary mapping between source and
            // destination; both do nothing unless the change was a move.
            Func<bool> undoAction = () =>
            {
                if (!IsMove)
                {
                    return true;
                }
                Program.SequenceDictionary.Remove(item.Id);
                if (srcSeq == null)
                {
                    return true;
                }
                Program.SequenceDictionary.Add(item.Id, srcSeq);
                return true;
            };
            Func<bool> redoAction = () =>
            {
                if (!IsMove)
                {
                    return true;
                }
                if (srcSeq != null)
                {
                    Program.SequenceDictionary.Remove(item.Id);
                }
                Program.SequenceDictionary.Add(item.Id, destSeq);
                return true;
            };
            Program._UndoManager.AddChange(null, null, undoAction, redoAction, null);


        }
        /// <summary>
        /// Prefers an end that lives directly in a sequence: after an ordinary or jump from item,
        /// before an ordinary or jump to item. Then at index 1 of the branch for a block start
        /// (index 0 is the leading edge), before the trailing edge for a block end, after the block
        /// for a from block end, before the block for a to block start. Otherwise logs and returns
        /// null.
        /// </summary>
        protected ItemSequenceModel SearchDestSeqAndIndex(ConnectorModel cm, ItemModelBase fromItem, ItemModelBase toItem, ref int insertIndex)
        {
            ItemSequenceModel destSeq;
            if (fromItem is OrdinaryItemModel)
            {
                destSeq = Program.SequenceDictionary[fromItem.Id];
                insertIndex = destSeq.IndexOf(fromItem) + 1;
            }
            else if (toItem is OrdinaryItemModel)
            {
                destSeq = Program.SequenceDictionary[toItem.Id];
                insertIndex = destSeq.IndexOf(toItem);
            }
            else if (fromItem is ConditionalJumpItemModel)
            {
                destSeq = Program.SequenceDictionary[fromItem.Id];
                insertIndex = destSeq.IndexOf(fromItem) + 1;
            }

            else if (toItem is ConditionalJumpItemModel)
            {
                destSeq = Program.SequenceDictionary[toItem.Id];
                insertIndex = destSeq.IndexOf(toItem);
            }
            else if (fromItem is BlockStartModel)
            {
                destSeq = (fromItem as BlockStartModel).ParentNode.branch[cm.BranchNumber];
                insertIndex = 1;
            }
            else if (toItem is BlockEndModel)
            {
                destSeq = (toItem as BlockEndModel).ParentNode.branch[cm.BranchNumber];
                // Count − 1 is the trailing edge's position, so for [edge, A, edge] the item goes
                // in at 2, just before it.
                insertIndex = destSeq.Count() - 1;
            }
            else if (fromItem is BlockEndModel)
            {
                BlockItemModel parent = (fromItem as BlockEndModel).ParentNode;
                destSeq = Program.SequenceDictionary[parent.Id];
                insertIndex = destSeq.IndexOf(parent) + 1;
            }
            else if (toItem is BlockStartModel)
            {
                BlockItemModel parent = (toItem as BlockStartModel).ParentNode;
                destSeq = Program.SequenceDictionary[parent.Id];
                insertIndex = destSeq.IndexOf(parent);
            }
            else
            {
                LOG.Fatal(string.Format("Item move fatal; unknown to/from Item, from={0} and to={1}", fromItem, toItem));
                destSeq = null;
            }
            return destSeq;
        }
        /// <summary>
        /// Repositions the dummies of every non-Ordinary divided link from the current coordinates
        /// of its logical ends. Only the downward or vertical segment is handled, since it alone
        /// touches every dummy of its link. The lazy query is re-run on each iteration, which is
        /// consistent because the collection does not change here; any exception is logged and
        /// rethrown.
        /// </summary>
        public void UpdateDummyItems()
        {
            IEnumerable<ConnectorModel> connectors = ConnectorCollection.Where(A => A is DividedConnectorModel && A.ConnectorType != ConnectorModel.ConnectorTypes.Ordinary);
            try
            {
                for (int i = 0; i < connectors.Count(); i++)
                {
                    DividedConnectorModel connector = connectors.ElementAt(i) as DividedConnectorModel;
                    ItemModelBase fromItem = connector.LogicalFrom;
                    ItemModelBase toItem = connector.LogicalTo;
                    ConnectorModel.ConnectorSubTypes conSubType = connector.ConnectorSubType;
                    switch (conSubType)
                    {
                        case ConnectorModel.ConnectorSubTypes.IfDownward:
                        case ConnectorModel.ConnectorSubTypes.SelectDownward:
                            switch (connector.ConnectorType)
                            {
                                case ConnectorModel.ConnectorTypes.IfCrank:
                                case ConnectorModel.ConnectorTypes.SelectCrank:
                                    UpdateDummyItemsInBlockCrank(connector, fromItem, toItem); break;
                                case ConnectorModel.ConnectorTypes.IfStart:
                                case ConnectorModel.ConnectorTypes.SelectStart:
                                    UpdateDummyItemsInBlockStart(connector, fromItem); break;
                                case ConnectorModel.ConnectorTypes.IfEnd:
                                case ConnectorModel.ConnectorTypes.SelectEnd: UpdateDummyItemsInBlockEnd(connector, toItem); break;
                                default: break;
                            }
                            break;
                        case ConnectorModel.ConnectorSubTypes.IterUpward:
                            if (connector.ConnectorType == ConnectorModel.ConnectorTypes.IterJump) UpdateDummyItemsInConditionalJump(connector, fromItem, toItem);
                            break;
                        case ConnectorModel.ConnectorSubTypes.LeavDownward:
                            if (connector.ConnectorType == ConnectorModel.ConnectorTypes.LeavJump) UpdateDummyItemsInConditionalJump(connector, fromItem, toItem);
                            break;

                    }
                }
            }
            catch (Exception ex)
            {
                LOG.Fatal(string.Format("Dummy Connector structure is broken {0}", ex));
                throw;
            }
        }

		/// <summary>
		/// On the vertical segment, the dummy on the jump's row goes to the jump's last column (X +
		/// Width − 1) at its Y, and the other dummy to the same column on the target's row; a jump
		/// at X=4 of Width 2 puts both at X=5. Here fromDummy is the segment's toItem and toDummy
		/// its fromItem.
		/// </summary>
		protected static void UpdateDummyItemsInConditionalJump(DividedConnectorModel connector, ItemModelBase fromItem, ItemModelBase toItem)
        {
            DummyItemModel fromDummy = connector.toItem as DummyItemModel;
            DummyItemModel toDummy = connector.fromItem as DummyItemModel;
            if (fromItem == null || toItem == null || toDummy == null || fromDummy == null)
                throw new Exception(string.Format("Connector structure Broken; lf={0} lt={1}  fd={2} dt={3}",
                                                    fromItem, toItem, toDummy, fromDummy));
            toDummy.X = fromItem.X + fromItem.Width - 1;
            toDummy.Y = fromItem.Y;
            fromDummy.X = fromItem.X + fromItem.Width - 1;
            fromDummy.Y = toItem.Y;
           
        }

        /// <summary>
        /// The offset is minus the summed widths of the leading edge of each earlier branch: with
        /// widths 3 and 2 before branch 2 it is −5, and the dummy goes to block end X + 5 on the
        /// block end's row. Only the downward segment's offset changes.
        /// </summary>
        protected static void UpdateDummyItemsInBlockEnd(DividedConnectorModel connector, ItemModelBase toItem)
        {
            DummyItemModel fromDummy = connector.toItem as DummyItemModel;

            if ( toItem == null || fromDummy == null )
                throw new Exception(string.Format("Connector structure Broken; lt={0}  dt={1}", toItem, fromDummy));
            BlockItemModel parentItem = toItem is BlockEndModel ? (toItem as BlockEndModel).ParentNode : null;
            if (parentItem == null)
            {
                LOG.Fatal(string.Format("fromItem is supposed to be a BlockEndModel, but actually a {0}",
                                        toItem.GetType().Name ));
                throw new Exception(string.Format("fromItem is supposed to be a BlockEndModel, but actually a {0}",
                                        toItem.GetType().Name));
            }

            int width = 0;
            for (int i = 0; i < connector.BranchNumber; i++)
            {
                width += parentItem.branch[i].ElementAt(0).Width;
            }
            connector.Offset = -width;
            fromDummy.X = toItem.X + width;
            fromDummy.Y = toItem.Y;
        }

        /// <summary>
        /// Same width sum as the End case but positive: the dummy sits at block start X + width on
        /// the block start's row, and the downward segment's offset is set to that width.
        /// </summary>
        protected static void UpdateDummyItemsInBlockStart(DividedConnectorModel connector, ItemModelBase fromItem)
        {
            DummyItemModel toDummy = connector.fromItem as DummyItemModel;

            if ( fromItem == null || toDummy == null )
                throw new Exception(string.Format("Connector structure Broken; lf={0} fd={1}",
                                                    fromItem, toDummy));
            BlockItemModel parentItem = fromItem is BlockStartModel ? (fromItem as BlockStartModel).ParentNode : null;
            if (parentItem == null)
            {
                LOG.Fatal(string.Format("fromItem is supposed to be a BlockStartModel, but actually a {0}",
                                         fromItem.GetType().Name));
                throw new Exception();
            }

            int width = 0;
            for (int i = 0; i < connector.BranchNumber; i++)
            {
                width += parentItem.branch[i].ElementAt(0).Width;
            }
            connector.Offset = width;
            toDummy.X = fromItem.X + width;
            toDummy.Y = fromItem.Y;
        }

        /// <summary>
        /// For an empty branch both dummies share the column block start X + width, one on the
        /// block start's row and one on the block end's row; the offset is that width.
        /// </summary>
        protected static void UpdateDummyItemsInBlockCrank(DividedConnectorModel connector, ItemModelBase fromItem, ItemModelBase toItem)
        {
            DummyItemModel fromDummy = connector.fromItem as DummyItemModel;
            DummyItemModel toDummy = connector.toItem as DummyItemModel;
            if (fromItem == null || toItem == null || fromDummy == null || toDummy == null)
                throw new Exception(string.Format("Connector structure Broken; lf={0} lt={1}  fd={2} dt={3}",
                                                     fromItem, toItem, fromDummy, toDummy));

            BlockItemModel parentItem = fromItem is BlockStartModel ? (fromItem as BlockStartModel).ParentNode : null;
            if (parentItem == null)
            {
                LOG.Fatal(string.Format("fromItem is supposed to be a BlockStartModel, but actually a {0}",
                                         fromItem.GetType().Name));
                throw new Exception();
            }
            int width = 0;
            for (int i = 0; i < connector.BranchNumber; i++)
            {
                width += parentItem.branch[i].ElementAt(0).Width;
            }
            connector.Offset = width;
            fromDummy.X = fromItem.X + width;
            fromDummy.Y = fromItem.Y;
            toDummy.X = toItem.X + width;
            toDummy.Y = toItem.Y;
        }

        /// <summary>
        /// A block contributes every node in its ContainingItems, any other item only itself; each
        /// Add also reaches the CollectionChanged handler if AddHandlers has run.
        /// </summary>
        protected void AddCopiedItemsToCollection(IOrderedEnumerable<ItemModelBase> copiedList)
        {
           foreach ( ItemModelBase obj in copiedList)
           {
               if(obj is BlockItemModel)
               {
                   foreach (ItemModelBase item in (obj as BlockItemModel).ContainingItems)
                   {
                       NodeCollection.Add(item);
                   }
               }
               else
               {
                   NodeCollection.Add(obj);
               }
           }
        }
     

        /// <summary>
        /// Only blocks need inner connectors here; the outer links of every copy are made later by
        /// UpdateDroppedConnector.
        /// </summary>
        protected void AddNewConnectorsToCollection(IOrderedEnumerable<ItemModelBase> copiedList)
        {
            foreach (ItemModelBase obj in copiedList)
            {
                if (obj is BlockItemModel)
                {
                    BuildConnectorCollectionFromModel(obj as BlockItemModel);
                }
            }
        }

        /// <summary>
        /// If/Select with offset 0 yields one straight connector with the family's downward
        /// subtype; a nonzero offset selects a branch builder below that adds dummies and divided
        /// segments. Jumps are always divided; anything else is a None-subtype connector.
        /// Annotations come from the from item's instance. The returned connector is the one a
        /// following drop attaches to; jump builders return null.
        /// </summary>
        protected ConnectorModel AddConnectorToCollection(ConnectorModel.ConnectorTypes conType, int offset, ItemModelBase fromItem, ItemModelBase toItem, int branchNumber)
        {
            ConnectorModel newConnector = null;
            // Self-loops are refused before anything is created.
            if (fromItem == toItem)
                throw new Exception(string.Format("from と to が同一のコネクタ from = {0}, to = {1}", fromItem.Id + fromItem.ItemType, toItem.Id + toItem.ItemType));
            switch (conType)
            {
                case ConnectorModel.ConnectorTypes.IfCrank:
					if (offset == 0)
                    {
                        ConnectorCollection.Add(newConnector = new ConnectorModel(fromItem, toItem, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.IfDownward, offset, branchNumber));
                        var fromTo = fromItem.ItemInstance as IFXXItem;
                        if (fromTo != null)
                            newConnector.Annotation = fromTo.GetSupplementData(0);
                    }
                    else
                    {
						IfCrankElseBranch(conType, offset, fromItem, toItem, branchNumber, out newConnector);
                    }

                    break;
                case ConnectorModel.ConnectorTypes.IfStart:
                    if (offset == 0)
                    {
                        ConnectorCollection.Add(newConnector = new ConnectorModel(fromItem, toItem, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.IfDownward, offset, branchNumber));
                        var fromTo = fromItem.ItemInstance as IFXXItem;
                        if (fromTo != null)
                            newConnector.Annotation = fromTo.GetSupplementData(0);
                    }
                    else
                    {
						IfStartElseBranch(conType, offset, fromItem, toItem, branchNumber, out newConnector);
                    }
                    break;
                case ConnectorModel.ConnectorTypes.IfEnd:
                    if (offset == 0)
                    {
                        ConnectorCollection.Add(newConnector = new ConnectorModel(fromItem, toItem, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.IfDownward, offset, branchNumber));
                    }
                    else
                    {
						IfEndElseBranch(conType, offset, fromItem, toItem, branchNumber, out newConnector);
                    }
                    break;
                case ConnectorModel.ConnectorTypes.SelectCrank:
					if (offset == 0)
                    {
                        ConnectorCollection.Add(newConnector = new ConnectorModel(fromItem, toItem, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.SelectDownward, offset, branchNumber));
                        var fromTo = fromItem.ItemInstance as SLCTItem;
                        if (fromTo != null)
                            newConnector.Annotation = fromTo.GetSupplementData(0);
                    }
                    else
                    {
						SelectCrankOffsetBranch(conType, offset, fromItem, toItem, branchNumber, out newConnector);
                    }

                    break;
                case ConnectorModel.ConnectorTypes.SelectStart:
                    if (offset == 0)
                    {
                        ConnectorCollection.Add(newConnector = new ConnectorModel(fromItem, toItem, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.SelectDownward, offset, branchNumber));
                        var fromTo = fromItem.ItemInstance as SLCTItem;
                        if (fromTo != null)
                            newConnector.Annotation = fromTo.GetSupplementData(0);
                    }
                    else
                    {
						SelectStartOffsetBranch(conType, offset, fromItem, toItem, branchNumber, out newConnector);
                    }
                    break;
                case ConnectorModel.ConnectorTypes.SelectEnd:
                    if (offset == 0)
                    {
                        ConnectorCollection.Add(newConnector = new ConnectorModel(fromItem, toItem, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.SelectDownward, offset, branchNumber));
                    }
                    else
                    {
						SelectEndOffsetBranch(conType, offset, fromItem, toItem, branchNumber, out newConnector);
                    }
                    break;
				case ConnectorModel.ConnectorTypes.IterJump:
					IterJumpConnector(conType, offset, fromItem, toItem, branchNumber, out newConnector);
					break;
				case ConnectorModel.ConnectorTypes.LeavJump:
					LeavJumpConnector(conType, offset, fromItem, toItem, branchNumber, out newConnector);
					break;
                case ConnectorModel.ConnectorTypes.Ordinary:
                default:
                    ConnectorCollection.Add(newConnector = new ConnectorModel(fromItem, toItem, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.None, offset, branchNumber));
                    // Only a DWXX from item annotates an Ordinary connector, with its supplement
                    // data 0.
                    switch (fromItem.ItemType)
                    {
                        case "DWXX":
                            var fromTo = fromItem.ItemInstance as DWXXItem;
                            if (fromTo != null)
                                newConnector.Annotation = fromTo.GetSupplementData(0);
                            break;
                    }
                    break;
            }
            return newConnector;
        }

		/// <summary>
		/// Three segments sharing the logical ends: horizontal outward from the jump to a dummy at
		/// (from X + offset, from Y), downward to a second dummy at (to X + offset, to Y), then
		/// horizontal inward to the target. The outward segment carries the LEAV annotation;
		/// resultCon stays null, so a jump never serves as a follow-on drop target.
		/// </summary>
		protected void LeavJumpConnector(ConnectorModel.ConnectorTypes conType, int offset, ItemModelBase fromItem, ItemModelBase toItem, int branchNumber, out ConnectorModel resultCon)
		{
			DividedConnectorModel newConnector;

			DummyItemModel dum = dif.Create(Program, true);
			dum.X = fromItem.X + offset;
			dum.Y = fromItem.Y;
			NodeCollection.Add(dum);
			DummyItemModel dum2 = dif.Create(Program, true);
			dum2.X = toItem.X + offset;
			dum2.Y = toItem.Y;
			NodeCollection.Add(dum2);

			ConnectorCollection.Add(newConnector = new DividedConnectorModel(fromItem, dum, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.LeavHorizontalOutward, offset, branchNumber));
			newConnector.LogicalFrom = fromItem;
			newConnector.LogicalTo = toItem;
			var fromTo = fromItem.ItemInstance as LEAVItem;
			if (fromTo != null)
				newConnector.Annotation = fromTo.GetSupplementData(0);
			ConnectorCollection.Add(newConnector = new DividedConnectorModel(dum, dum2, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.LeavDownward, offset, branchNumber));
			newConnector.LogicalFrom = fromItem;
			newConnector.LogicalTo = toItem;
			resultCon = null;
			ConnectorCollection.Add(newConnector = new DividedConnectorModel(dum2, toItem, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.LeavHorizontalInward, offset, branchNumber));
			newConnector.LogicalFrom = fromItem;
			newConnector.LogicalTo = toItem;

		}

		/// <summary>
		/// Same shape as the leave jump, but the vertical segment runs upward: dum2 on the jump's
		/// row, dum on the target's row, linked jump → dum2 → dum → target. The ITER annotation
		/// goes on the outward segment.
		/// </summary>
		protected void IterJumpConnector(ConnectorModel.ConnectorTypes conType, int offset, ItemModelBase fromItem, ItemModelBase toItem, int branchNumber, out ConnectorModel resultCon)
		{
			DividedConnectorModel newConnector;

			DummyItemModel dum = dif.Create(Program);
			dum.X = toItem.X + offset;
			dum.Y = toItem.Y;
			NodeCollection.Add(dum);
			DummyItemModel dum2 = dif.Create(Program);
			dum2.X = fromItem.X + offset;
			dum2.Y = fromItem.Y;
			NodeCollection.Add(dum2);

			ConnectorCollection.Add(newConnector = new DividedConnectorModel(fromItem, dum2, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.IterHorizontalOutward, offset, branchNumber));
			newConnector.LogicalFrom = fromItem;
			newConnector.LogicalTo = toItem;
			var fromTo = fromItem.ItemInstance as ITERItem;
			if (fromTo != null)
				newConnector.Annotation = fromTo.GetSupplementData(0);
			ConnectorCollection.Add(newConnector = new DividedConnectorModel(dum2, dum, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.IterUpward, offset, branchNumber));
			newConnector.LogicalFrom = fromItem;
			newConnector.LogicalTo = toItem;
			resultCon = null;
			ConnectorCollection.Add(newConnector = new DividedConnectorModel(dum, toItem, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.IterHorizontalInward, offset, branchNumber));
			newConnector.LogicalFrom = fromItem;
			newConnector.LogicalTo = toItem;
		}

        /// <summary>
        /// Two segments: downward from the branch's last item to a dummy at that item's X on the
        /// block end's row, then horizontal inward to the block end. The dummy's X ignores offset;
        /// UpdateDummyItemsInBlockEnd later moves it to its branch column. Returns the downward
        /// segment.
        /// </summary>
        protected void SelectEndOffsetBranch(ConnectorModel.ConnectorTypes conType, int offset, ItemModelBase fromItem, ItemModelBase toItem, int branchNumber, out ConnectorModel resultCon)
        {
            DividedConnectorModel newConnector;
            DummyItemModel dum = dif.Create(Program);
            dum.X = fromItem.X;
            dum.Y = toItem.Y;
            NodeCollection.Add(dum);
            ConnectorCollection.Add(newConnector = new DividedConnectorModel(fromItem, dum, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.SelectDownward, offset, branchNumber));
            newConnector.LogicalFrom = fromItem;
            newConnector.LogicalTo = toItem;
            resultCon = newConnector;
            ConnectorCollection.Add(newConnector = new DividedConnectorModel(dum, toItem, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.SelectHorizontalInward, offset, branchNumber));
            newConnector.LogicalFrom = fromItem;
            newConnector.LogicalTo = toItem;
        }

        /// <summary>
        /// Horizontal outward from the block start to a dummy at start X + offset on the start's
        /// row, then downward to the branch's first item. The downward segment gets SLCT supplement
        /// data for this branch number and is returned.
        /// </summary>
        protected void SelectStartOffsetBranch(ConnectorModel.ConnectorTypes conType, int offset, ItemModelBase fromItem, ItemModelBase toItem, int branchNumber, out ConnectorModel resultCon)
        {
            DividedConnectorModel newConnector;
            DummyItemModel dum = dif.Create(Program);
            dum.X = fromItem.X + offset;
            dum.Y = fromItem.Y;
            NodeCollection.Add(dum);
            ConnectorCollection.Add(newConnector = new DividedConnectorModel(fromItem, dum, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.SelectHorizontalOutward, offset, branchNumber));
            newConnector.LogicalFrom = fromItem;
            newConnector.LogicalTo = toItem;
            ConnectorCollection.Add(newConnector = new DividedConnectorModel(dum, toItem, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.SelectDownward, offset, branchNumber));
            newConnector.LogicalFrom = fromItem;
            newConnector.LogicalTo = toItem;
            resultCon = newConnector;
            var fromTo = fromItem.ItemInstance as SLCTItem;
            if (fromTo != null)
                newConnector.Annotation = fromTo.GetSupplementData(branchNumber);
        }

        /// <summary>
        /// Empty Select branch: outward to a dummy at the offset on the start's row, downward to a
        /// second dummy on the end's row, inward to the block end. The downward segment carries
        /// this branch's SLCT annotation and is returned.
        /// </summary>
        protected void SelectCrankOffsetBranch(ConnectorModel.ConnectorTypes conType, int offset, ItemModelBase fromItem, ItemModelBase toItem, int branchNumber, out ConnectorModel resultCon)
        {
            DividedConnectorModel newConnector;
            DummyItemModel dum = dif.Create(Program);
            dum.X = fromItem.X + offset;
            dum.Y = fromItem.Y;
            NodeCollection.Add(dum);
            DummyItemModel dum2 = dif.Create(Program);
            dum2.X = toItem.X + offset;
            dum2.Y = toItem.Y;
            NodeCollection.Add(dum2);
            ConnectorCollection.Add(newConnector = new DividedConnectorModel(fromItem, dum, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.SelectHorizontalOutward, offset, branchNumber));
            newConnector.LogicalFrom = fromItem;
            newConnector.LogicalTo = toItem;
            ConnectorCollection.Add(newConnector = new DividedConnectorModel(dum, dum2, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.SelectDownward, offset, branchNumber));
            newConnector.LogicalFrom = fromItem;
            newConnector.LogicalTo = toItem;
            resultCon = newConnector;
            var fromTo = fromItem.ItemInstance as SLCTItem;
            if (fromTo != null)
                newConnector.Annotation = fromTo.GetSupplementData(branchNumber);

            ConnectorCollection.Add(newConnector = new DividedConnectorModel(dum2, toItem, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.SelectHorizontalInward, offset, branchNumber));
            newConnector.LogicalFrom = fromItem;
            newConnector.LogicalTo = toItem;
        }

        /// <summary>
        /// Same layout as the Select End case with If subtypes; the dummy sits below fromItem on
        /// the block end's row and the downward segment is returned.
        /// </summary>
        protected void IfEndElseBranch(ConnectorModel.ConnectorTypes conType, int offset, ItemModelBase fromItem, ItemModelBase toItem, int branchNumber, out ConnectorModel resultCon)
        {
            DividedConnectorModel newConnector;
            DummyItemModel dum = dif.Create(Program);
            dum.X = fromItem.X;
            dum.Y = toItem.Y;
            NodeCollection.Add(dum);
            ConnectorCollection.Add(newConnector = new DividedConnectorModel(fromItem, dum, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.IfDownward, offset, branchNumber));
            newConnector.LogicalFrom = fromItem;
            newConnector.LogicalTo = toItem;
            resultCon = newConnector;
            ConnectorCollection.Add(newConnector = new DividedConnectorModel(dum, toItem, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.IfHorizontalInward, offset, branchNumber));
            newConnector.LogicalFrom = fromItem;
            newConnector.LogicalTo = toItem;
        }

        /// <summary>
        /// Same layout as the Select Start case with If subtypes, except the annotation is IFXX
        /// supplement data 1 on the outward segment whatever the branch number.
        /// </summary>
        protected void IfStartElseBranch(ConnectorModel.ConnectorTypes conType, int offset, ItemModelBase fromItem, ItemModelBase toItem, int branchNumber, out ConnectorModel resultCon)
        {
            DividedConnectorModel newConnector;
            DummyItemModel dum = dif.Create(Program);
            dum.X = fromItem.X + offset;
            dum.Y = fromItem.Y;
            NodeCollection.Add(dum);
            ConnectorCollection.Add(newConnector = new DividedConnectorModel(fromItem, dum, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.IfHorizontalOutward, offset, branchNumber));
            newConnector.LogicalFrom = fromItem;
            newConnector.LogicalTo = toItem;
            var fromTo = fromItem.ItemInstance as IFXXItem;
            if (fromTo != null)
                newConnector.Annotation = fromTo.GetSupplementData(1);
            ConnectorCollection.Add(newConnector = new DividedConnectorModel(dum, toItem, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.IfDownward, offset, branchNumber));
            newConnector.LogicalFrom = fromItem;
            newConnector.LogicalTo = toItem;
            resultCon = newConnector;
        }

        /// <summary>
        /// Three-segment empty If branch like the Select crank; the IFXX supplement data 1 goes on
        /// the outward segment and the downward segment is returned.
        /// </summary>
        protected void IfCrankElseBranch(ConnectorModel.ConnectorTypes conType, int offset, ItemModelBase fromItem, ItemModelBase toItem, int branchNumber, out ConnectorModel resultCon)
        {
            DividedConnectorModel newConnector;

            DummyItemModel dum = dif.Create(Program);
            dum.X = fromItem.X + offset;
            dum.Y = fromItem.Y;
            NodeCollection.Add(dum);
            DummyItemModel dum2 = dif.Create(Program);
            dum2.X = toItem.X + offset;
            dum2.Y = toItem.Y;
            NodeCollection.Add(dum2);
            ConnectorCollection.Add(newConnector = new DividedConnectorModel(fromItem, dum, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.IfHorizontalOutward, offset, branchNumber));
            newConnector.LogicalFrom = fromItem;
            newConnector.LogicalTo = toItem;
            var fromTo = fromItem.ItemInstance as IFXXItem;
            if (fromTo != null)
                newConnector.Annotation = fromTo.GetSupplementData(1);
            ConnectorCollection.Add(newConnector = new DividedConnectorModel(dum, dum2, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.IfDownward, offset, branchNumber));
            newConnector.LogicalFrom = fromItem;
            newConnector.LogicalTo = toItem;
            resultCon = newConnector;
            ConnectorCollection.Add(newConnector = new DividedConnectorModel(dum2, toItem, conType, Program._UndoManager, ConnectorModel.ConnectorSubTypes.IfHorizontalInward, offset, branchNumber));
            newConnector.LogicalFrom = fromItem;
            newConnector.LogicalTo = toItem;
        }
        #endregion


        #region build data for executing
        /// <summary>
        /// 実行用データを生成する（ステップデータのみ、ビルドイン関数のみ）
        /// </summary>
        /// <returns></returns>
        public virtual Collection<StepData> GenerateStepData()
        {
            // Delegates to the program with false.
            return Program.GenerateStepData(false);
        }
        #endregion

        #region Store Item Property Completed info
        public virtual Nullable<bool> IsAllItemPropertyCompleted
        {
            get { 
                return Program.IsAllItemPropertyCompleted.Value; 
            }
            set { 
                Program.IsAllItemPropertyCompleted = value;
            }
        }

        public Nullable<int> SelectedItemIndex { get; set; }

        #endregion

        #region Internal methods

        /// <summary>
        /// True when any node, block edges and dummies included, still has incomplete properties;
        /// an empty collection gives false.
        /// </summary>
        protected bool CheckPropertyCompletion()
        {
            return NodeCollection.Any( item => 
              {
                  return !item.IsItemPropertyCompleted;
              });
        }

        /// <summary>
        /// First node in collection order whose properties are incomplete, or null when all are
        /// complete.
        /// </summary>
        public virtual ItemModelBase PropertyUncompletedItem
        {
            get
            {
                return NodeCollection.FirstOrDefault(item =>
                  {
                      return !item.IsItemPropertyCompleted;
                  });
            }
        }

        /// <summary>
        /// Empties Select branches from newCount − 1 up to count − 2 but does not remove them from
        /// the branch list. With 4 branches and a new count of 2, i=0 is skipped, branches 1 and 2
        /// are emptied, and the loop breaks at 3. Each emptied branch loses its items, connectors,
        /// junction dummies and edge items. Nothing happens when the new count is not below the
        /// current one.
        /// </summary>
        internal virtual void SelectBranchDecreased(BlockItemModel parent, int branchNumberInNewProperty)
        {
            if (parent.branch.Count() - branchNumberInNewProperty <= 0) return;
            for (int i = 0; i < parent.branch.Count(); i++)
            {
                if (i == parent.branch.Count() - 1) break;//最後の枝は消せない
                if (i < branchNumberInNewProperty - 1) continue;
                DeleteAnItemInIsolatedSequence(parent.branch[i]);
                {
                    if (!(parent.branch[i][0] is ItemSequenceEdgeItemModel) || !((parent.branch[i][0] as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockStartModel))
                    {
                        LOG.Fatal(string.Format("sequence edge is not of a supposed type {0}", parent.branch[i][0].GetType().Name));
                        throw new Exception(string.Format("sequence edge is not of a supposed type {0}", parent.branch[i][0].GetType().Name));
                    }
                    BlockStartModel bsm = (parent.branch[i][0] as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel;
                    if (!(parent.branch[i].Last() is ItemSequenceEdgeItemModel) || !((parent.branch[i].Last() as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockEndModel))
                    {
                        LOG.Fatal(string.Format("sequence edge is not of a supposed type {0}", parent.branch[i][0].GetType().Name));
                        throw new Exception(string.Format("sequence edge is not of a supposed type {0}", parent.branch[i][0].GetType().Name));
                    }
                    BlockEndModel bem = (parent.branch[i].Last() as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockEndModel;
                    if (parent.branch[i].Count() == 2)
                    {
                        var conCrank = ConnectorCollection.Where(con => con.ConnectorType == ConnectorModel.ConnectorTypes.SelectCrank
                            && (con is DividedConnectorModel) && (con as DividedConnectorModel).LogicalFrom == bsm
                            && (con as DividedConnectorModel).LogicalTo == bem && con.BranchNumber == i);
                        // Target ids are copied before removal, because the lazy query stops
                        // yielding the connectors once they are gone.
                        var tmpToItemIndex = new List<int>( conCrank.Select(item => item.toItem.Id));
                        while (conCrank.Count() > 0)
                        {
                            if (ConnectorCollection.Contains(conCrank.First()))
                                ConnectorCollection.Remove(conCrank.First());
                        }
                        foreach (int toItemId in tmpToItemIndex)
                        {
                            ItemModelBase junction = NodeCollection.Where(item => item.Id == toItemId).FirstOrDefault();
                            if (junction != null && junction is DummyItemModel)
                            {
                                if (NodeCollection.Contains(junction))
                                    NodeCollection.Remove(junction);
                                Program.IdDictionary.Remove(junction.Id);
                            }
                        }
                    }
                    else
                    {
                        var conStart = ConnectorCollection.Where(con => con.ConnectorType == ConnectorModel.ConnectorTypes.SelectStart
                            && (con is DividedConnectorModel)
                            && (con as DividedConnectorModel).LogicalFrom == bsm && con.BranchNumber == i);
                        var conEnd = ConnectorCollection.Where(con => con.ConnectorType == ConnectorModel.ConnectorTypes.SelectEnd
                       && (con is DividedConnectorModel) && (con as DividedConnectorModel).LogicalTo == bem && con.BranchNumber == i);
                        conStart = conStart.Concat(conEnd);
                        var tmpToItemIndex = new List<int>(conStart.Select(item => item.toItem.Id));
                        while (conStart.Count() > 0)
                        {
                            ConnectorCollection.Remove(conStart.First());
                        }
                        foreach (int toId in tmpToItemIndex)
                        {
                            ItemModelBase junction = NodeCollection.Where(item => item.Id == toId).FirstOrDefault();
                            if (junction != null && junction is DummyItemModel)
                            {
                                NodeCollection.Remove(junction);
                                Program.IdDictionary.Remove(junction.Id);
                            }
                        }
                    }
                    DeleteEdgeItemsInIsolatedSequence(parent.branch[i]);
                }
            }
        }
        /// <summary>
        /// Gathers the block's Select connectors: Crank and Start logically from its start, End
        /// logically into its end. The highest branch number among them is renumbered to newCount −
        /// 1, so shrinking from 4 to 2 moves branch 3 to 1. First throws when none match;
        /// OrderByDescending buffers, so changing BranchNumber inside the loop does not change
        /// which are visited.
        /// </summary>
        internal virtual void FixConnectorBranchNumber(BlockItemModel parent, int branchNumberInNewProperty)
        {
            {
                var cons = ConnectorCollection.Where(con =>
                    (con.ConnectorType == ConnectorModel.ConnectorTypes.SelectCrank && (con is DividedConnectorModel) && (con as DividedConnectorModel).LogicalFrom == parent.blockStartItem)
                    || (con.ConnectorType == ConnectorModel.ConnectorTypes.SelectStart && (con is DividedConnectorModel) && (con as DividedConnectorModel).LogicalFrom == parent.blockStartItem)
                    || (con.ConnectorType == ConnectorModel.ConnectorTypes.SelectEnd && (con is DividedConnectorModel) && (con as DividedConnectorModel).LogicalTo == parent.blockEndItem)
                    );
                cons = cons.OrderByDescending(con => con.BranchNumber);
                int maxBranchNum = cons.First().BranchNumber;
                foreach (var connector in cons.Where(con => con.BranchNumber == maxBranchNum))
                {
                    connector.BranchNumber = branchNumberInNewProperty - 1;
                }
            }
        }
        /// <summary>
        /// Adds an empty-branch Crank for each index from oldCount − 1 to newCount − 2: old 2, new
        /// 4 gives branches 1 and 2 with offsets 2 and 3. The nonzero offset makes
        /// AddConnectorToCollection build the divided form; UpdateDummyItemsInBlockCrank later
        /// recomputes offsets from branch widths.
        /// </summary>
        internal virtual void FillInNewConnectors(BlockItemModel parent, int oldBranchCount, int branchNumberInNewProperty)
        {
            for (int i = oldBranchCount - 1; i < branchNumberInNewProperty - 1; i++)
            {
                AddConnectorToCollection(ConnectorModel.ConnectorTypes.SelectCrank, i + 1, parent.blockStartItem, parent.blockEndItem, i);
            }
        }

        /// <summary>
        /// Both sets are collapsed to block level, and the current selection must lie in one
        /// sequence. Every item to add must be a collapsed item or inside a collapsed block;
        /// otherwise false. A program block gives true; else additions must share one sequence,
        /// which alone decides for an empty selection, or match the current one, or contain it.
        /// </summary>
        internal virtual bool CanItemsBeAddedToSelection(IEnumerable<ItemModelBase> currentSelection, IEnumerable<int> itemIDsToBeChecked)
        {
            // itemIDsToBeCheckedの要素は少なくとも１つあるという条件
            var itemsToAdd = NodeCollection.Where(item => itemIDsToBeChecked.Contains(item.Id));
            ItemSequenceModel seqCurSel = null;

            if (currentSelection == null)
            {
                return false;
            }
            if (itemsToAdd == null || itemsToAdd.Count() == 0)
            {
                return false;
            }


            IOrderedEnumerable<ItemModelBase> blockItemCurSel = null;
            if (currentSelection.Count() != 0)
            {
                // An empty current selection skips this check, leaving seqCurSel null.
                blockItemCurSel = BlockItemizeSelection(currentSelection);
                if (blockItemCurSel == null || blockItemCurSel.Count() == 0) { return false; }

                foreach (var item in blockItemCurSel)
                {
                    if (seqCurSel == null)
                    {
                        seqCurSel = Program.SequenceDictionary[item.Id];
                    }
                    else
                    {
                        var tmpSeq = Program.SequenceDictionary[item.Id];
                        if (seqCurSel != tmpSeq)
                        {
                            LOG.Fatal(string.Format("compared selected items belong to different sequences. compared item id={0}", item.Id));
                            return false;
                        }
                    }
                }
            }

            var blockItemsToAdd = BlockItemizeSelection(itemsToAdd);
            var ItemsInBlockToAdd = itemsToAdd;
            foreach (var item in blockItemsToAdd)
            {
                if (item is BlockItemModel)
                {
                    ItemsInBlockToAdd = ItemsInBlockToAdd.Except((item as BlockItemModel).ContainingItems);
                }
                else
                {
                    ItemsInBlockToAdd = ItemsInBlockToAdd.Where(i => !(i == item));
                }
            }
            if (ItemsInBlockToAdd.Count() > 0) //追加する要素がBlockItem内に存在しないものを含む
            {
                return false;
            }

            ItemSequenceModel seqAddingItems = null;
            bool IsInSameLevel = true;
            foreach (var item in blockItemsToAdd)
            {
                if (item is BlockItemModel &&
                   (item as BlockItemModel).BlockType == BlockItemModel.BlockTypes.ProgramBlock)
                {
                    return true;
                }
                if (seqAddingItems == null)
                {
                    seqAddingItems = Program.SequenceDictionary[item.Id];
                }
                else
                {
                    var tmpSeq = Program.SequenceDictionary[item.Id];
                    if (seqAddingItems != tmpSeq)
                    {
                        IsInSameLevel = false;
                        break;
                    }
                }
            }
            if (currentSelection.Count() == 0)
            {
                return IsInSameLevel;
            }
            else
            {
                if (IsInSameLevel && seqCurSel == seqAddingItems)
                {
                    return true;
                }
                else
                {
                    foreach (var item in blockItemsToAdd)
                    {
                        if (item is BlockItemModel)
                        {
                            var temp = (item as BlockItemModel).ContainingItems;
                            if (currentSelection.Except(temp).Count() == 0)
                                return true;
                        }
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Sorts by X and keeps only items in the leftmost column, stopping at the first item
        /// further right. A block start or end node is replaced by its parent block, which also
        /// removes contained items already collected and marks its contents so later ones are
        /// skipped. Result is ordered by Y; a null lookup gives an empty result.
        /// </summary>
        internal IOrderedEnumerable<ItemModelBase> BlockItemizeSelection(IEnumerable<EditArea.Interfaces.IDiagramCoordinates> sourceItemCollection, bool UseIdDictionary = true)
        {
            List<ItemModelBase> selectedItems = new List<ItemModelBase>();
            HashSet<ItemModelBase> hashSet = new HashSet<ItemModelBase>();

            var sourceItemCollectionSorted = sourceItemCollection.OrderBy(a => a.X);
            int xLimit;
            if (UseIdDictionary)
                xLimit = Program.IdDictionary[sourceItemCollectionSorted.ElementAt(0).Id].X;
            else
                xLimit = sourceItemCollectionSorted.First().X;
            foreach (var target in sourceItemCollectionSorted)
            {
                //集合体トップレベル型EditAreaで複数ブロック内要素を同時選択する場合はUseIdDictionaryをfalseで引数指定，
                //ブロック集合体の下位階層にドリルダウンした場合にはIdDictionaryを選択する．
                ItemModelBase target2;
                if (UseIdDictionary)
                    target2 = Program.IdDictionary[target.Id];
                else
                    target2 = target as ItemModelBase;
                if (target2 == null)
                {
                    selectedItems.Clear();
                    return selectedItems.OrderBy(a => a == null);
                }
                if (target2.X > xLimit)
                    break;
                if (!hashSet.Contains(target2))
                {
                    var B_target = (target2 is BlockStartModel) ? (target2 as BlockStartModel).ParentNode : ((target2 is BlockEndModel) ? (target2 as BlockEndModel).ParentNode : null);
                    if (B_target == null)
                        selectedItems.Add(target2);
                    else
                    {
                        var list = B_target.ContainingItems;
                        selectedItems.RemoveAll(list.Contains);
                        selectedItems.Add(B_target);
                        hashSet.UnionWith(list);
                    }
                }
            }
            hashSet = null;
            return selectedItems.OrderBy(a => a.Y);
        }

        /// <summary>
        /// Checks that the collapsed selection is one contiguous run: from the topmost item's
        /// index, each next item must be the next sequence element. In [E,A,B,C,E], selecting A and
        /// C fails at index 2, where B is found instead of C. Empty input and failed lookups are
        /// logged and treated as contiguous.
        /// </summary>
        internal bool IsContinuingSelectedItems(IEnumerable<int> sourceItemIDs)
        {
            var items = NodeCollection.Where(item => sourceItemIDs.Contains(item.Id));
            if (items == null || items.Count() == 0) { return true; }

            var blockItemized = this.BlockItemizeSelection(items, false);
            if (blockItemized == null || blockItemized.Count() == 0) { 
                LOG.Error("Block itemize is failed.");
                return true; 
            }
            var firstId = blockItemized.First().Id;
            if (!Program.SequenceDictionary.ContainsKey(firstId))
            {
                LOG.Error(string.Format("Target id is not found in SequenceDictionary. ID:{0}", firstId));
                return true;
            }
            var sequence = Program.SequenceDictionary[firstId];
            var selectedItem = sequence.Where(item=>item.Id == firstId).FirstOrDefault();
            if( selectedItem == null )
            {
                LOG.Error(string.Format("Target id is not found in SequenceDictionary. ID:{0}", firstId));
                return true;
            }
            var belongIndex = sequence.IndexOf(selectedItem);
            if ( belongIndex < 0 )
            {
                LOG.Error(string.Format("Target id is not found in SequenceDictionary. ID:{0}", firstId));
                return true;
            }
            foreach (var item in blockItemized)
            {
                if (sequence[belongIndex].Id != item.Id)
                {
                    // 途中が抜けていることを検出された時
                    return false;
                }
                belongIndex++;
            }
            return true;
        }
        #endregion

        #region Nest search

        internal virtual void CalculateNestLevel(Collection<int> nodeIDs, DropCheckTypes checkType,
            out int selectLevel, out int ifLoopLevel, out bool HasTopLevelLeavOrIter)
        {
            selectLevel = 0;
            ifLoopLevel = 0;
            HasTopLevelLeavOrIter = false;

            // Dummy nodes are excluded before the overload runs; it resets the outputs again.
            IEnumerable<ItemModelBase> models = NodeCollection.Where(item => !(item is DummyItemModel) && (nodeIDs.Contains(item.Id)));
            CalculateNestLevel(models.Select(item => item), checkType, out selectLevel, out ifLoopLevel, out HasTopLevelLeavOrIter);

        }

        internal virtual void CalculateNestLevel(IEnumerable<ItemModelBase> nodeCollection, DropCheckTypes checkType,
            out int selectLevel, out int ifLoopLevel, out bool HasTopLevelLeavOrIter)
        {
            selectLevel = 0;
            ifLoopLevel = 0;
            HasTopLevelLeavOrIter = false;

            // Work is done only if some item can affect nesting: an If, Loop or Select block, an
            // SLCT, DWXX, IFXX, LEAV, ITER or EXSR item, or any UDEF type. Otherwise the outputs
            // stay 0 and false.
            if (nodeCollection.Any(item => (
                                              (item is BlockItemModel) && ((item as BlockItemModel).BlockType == BlockItemModel.BlockTypes.SelectBlock)
                                                || ((item is BlockItemModel) && ((item as BlockItemModel).BlockType == BlockItemModel.BlockTypes.LoopBlock))
                                                || ((item is BlockItemModel) && ((item as BlockItemModel).BlockType == BlockItemModel.BlockTypes.IfBlock))
                                                || ((item.ItemType == "SLCT") || (item.ItemType == "DWXX") || (item.ItemType == "IFXX") || (item.ItemType == "LEAV") || (item.ItemType == "ITER") || (item.ItemType == "EXSR")) || item.ItemType.StartsWith("UDEF")
                                          )))
            {
                // Depths are taken only from the collapsed top-level items, each searched
                // recursively; the results are the maxima over those items.
                var selectedItems = BlockItemizeSelection(nodeCollection, false);
                if ((checkType & DropCheckTypes.LeavAndIter) != 0)
                    HasTopLevelLeavOrIter = selectedItems.Any(item => (item.ItemType == "LEAV") || (item.ItemType == "ITER"));
                if ((checkType & DropCheckTypes.NestLevel) != 0)
                {
                    foreach (ItemModelBase selectedItem in selectedItems)
                    {
                        int sL = 0;
                        int iL = 0;
                        SearchNestLevel(selectedItem, ref sL, ref iL);
                        if (sL > selectLevel)
                            selectLevel = sL;
                        if (iL > ifLoopLevel)
                            ifLoopLevel = iL;
                    }
                }
            }
        }

        /// <summary>
        /// If and Loop blocks add one to the if/loop depth and Select adds one to the select depth,
        /// each plus the deepest branch content; other block kinds leave the values unchanged. An
        /// If holding a Select that holds a Loop gives if/loop 2, select 1. EXSR and user-defined
        /// items replace the values with their target's depths; other items leave them.
        /// </summary>
        protected virtual void SearchNestLevel(ItemModelBase item, ref int selectLevel, ref int ifLoopLevel)
        {
            if (item.ItemType == "EXSR")
            {
                var pdList = item.ItemInstance.GetPropertyData();
                if (pdList[0].PropertyValue == null)
                {
                    return;
                }
                // The first property is a 1-based subroutine number stored as a boxed double, so
                // 3.0 selects Subroutines[2]; a value of another boxed type throws
                // InvalidCastException, and below 1 is logged and ignored. The lookup casts
                // Program to ProgramModel.
                int subNum = (int)((double)pdList[0].PropertyValue) - 1;
                if (subNum < 0)
                {
                    string message = String.Format("1st property of EXSR is NOT a subroutine number; value was \"{0}\"", pdList[0].PropertyValue.ToString());
                    LOG.Debug(message);
                    return;
                }
                ifLoopLevel = (Program as ProgramModel).Subroutines[subNum].IfAndLoopNestDepth;
                selectLevel = (Program as ProgramModel).Subroutines[subNum].SelectNestDepth;

            }
            else if (item is UserDefinedItemInstanceModel)
            {
                var def = (item as UserDefinedItemInstanceModel).Definition;
                def.RebuildReferences();

                ifLoopLevel = def.IfAndLoopNestDepth;
                selectLevel = def.SelectNestDepth;
            }
            else if (item is OrdinaryItemModel)
            {
                // branch not retrieved in OrdinaryItem type.
                return;
            }
            else if (item is ConditionalJumpItemModel)
            {
                // branch not retrieved in OrdinaryItem type.
                return;
            }
            else if (item is BlockItemModel)
            {
                BlockItemModel bIm = item as BlockItemModel;
                int IrLv = 0;
                int SrLv = 0;
                SearchNestLevelCommon(bIm, ref SrLv, ref IrLv);
                if (bIm.BlockType == BlockItemModel.BlockTypes.LoopBlock || bIm.BlockType == BlockItemModel.BlockTypes.IfBlock)
                {
                    ifLoopLevel = ifLoopLevel + 1 + IrLv;
                    selectLevel = selectLevel + SrLv;
                }
                else if (bIm.BlockType == BlockItemModel.BlockTypes.SelectBlock)
                {
                    ifLoopLevel = ifLoopLevel + IrLv;
                    selectLevel = selectLevel + 1 + SrLv;
                }
            }
        }

        /// <summary>
        /// Scans every branch, skipping index 0 and the last element (the edges), and keeps the
        /// maxima across all branches; the values passed in are not reset.
        /// </summary>
        protected virtual void SearchNestLevelCommon(BlockItemModel bim, ref int slvmax, ref int illvmax)
        {
            foreach (ItemSequenceModel seq in bim.branch)
            {
                for (int i = 1; i < seq.Count() - 1; i++)
                {
                    int sL = 0;
                    int iL = 0;
                    SearchNestLevel(seq[i], ref sL, ref iL);
                    if (sL > slvmax)
                        slvmax = sL;
                    if (iL > illvmax) illvmax = iL;
                }
            }
        }
        #endregion

        /// <summary>
        /// First throws when no connector joins the two ids. A divided link is at loop top level
        /// when its logical start is a loop block start or its logical end a loop block end.
        /// Otherwise a direct loop start or end decides; block edges are replaced by their parent
        /// block, and the enclosing sequence's leading edge decides, checking the from side first.
        /// </summary>
        internal bool IsConnectorAtLoopTopLevel(int connectorFromId, int connectorToId)
        {
            var cons = ConnectorCollection.Where(connector => connector.fromItem.Id == connectorFromId
                                                        && connector.toItem.Id == connectorToId);
            var con = cons.First();
            
            if (con is DividedConnectorModel)
            {
                if (((con as DividedConnectorModel).LogicalFrom is BlockStartModel)
                 && (((con as DividedConnectorModel).LogicalFrom as BlockStartModel).ParentNode.BlockType == BlockItemModel.BlockTypes.LoopBlock) )
                    return true;
                if (((con as DividedConnectorModel).LogicalTo is BlockEndModel)
                 && (((con as DividedConnectorModel).LogicalTo as BlockEndModel).ParentNode.BlockType == BlockItemModel.BlockTypes.LoopBlock))
                    return true;
                return false;
            }
            ItemModelBase fromItem = Program.IdDictionary[connectorFromId];
            if (fromItem is BlockStartModel && (fromItem as BlockStartModel).BlockType == BlockItemModel.BlockTypes.LoopBlock)
                return true;
            if (fromItem is BlockEndModel)
                connectorFromId = (fromItem as BlockEndModel).ParentNode.Id;

            ItemModelBase toItem = Program.IdDictionary[connectorToId];
            if (toItem is BlockEndModel && (toItem as BlockEndModel).BlockType == BlockItemModel.BlockTypes.LoopBlock)
                return true;
            if (toItem is BlockStartModel)
                connectorToId = (toItem as BlockStartModel).ParentNode.Id;

            ItemSequenceModel seq;
            if (Program.SequenceDictionary.TryGetValue(connectorFromId, out seq))
            {
                if (seq == null || !(seq[0] is ItemSequenceEdgeItemModel) || !((seq[0] as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockStartModel))
                {
                    LOG.Fatal("either end of an ordinary connector doesn't give belonging sequence");
                    return false;
                }
                return ((seq[0] as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel).ParentNode.BlockType == BlockItemModel.BlockTypes.LoopBlock;
            }
            else if (Program.SequenceDictionary.TryGetValue(connectorToId, out seq))
            {
                if (seq == null || !(seq[0] is ItemSequenceEdgeItemModel) || !((seq[0] as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockStartModel))
                {
                    LOG.Fatal("either end of an ordinary connector doesn't give belonging sequence");
                    return false;
                }
                return ((seq[0] as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel).ParentNode.BlockType == BlockItemModel.BlockTypes.LoopBlock;
            }
            LOG.Fatal("either end of an ordinary connector doesn't give belonging sequence");
            return false;
        }

        /// <summary>
        /// 選択プログラムがスプレッドに配置された際の階層の深さを計算
        /// </summary>
        /// <param name="selection">選択プログラムの要素アイテムイテレータ</param>
        /// <returns>この選択プログラムを含んだ際の階層の深さが許容内かどうか</returns>
        public virtual bool IsLevelAfterCutAcceptable(IOrderedEnumerable<ItemModelBase> selection)
        {
            // Uses the sequence enclosing the first selected item; acceptable only when its
            // leading edge belongs to a block start whose nest levels do not exceed the
            // RuntimeConstants limits. With a limit of 4, level 4 passes and 5 fails. A leading
            // edge of any other kind gives false.
            if (selection == null || selection.Count() == 0)
                return false;

            ItemSequenceModel seq;
            if (Program.SequenceDictionary.TryGetValue(selection.ElementAt(0).Id, out seq))
            {
                if (seq != null && seq[0] is ItemSequenceEdgeItemModel)
                {
                    if ((seq[0] as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockStartModel)
                    {
                        BlockStartModel blockStart = (seq[0] as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel;
                        if ( (blockStart.IfAndLoopNestLevel > EditArea.Constants.RuntimeConstants.GetInstance().IfAndLoopNest) 
                            || (blockStart.SelectNestLevel > EditArea.Constants.RuntimeConstants.GetInstance().SelectiveNest))
                            return false;
                        else
                            return true;
                    }
                    return false;
                }
                else
                {
                    LOG.Fatal("Item at the beginning of a sequence is not an edge Item.");
                    return false;
                }
            }
            LOG.Fatal(string.Format("Item {0} not found in dictionary.", selection.ElementAt(0).Id));
            return false;
        }
        #region ユーティリティ

        /// <summary>
        /// 指定された２つのItemが張るアイテムの集合の幅
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        internal Collection<EditArea.Interfaces.IDiagramCoordinates> GetItemsBetweenTwoItems(EditArea.Interfaces.IDiagramCoordinates from, EditArea.Interfaces.IDiagramCoordinates to)
        {
            // Each end is lifted to its sequence-level item (a block edge becomes its block) and
            // the inclusive range between them is returned in sequence order, whichever end comes
            // first, with blocks expanded into ContainingItems. In [E,A,Blk,C,E], from C to A
            // yields A, Blk's contents, then C. A to end outside that sequence yields only the
            // from item; a null from gives null.
            if (from == null)
                return null;
            ItemSequenceModel seq = null;
            ItemSequenceModel seqTo = null;
            ItemModelBase item;
            Program.IdDictionary.TryGetValue(from.Id, out item);
            if (item == null)
            {
                LOG.Error(string.Format("Clicked Item inner structure could be broken item ID = {0}", from.Id));
                return null;
            }
            if (item is BlockStartModel)
            {
                from = (item as BlockStartModel).ParentNode;
                if (from == null)
                    return null;
            }
            else if (item is BlockEndModel)
            {
                from = (item as BlockEndModel).ParentNode;
                if (from == null)
                    return null;
            }
            Program.SequenceDictionary.TryGetValue(from.Id, out seq);
            if (seq == null)
                return null;
            else
            {
                //from を選択
                ItemModelBase fromItem = seq.Where(a => a.Id == from.Id).FirstOrDefault();
                if (fromItem == null)
                    return null;

                var result = new Collection<EditArea.Interfaces.IDiagramCoordinates>();
                ItemModelBase toItem;
                Program.IdDictionary.TryGetValue(to.Id, out toItem);
                if (toItem == null)
                {
                    LOG.Error(string.Format("Clicked Item inner structure could be broken item ID = {0}", to.Id));
                    return null;
                }
                if (toItem is BlockStartModel)
                    to = (toItem as BlockStartModel).ParentNode;
                else if (toItem is BlockEndModel)
                    to = (toItem as BlockEndModel).ParentNode;

                if (to == null)
                {
                    result.Add(fromItem);
                    return result;
                }

                Program.SequenceDictionary.TryGetValue(to.Id, out seqTo);
                if (seqTo == null || seq != seqTo)
                {
                    result.Add(fromItem);
                    return result;
                }
                var toItemInSeq = seq.Where(a => a.Id == to.Id).FirstOrDefault();
                if (toItemInSeq == null)
                {
                    result.Add(fromItem);
                    return result;
                }
                var fromIndex = seq.IndexOf(fromItem);
                var toIndex = seq.IndexOf(toItemInSeq);
                if (fromIndex < toIndex)
                {
                    foreach (ItemModelBase b in seq.Skip(fromIndex).Take(toIndex - fromIndex + 1))
                    {
                        if (b is BlockItemModel)
                            result.AddRange((b as BlockItemModel).ContainingItems);
                        else
                            result.Add(b);
                    }
                    return result;
                }
                else if (fromIndex > toIndex)
                {
                    foreach (ItemModelBase b in seq.Skip(toIndex).Take(fromIndex - toIndex + 1))
                    {
                        if (b is BlockItemModel)
                            result.AddRange((b as BlockItemModel).ContainingItems);
                        else
                            result.Add(b);
                    }
                    return result;
                }
                else
                {
                    result.Add(fromItem);
                    return result;
                }
            }
        }
        #endregion
    }
}
