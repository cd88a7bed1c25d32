/*
 * Holds the in-memory model of one flow diagram: a root block whose branches are sequences of
 * items, nested blocks and conditional jumps, plus two lookup tables that map item ids to items
 * and to the sequence directly containing them. RebuildReferences clears both tables and refills
 * them by walking the tree through the two RenewIDs overloads, so it must run after ProgramBlock
 * is set. Breakpoint shifting, the parent-block queries and the next-item searches all read those
 * tables. UpdateNestLevelInfo and CalculateBlockHeightAndWidth walk the same tree to store nesting
 * levels and grid coordinates on the items, and the class also supports XML and binary
 * serialization, undo registration and usage counting.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using EditArea.Interfaces;
using Infragistics.Undo;
using Fenrorex.Sel.Property;
using log4net;
using Prism.Mvvm;
using SelCommon;
using SelCommon.Models;


namespace EditArea.Models
{
    /// <summary>
    /// Diagram基本クラス：Programは派生クラス
    /// </summary>
    [Serializable]
    public class DiagramModelBase : BindableBase, IBlockNestLevelAndUpdater, ISerializable
    {
        protected static readonly ILog LOG = Common.Logger.GetLogger();
        [XmlIgnore]
        private static Collection<ItemContentsData> CategoryAndItem = SelCommon.FENROREXCategoriesAndItems.FENROREXItemCategories.GetCategories;

        #region Breakpoint management, be sure to call IsModified = true if breakpoints are changed

        /// <summary>
        /// Clears the breakpoint flag on every item that ContainingItems reports for the block,
        /// except the block's own start and end items. Those two flags are left as they are so that
        /// MoveBreakPointToNextInRow can test them afterwards. Only the item flags change here; the
        /// BreakPoints set is not touched.
        /// </summary>
        internal virtual void RemoveInBlockBreakPoints(BlockItemModel bItem)
        {
            // removing breakpoint inside bItem
            var inItems = bItem.ContainingItems.Except(new Collection<ItemModelBase>() { bItem.blockStartItem, bItem.blockEndItem });
            foreach (var item in inItems.Where(item => item.IsBreakPointSet))
            {
                item.IsBreakPointSet = false;
            }
        }

        /// <summary>
        /// A block item clears the breakpoints inside it, which keeps its start and end flags; any
        /// other item clears only its own flag.
        /// </summary>
        internal virtual void RemoveNonBlockBreakPoints(ItemModelBase imb)
        {
            if (imb is BlockItemModel)
                RemoveInBlockBreakPoints(imb as BlockItemModel);
            else
                imb.IsBreakPointSet = false;
        }

        /// <summary>
        /// Used when an item is taken out of its sequence: a breakpoint on the removed item is
        /// carried to the next item in the same sequence. For a block, the breakpoints inside it
        /// are dropped first, and only a breakpoint on its start or end item is carried forward.
        /// For example, removing a block whose end item has a breakpoint clears the inner
        /// breakpoints and both edge flags, shifts the breakpoint to the item after the block, and
        /// then sets both edge flags to false again.
        /// </summary>
        internal virtual void MoveBreakPointToNextInRow(ItemModelBase beingRemovedItem)
        {
            if(beingRemovedItem is BlockItemModel)
            {
                RemoveInBlockBreakPoints(beingRemovedItem as BlockItemModel);
                // Neither edge of the block has a breakpoint, so there is nothing to carry; the
                // inner ones were already cleared above.
                if(!(
                    (beingRemovedItem as BlockItemModel).blockStartItem.IsBreakPointSet ||
                    (beingRemovedItem as BlockItemModel).blockEndItem.IsBreakPointSet 
                    ))
                {
                    return;
                }
                else
                {
                    // The edge flags are cleared before the shift, so the search below starts from
                    // an item that no longer counts as having a breakpoint.
                    RemoveNonBlockBreakPoints((beingRemovedItem as BlockItemModel).blockStartItem);
                    RemoveNonBlockBreakPoints((beingRemovedItem as BlockItemModel).blockEndItem);
                    // 外部でremoveしてるので
                    MoveBreakPointToNextInRowCommon(beingRemovedItem);
                    // でそのあとreset
                    (beingRemovedItem as BlockItemModel).blockStartItem.IsBreakPointSet =
                        (beingRemovedItem as BlockItemModel).blockEndItem.IsBreakPointSet = false;
                }
            
            }
            else
            {
                // A plain item without a breakpoint has nothing to move.
                if (!beingRemovedItem.IsBreakPointSet)
                {
                    return;
                }
                else
                {
                    // 外部でremoveしてるので
                    beingRemovedItem.IsBreakPointSet = false;
                    // The flag is cleared before the search, so the removed item is no longer
                    // marked when the next item receives the breakpoint.
                    MoveBreakPointToNextInRowCommon(beingRemovedItem);
                }
            }
        }

        /// <summary>
        /// Looks up the sequence that holds the removed item and asks GetNextInSequence for the
        /// following item. If that item is a block, the breakpoint lands on the block's start item.
        /// A block end item is skipped unless it closes a subroutine block. The new breakpoint is
        /// recorded in BreakPoints under the program number and the item id, and the item flag is
        /// set only when that Add succeeds. A missing sequence or a failed search is only logged,
        /// and the breakpoint is then dropped.
        /// </summary>
        protected virtual void MoveBreakPointToNextInRowCommon(ItemModelBase beingRemovedItem)
        {
            ItemModelBase nextInRow = null;
            // if remove target item has break point, find the next item, which doesn't have breakpoint, set breakpoint
            {
                // get containing sequence 
                var prgNo = this is ProgramModel ? 0 : ProgramId;

                ItemSequenceModel containingSeq;
                // A ProgramModel uses routine number 0 in the breakpoint key, and other diagrams
                // use their ProgramId. The lookup needs the removed item's id to still be mapped
                // in SequenceDictionary; otherwise the else branch only logs.
                if (SequenceDictionary.TryGetValue(beingRemovedItem.Id, out containingSeq))
                {
                    switch (GetNextInSequence(containingSeq, beingRemovedItem, out nextInRow))
                    {
                        case SearchNextResultStatus.Success:
                            // When the removed item was the last inner item, the base
                            // GetNextInSequence returns the enclosing block's end item. That end
                            // item gets the breakpoint only for a subroutine block; for other
                            // blocks nothing is set.
                            if (nextInRow is BlockEndModel && (nextInRow as BlockEndModel).BlockType != BlockItemModel.BlockTypes.SubroutineBlock)
                            {
                                break;
                            }
                            if (nextInRow is BlockItemModel)
                            {
                                nextInRow = (nextInRow as BlockItemModel).blockStartItem;
                            }
                            // If the next item already has a breakpoint, nothing is added, so the
                            // two breakpoints merge into that one.
                            if (!nextInRow.IsBreakPointSet)
                            {
                                // When Add returns false, the item flag stays unset and an error
                                // is logged, which keeps the flag and the set in agreement.
                                if (BreakPoints.Add(new RoutineAndItem(prgNo, nextInRow.Id)))
                                {
                                    nextInRow.IsBreakPointSet = true;
                                }
                                else
                                {
                                    LOG.Error(string.Format("Break point shifting was attempted, but not avail (routine {0}, itemId {1}.", prgNo, nextInRow.Id));
                                }
                            }
                            break;
                        // AtTheEndOfSequence and Error are handled the same way: the breakpoint is
                        // not shifted and an info line is logged. The base GetNextInSequence never
                        // returns AtTheEndOfSequence.
                        case SearchNextResultStatus.AtTheEndOfSequence:
                        case SearchNextResultStatus.Error:
                        default:
                            LOG.Info(string.Format("removing breakpoint cannot be found in sequence; routine = {0}, itemid = {1}", prgNo, beingRemovedItem.Id));
                            break;
                    }
                }
                else
                {
                    LOG.Info(string.Format("removing breakpoint cannot be found in sequence; routine = {0}, itemid = {1}", prgNo, beingRemovedItem.Id));
                }
            }
            return;
        }

        #endregion


        #region Public properties (xml serialized)

        private string _version;
        /// <summary>
        /// On the first read with no stored value, the running application version is cached in
        /// _version. From then on every read returns that cached value until the setter assigns
        /// another one.
        /// </summary>
        public string Version
        {
            get
            {
                // バージョンプロパティ設定/取得タイミングを注意!!
                // 保存時は null でも SelCommon.MiscUtils.GetAppVersion() => "Version"が入ることを注意
                if (_version == null)
                    _version = MiscUtils.GetAppVersion(false);
                return _version;
            }
            set
            {
                _version = value;
            }
        }
        /// <summary>
        /// Used as the routine number in breakpoint keys for diagrams other than ProgramModel, as
        /// the owner id in usage registration, and in log messages.
        /// </summary>
        public virtual int ProgramId { get; set; }
        /// <summary>
        /// The getter recomputes the value on every read and writes it to the backing field, so a
        /// value assigned through the setter is replaced on the next read.
        /// </summary>
        [XmlIgnore]
        public virtual bool? IsAllItemPropertyCompleted { get { return _isAllItemPropertyCompleted = CheckPropertyCompletion(); } set { _isAllItemPropertyCompleted = value; } }
        private bool? _isAllItemPropertyCompleted;
        /// <summary>
        /// Returns true only when no registered item of the four checked kinds (ordinary, block
        /// start, block end, conditional jump) reports IsItemPropertyCompleted false; items of any
        /// other type are not checked. An empty IdDictionary yields true. Each Any call makes its
        /// own pass over IdDictionary, so up to four passes are made.
        /// </summary>
        protected virtual bool CheckPropertyCompletion()
        {
            // check all item property completion, used for sending program data to controller to check 
            // consistency for Run test / ProgramRegister

            // 全てのアイテムプロパティが完成しているかどうかチェックし、未入力プロパティがあれば
            // おうしえるためのプロパティ
            var ordinaryItemComp
                = IdDictionary.Any(item => item.Value is OrdinaryItemModel && (!item.Value.IsItemPropertyCompleted));
            var startItemComp =
                IdDictionary.Any(item => item.Value is BlockStartModel && (!item.Value.IsItemPropertyCompleted));
            var endItemComp =
                IdDictionary.Any(item => item.Value is BlockEndModel && (!item.Value.IsItemPropertyCompleted));
            var condJumpItemComp
                = IdDictionary.Any(item => item.Value is ConditionalJumpItemModel && (!item.Value.IsItemPropertyCompleted));

            // The expression is the negation of the four flags ORed together. For example, one
            // incomplete ordinary item sets ordinaryItemComp to true, and the method returns
            // false.
            return ordinaryItemComp || startItemComp || endItemComp || condJumpItemComp ? false : true;

        }
        /// <summary>
        /// After the first read, the value stays cached until the setter is used, so later changes
        /// in StartupData do not reach this diagram.
        /// </summary>
        public byte ControllerType
        {
            get
            {
                // ここでStartupDataにアクセスすることで、レジストリ値のcheck/書き込みが走る、
                // user defined item / Is ICMemory で処理が必要な場合に、コントローラタイプを判断して
                // きめ上げなのいずれかを選択して使用するために必要。
                // 読み出し済みであればstartuodataからは読まない。
                // ロード後読み出していれば読み出し済み


                // 新規モデル作成も、ファイルからのロード後も、とりあえずロード＆書き込みで値を保持している
                if (_controllerType == null)
                {
                    _controllerType = StartupData.MasterControllerNumInByte;
                }
                return _controllerType.Value;
            }
            set
            {
                _controllerType = value;
            }
        }
        private byte? _controllerType;
        /// <summary>
        /// IsValidModel and RebuildReferences both require this root to carry non-null start and
        /// end items.
        /// </summary>
        public BlockItemModel ProgramBlock
        {
            get { return _programBlock; }
            set
            {
                _programBlock = value;
                // note; not to CalculateBlockHeightAndWidth here
                // after loading or creating new, we re-create IDDictionary,  SequenceDictionary (in Rebuild method)
                // and then call CalculateBlockHeightAndWidth as one transaction
            }
        }
        private BlockItemModel _programBlock;

        #endregion

        #region Public properties (non-xml serialized)

        // 最深ネスト深さ
        [XmlIgnore]
        public int IfAndLoopNestDepth
        {
            get
            {
                // Gives the largest IfAndLoopNestLevel among registered block starts, or 0 when
                // there are none. The value is only as current as the last UpdateNestLevelInfo
                // run. For example, when that run starts at 0, an If inside a Loop gives the Loop
                // start 1 and the If start 2, so the depth is 2.
                var selects = IdDictionary.Values.Where(item => item is BlockStartModel);
                if (selects.Count() > 0)
                    return selects.Max(item => (item as BlockStartModel).IfAndLoopNestLevel);
                return 0;
            }
        }
        [XmlIgnore]
        public int SelectNestDepth
        {
            get
            {
                // Gives the largest SelectNestLevel among registered block starts, or 0 when there
                // are none; each enclosing Select block adds 1.
                var selects = IdDictionary.Values.Where(item => item is BlockStartModel);
                if (selects.Count() > 0)
                    return selects.Max(item => (item as BlockStartModel).SelectNestLevel);
                return 0;
            }
        }

        /// <summary>
        /// Maps every registered id to its item, including block items, their start and end items,
        /// and sequence edge items. It is filled through RegisterId and is kept in sorted id order.
        /// </summary>
        [XmlIgnore]
        public SortedDictionary<int, ItemModelBase> IdDictionary { get { return _idDictionary; } protected set { _idDictionary = value; } }
        /// <summary>
        /// Maps an id to the sequence that directly contains the item. Edge items map to their own
        /// sequence, and a block item maps to the sequence it sits in. The root block and its start
        /// and end items are not entered.
        /// </summary>
        [XmlIgnore]
        public SortedDictionary<int, ItemSequenceModel> SequenceDictionary { get { return _seqDictionary; } protected set { _seqDictionary = value; } }

        private SortedDictionary<int, ItemModelBase> _idDictionary;
        private SortedDictionary<int, ItemSequenceModel> _seqDictionary;


        /// <summary>
        /// Raises a property change through SetProperty, so bound views can react when the diagram
        /// becomes modified or is cleared after a save.
        /// </summary>
        [XmlIgnore]
        public virtual bool IsModified { get { return _isModified; } set { SetProperty<bool>(ref _isModified, value); } }
        protected bool _isModified;
        /// <summary>
        /// Checks only the root and its two edges; it says nothing about whether the lookup tables
        /// have been built.
        /// </summary>
        [XmlIgnore]
        public bool IsValidModel => ProgramBlock != null &&
                                    ProgramBlock.blockStartItem != null &&
                                    ProgramBlock.blockEndItem != null;

        #endregion

        #region Contstructor

        /// <summary>
        /// Starts with empty tables and no root, so IsValidModel is false until ProgramBlock is
        /// set.
        /// </summary>
        public DiagramModelBase()
        {
            _idDictionary = new SortedDictionary<int, ItemModelBase>();   // id -> item

            _seqDictionary = new SortedDictionary<int, ItemSequenceModel>();  // id -> sequence that contains the item

            _isModified = false;
        }



        #endregion


        #region Exposed methods

        /// <summary>
        /// Only forwards the item to its own RegisterId with IdDictionary; a null item is ignored.
        /// How ids are assigned is up to RegisterId.
        /// </summary>
        public void RegisterItem(ItemModelBase item)
        {
            if (item != null)
                item.RegisterId(IdDictionary);
            return;
        }

        /// <summary>
        /// SortedDictionary.Add throws on an id that is already present, so each item can be
        /// registered once between clears. Unlike RenewIDs, this method also maps a block's start
        /// and end ids to the sequence that holds the block.
        /// </summary>
        public void RegisterSequence(ItemModelBase item, ItemSequenceModel seq)
        {
            SequenceDictionary.Add(item.Id, seq);
            if (item is BlockItemModel)
            {
                var block = item as BlockItemModel;
                SequenceDictionary.Add(block.blockStartItem.Id, seq);
                SequenceDictionary.Add(block.blockEndItem.Id, seq);
            }
        }

        /// <summary>
        /// Holds breakpoints as routine number and item id pairs; MoveBreakPointToNextInRowCommon
        /// adds to it when it shifts a breakpoint.
        /// </summary>
        [XmlIgnore]
        public virtual BreakPointModel BreakPoints { get; set; }

        /// <summary>
        /// Accepts only a block start or block end item and returns null for anything else. It
        /// moves to the owning block through ParentNode, which RebuildReferences and RenewIDs set,
        /// and returns the ids of all items that ProgramNodeTraverser lists for that block, in the
        /// traverser's order.
        /// </summary>
        public List<int> GetItemIdList(ItemModelBase imb)
        {
            BlockItemModel bBlock;
            if (imb is BlockStartModel)
            {
                bBlock = (imb as BlockStartModel).ParentNode;
            }
            else if (imb is BlockEndModel)
            {
                bBlock = (imb as BlockEndModel).ParentNode;
            }
            else
            {
                return null;
            }

            var traverser = new ProgramNodeTraverser(bBlock);
            var allItems = traverser.ContainingItems;
            var containingItemsIdList = new List<int>();
            foreach (var item in allItems)
            {
                containingItemsIdList.Add(item.Id);
            }
            return containingItemsIdList;
        }
        /// <summary>
        /// Works the same way as GetItemIdList, but returns the items themselves as the traverser
        /// lists them.
        /// </summary>
        public List<ItemModelBase> GetItemList(ItemModelBase imb)
        {
            BlockItemModel bBlock;
            if (imb is BlockStartModel)
            {
                bBlock = (imb as BlockStartModel).ParentNode;
            }
            else if (imb is BlockEndModel)
            {
                bBlock = (imb as BlockEndModel).ParentNode;
            }
            else
            {
                return null;
            }
            var traverser = new ProgramNodeTraverser(bBlock);
            return traverser.ContainingItems;
        }


        // make sure this is called after Programblock is loaded
        public virtual void RebuildReferences()
        {
            // main id dictionary -- mapping id to items
            if (IdDictionary != null)
            {
                IdDictionary.Clear();
            }
            else
            {
                IdDictionary = new SortedDictionary<int, ItemModelBase>();
            }
            // first rebuild the sequence dictionary inside Program Block

            var seqentryPoint = SequenceDictionary ??
                                (SequenceDictionary = new SortedDictionary<int, ItemSequenceModel>());

            // Both tables are cleared before the walk because the RenewIDs overloads use Add,
            // which throws on an id left from an earlier build.
            seqentryPoint.Clear();
            // The root block and its start and end items go into IdDictionary only;
            // SequenceDictionary entries begin with the edge items of the root's first branch.
            RegisterItem(ProgramBlock);
            RegisterItem(ProgramBlock.blockStartItem);
            // These ParentNode links are what GetItemIdList, GetParentBlockID and GetSelfBlockID
            // follow from an edge item back to its block.
            ProgramBlock.blockStartItem.ParentNode = ProgramBlock;
            RegisterItem(ProgramBlock.blockEndItem);
            ProgramBlock.blockEndItem.ParentNode = ProgramBlock;
            // Only branch[0] of the root is walked and registered here.
            var seq = ProgramBlock.branch[0];

            if (seq == null)
            {
                LOG.Fatal("Illegal branch structure, branch[0] in Program is null");
                throw new Exception("illegal structure");
            }
            // The first and last elements of every sequence must be edge markers. Linking them to
            // the root's start and end items through BlockEdgeItem is what GetNextInSequence and
            // GetParentBlockID later follow.
            var seqStart = seq.ElementAt(0) as ItemSequenceEdgeItemModel;
            var seqEnd = seq.Last() as ItemSequenceEdgeItemModel;
            if (seqStart == null || seqEnd == null)
            {
                LOG.Fatal(string.Format("Program reloading failed due to sequence illegal start/end item, start type = {0} end type = {1}", seq.ElementAt(0).GetType().Name, seq.Last().GetType().Name));
                throw new Exception("illegal structure");
            }
            RegisterItem(seqStart);
            RegisterItem(seqEnd);

            seqStart.BlockEdgeItem = ProgramBlock.blockStartItem;
            seqEnd.BlockEdgeItem = ProgramBlock.blockEndItem;

            SequenceDictionary.Add(seqStart.Id, seq);
            SequenceDictionary.Add(seqEnd.Id, seq);

            // Given an ItemSequenceModel, this binds to the more specific overload, which skips
            // index 0 and the last index because those edge items were registered just above.
            RenewIDs(seq);  // recursive call from block start
        }



        /// <summary>
        /// Registers every element of the list, including its first and last, and does not put the
        /// listed elements themselves into SequenceDictionary. For each block it registers the
        /// start and end items and links them to the block, then handles each branch: the leading
        /// edge links to the block start, the trailing edge links to the block end, both edges are
        /// mapped to that branch, and the branch's inner items are handled by the sequence
        /// overload.
        /// </summary>
        public void RenewIDs(IEnumerable<ItemModelBase> list, bool RenewGUID = false)
        {
            foreach (var item in list)
            {
                if (!(item is BlockItemModel))
                {
                    item.RegisterId(IdDictionary, RenewGUID);
                }
                else
                {
                    // The block item itself is registered without RenewGUID, while its start, end
                    // and edge items receive the flag.
                    item.RegisterId(IdDictionary);
                    BlockStartModel bsItem = (item as BlockItemModel).blockStartItem;
                    bsItem.RegisterId(IdDictionary, RenewGUID);
                    bsItem.ParentNode = item as BlockItemModel;
                    BlockEndModel beItem = (item as BlockItemModel).blockEndItem;
                    beItem.RegisterId(IdDictionary, RenewGUID);
                    beItem.ParentNode = item as BlockItemModel;
                    foreach (var seq in ((item as BlockItemModel).branch))
                    {
                        // A branch that does not begin and end with an edge marker is logged as
                        // fatal and throws, and the tables stay partly filled.
                        var tmp = seq[0] as ItemSequenceEdgeItemModel;
                        if (tmp == null)
                        {
                            LOG.Fatal(string.Format("sequence edge is supposed to be ItemSequenceEdgeItemModel, but actually {0}", seq[0].GetType().Name));
                            throw new Exception(string.Format("sequence edge is supposed to be ItemSequenceEdgeItemModel, but actually {0}", seq[0].GetType().Name));
                        }
                        tmp.RegisterId(IdDictionary, RenewGUID);
                        tmp.BlockEdgeItem = bsItem;
                        SequenceDictionary.Add(tmp.Id, seq);

                        tmp = seq.Last() as ItemSequenceEdgeItemModel;
                        if (tmp == null)
                        {
                            LOG.Fatal(string.Format("sequence edge is supposed to be ItemSequenceEdgeItemModel, but actually {0}", seq.Last().GetType().Name));
                            throw new Exception(string.Format("sequence edge is supposed to be ItemSequenceEdgeItemModel, but actually {0}", seq.Last().GetType().Name));
                        }
                        tmp.RegisterId(IdDictionary, RenewGUID);
                        tmp.BlockEdgeItem = beItem;
                        SequenceDictionary.Add(tmp.Id, seq);

                        RenewIDs(seq, RenewGUID);
                    }
                }
            }
        }

        /// <summary>
        /// Visits only indices 1 through Count-2, because the caller registers the two edge items.
        /// For example, for [edge, A, block B, edge], Count is 4, so i runs over 1 and 2. A is
        /// registered and mapped to seq. B, its start and its end are registered, with ParentNode
        /// set to B, and B is mapped to seq. Then each of B's branches gets its edges registered
        /// and mapped to that branch, and the method recurses into it.
        /// </summary>
        public void RenewIDs(ItemSequenceModel seq, bool RenewGUID = false)
        {
            for (var i = 1; i < seq.Count() - 1; i++)
            {
                if (!(seq[i] is BlockItemModel))
                {
                    seq[i].RegisterId(IdDictionary, RenewGUID);
                    SequenceDictionary.Add(seq[i].Id, seq);
                }
                else
                {
                    seq[i].RegisterId(IdDictionary, RenewGUID);
                    BlockStartModel bsItem = (seq[i] as BlockItemModel).blockStartItem;
                    bsItem.RegisterId(IdDictionary, RenewGUID);
                    bsItem.ParentNode = seq[i] as BlockItemModel;
                    BlockEndModel beItem = (seq[i] as BlockItemModel).blockEndItem;
                    beItem.RegisterId(IdDictionary, RenewGUID);
                    beItem.ParentNode = seq[i] as BlockItemModel;
                    // Only the block id is mapped here; its start and end items are not, so
                    // GetParentBlockID and GetSelfBlockID reach the block through ParentNode.
                    SequenceDictionary.Add(seq[i].Id, seq);

                    // Each element of branch is a child sequence, even though the loop variable is
                    // called item.
                    foreach (var item in ((seq[i] as BlockItemModel).branch))
                    {
                        if (!(item[0] is ItemSequenceEdgeItemModel))
                        {
                            var msg = string.Format("sequence[0] is {0}", item[0].GetType().Name);
                            LOG.Fatal(msg);
                            throw new Exception(msg);
                        }
                        var tmp = item[0] as ItemSequenceEdgeItemModel;
                        tmp.RegisterId(IdDictionary, RenewGUID);
                        tmp.BlockEdgeItem = bsItem;
                        SequenceDictionary.Add(tmp.Id, item);


                        if (!(item.Last() is ItemSequenceEdgeItemModel))
                        { 	
                            var msg = string.Format("sequence.Last() is {0}", item.Last().GetType().Name);
                            LOG.Fatal(msg);
                            throw new Exception(msg);
                        }
                        tmp = item.Last() as ItemSequenceEdgeItemModel;
                        tmp.RegisterId(IdDictionary, RenewGUID);
                        tmp.BlockEdgeItem = beItem;
                        SequenceDictionary.Add(tmp.Id, item);

                        RenewIDs(item, RenewGUID);
                    }
                }
            }
        }


        #endregion
        #region serialization
        /// <summary>
        /// Builds a new serializer on every call, rooted at ProgramModel. The listed item and
        /// property types are passed as extra types so that derived instances stored in base-typed
        /// members can be written and read.
        /// </summary>
        public static XmlSerializer GetDiagramModelBaseXMLSerializer()
        {
            return new XmlSerializer(typeof(ProgramModel),
                new[]
                {
                typeof(ItemSequenceEdgeItemModel),
                typeof(OrdinaryItemModel),
                typeof(ItemModelBase),
                typeof(BlockItemModel),
                typeof(BlockStartModel),
                typeof(BlockEndModel),
                typeof(ConditionalJumpItemModel),
                typeof(PropertyData),
                typeof(Collection<PropertyData>)
                });
        }
        /// <summary>
        /// Stores only the version, the controller type and the root block. The lookup tables,
        /// breakpoints, ProgramId and IsModified are not stored, so RebuildReferences has to run
        /// after deserializing. The raw _version field is written, so a version that was never read
        /// is stored as null.
        /// </summary>
        public virtual void GetObjectData(
            SerializationInfo info, StreamingContext context)
        {

            info.AddValue("_version", _version);
            info.AddValue("_controllerType", _controllerType);
            info.AddValue("_programBlock", _programBlock);

        }

        /// <summary>
        /// This constructor does not chain to the parameterless one, so both lookup tables start
        /// null; RebuildReferences handles that case by creating new tables.
        /// </summary>
        public DiagramModelBase(SerializationInfo info, StreamingContext context)
        {
            _version = (string)info.GetValue("_version", typeof(string));
            _controllerType = (byte?)info.GetValue("_controllerType", typeof(byte?));
            _programBlock = (BlockItemModel)info.GetValue("_programBlock", typeof(BlockItemModel));
        }

        #endregion

        #region Others (move to bindable base??)
        /// <summary>
        /// clear up after saving programs in the editor
        /// For Program, only IsModified clear up. Sub modes clear up also check subroutineRegisterd flag
        /// </summary>
        public virtual void ClearingUpAfterSave()
        {
            // just clear out IsModified flag
            IsModified = false;
        }
        #endregion

        // move from UndoAndCopyOut accessor .. seems diff place
        internal int? IncompletedPropertyPrgNo { get { return _incompletedPropertyPrgNo; } set { SetProperty(ref _incompletedPropertyPrgNo, value); } }
        private int? _incompletedPropertyPrgNo;
        // 一つのProgram Diagramに対して1つこのオブジェクトをUNDOで使用
        // モデルに持たせる。
        // register to undo Manager and unregister this when Undo mode is captured-off
        [XmlIgnore]
        public UndoManager _UndoManager { get; set; }


        // Program branch registration to undo manager
        public void RegisterBranchForUndo()
        {
            // With no root, nothing is registered; otherwise the current _UndoManager is passed
            // along as it is, even if it is null.
            if (ProgramBlock != null)
            {
                ProgramBlock.RegisterBranchForUndo(_UndoManager);
            }
            return;
        }
        
        ////
        /// BlockNest level and Grid size part
        /// 


        public void UpdateNestLevelInfo(ItemSequenceModel seq, int currentIfLoopNestLevel, int currentSelectNestLevel)
        {
            // The levels are stored on the block start that the sequence's leading edge points to,
            // so every block's start holds the levels of its branches. If the leading element is
            // not an edge pointing to a block start, the method logs and returns without
            // descending.
            BlockStartModel block = null;
            if (seq[0] is ItemSequenceEdgeItemModel &&
                (seq[0] as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockStartModel)
            {
                block = (seq[0] as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel;
            }
            else
            {
                LOG.Fatal(string.Format("nest level update failed. seq[0] in seq ({0}) is not ItemSequenceEdgeItemModel, or BlockEdgeItem{1} is not BlockStartModel",
                    seq, (seq[0] as ItemSequenceEdgeItemModel)?.BlockEdgeItem));
                return;
            }
            block.IfAndLoopNestLevel = currentIfLoopNestLevel;
            block.SelectNestLevel = currentSelectNestLevel;

            // Only inner items are visited. A Select adds 1 to the select level for all of its
            // branches, an If adds 1 to the if/loop level for branches 0 and 1, and a Loop does
            // the same for branch 0. Other block types are not descended into. Each branch call
            // writes to the same block start, so an If start receives identical values twice.
            for (var i = 1; i < seq.Count - 1; i++)
            {
                if (seq[i] is BlockItemModel)
                {
                    var subBlock = seq[i] as BlockItemModel;
                    if (subBlock.BlockType == BlockItemModel.BlockTypes.SelectBlock)
                    {
                        for (var ib = 0; ib < subBlock.branch.Count; ib++)
                            UpdateNestLevelInfo(subBlock.branch[ib], currentIfLoopNestLevel, currentSelectNestLevel + 1);
                    }
                    else if (subBlock.BlockType == BlockItemModel.BlockTypes.IfBlock)
                    {
                        UpdateNestLevelInfo(subBlock.branch[0], currentIfLoopNestLevel + 1, currentSelectNestLevel);
                        UpdateNestLevelInfo(subBlock.branch[1], currentIfLoopNestLevel + 1, currentSelectNestLevel);
                    }
                    else if(subBlock.BlockType == BlockItemModel.BlockTypes.LoopBlock)
                    {
                        UpdateNestLevelInfo(subBlock.branch[0], currentIfLoopNestLevel + 1, currentSelectNestLevel);
                    }
                }
            }

        }


        public void UpdateGridCoordinate()
        {
            // Layout starts from the root's X and Y, so those must hold the wanted origin before
            // this call.
            CalculateBlockHeightAndWidth(ProgramBlock);
        }
        public void UpdateGridCoordinate(BlockItemModel bItem)
        {
            CalculateBlockHeightAndWidth(bItem);
        }


        /// <summary>
        /// Places the sequence's inner items in one column at x, stacking them downward, and
        /// returns the width and height in grid cells; both are also stored on the leading edge
        /// item. Height adds up the ordinary, user-defined, block and jump items, and any other
        /// category only shifts the positions of the items after it. Width is at least 1 and grows
        /// with nested blocks and jump lanes. The trailing edge receives X only.
        /// </summary>
        protected Tuple<int, int> UpdateWidthAndHeight(ItemSequenceModel seq, int x, int y)
        {
            // recusrive call to calculate width and height of ItemSequence 

            // return value), 1st item is width of sequence, 2nd item is height

            var w = 1;
            int h = 0;
            var hasThenRoute = false;
            var hasLeaveRoute = false;
            (seq[0]).X = x;
            (seq[0]).Y = y;
            ((seq.Last())).X = x;
            for (var i = 1; i < seq.Count - 1; i++)
            {
                seq[i].X = x;
                if (i == 1)
                {
                    // The first inner item shares the leading edge's row, so the edge does not
                    // take a row of its own.
                    seq[1].Y = seq[0].Y;
                }
                else
                {
                    // same as particular y + block height 
                    seq[i].Y = seq[i - 1].Height + seq[i - 1].Y;
                }
                switch (seq[i].ItemCategory)
                {
                    case ItemModelBase.ItemCategories.Ordinary:
                    case ItemModelBase.ItemCategories.UserDefinedItem:
                        h += (seq[i]).Height;
                        break;
                    case ItemModelBase.ItemCategories.Block:
                        if (seq[i] is BlockItemModel)
                        {
                            // The nested block is laid out first, at the X and Y just assigned, so
                            // that its Height and Width are current before they are added here.
                            CalculateBlockHeightAndWidth(seq[i] as BlockItemModel);
                            h += (seq[i]).Height;
                            if (seq[i].Width > w) w = seq[i].Width;
                        }
                        else
                        {
                            LOG.Fatal(string.Format("seq[i] is supposed to be a BlockItemModel, but acutllay it was {0}", seq[i].GetType().Name));
                        }
                        break;
                    case ItemModelBase.ItemCategories.ConditionalJump:
                        if (seq[i] is ConditionalJumpItemModel)
                        {
                            if ((seq[i] as ConditionalJumpItemModel).JumpType == ConditionalJumpItemModel.JumpItemTypes.Iterate)
                                hasThenRoute = true;
                            else
                                hasLeaveRoute = true;
                            h += (seq[i]).Height;
                        }
                        else
                        {
                            LOG.Fatal(string.Format("seq[i] is supposed to be a BlockItemModel, but acutllay it was {0}", seq[i].GetType().Name));
                        }
                        break;
                }
            }

            // Scans downward. hasThen starts at 1 and tracks the widest item above, and each
            // Iterate jump receives hasThen + 1 as its width, which puts its lane to the right of
            // everything above it. For example, with [A width 1, block width 3, Iterate J],
            // hasThen becomes 3, so J.Width is 4 and w becomes 4. Because hasThen never shrinks,
            // the last Iterate jump sets the largest max.
            if (hasThenRoute)
            {
                var hasThen = 1;
                var max = 1;
                for (var i = 1; i < seq.Count - 1; i++)
                {
                    if (seq[i] is ConditionalJumpItemModel && ((seq[i] as ConditionalJumpItemModel).JumpType == ConditionalJumpItemModel.JumpItemTypes.Iterate))
                    {
                        seq[i].Width = max = hasThen + 1;
                        continue;
                    }
                    if (seq[i] is ConditionalJumpItemModel &&
                        (seq[i] as ConditionalJumpItemModel).JumpType == ConditionalJumpItemModel.JumpItemTypes.Leave)
                        continue;

                    if (hasThen < seq[i].Width) hasThen = seq[i].Width;
                }
                if (w < max) w = max;
            }

            // Scans upward from the last inner item, so each Leave jump is one wider than the
            // widest item below it. For example, with [Leave L, block width 2, A width 1], the
            // scan passes A (1) and the block (2), then sets L.Width to 3 and w to 3.
            if (hasLeaveRoute)
            {
                var hasLeave = 1;
                var max = 1;
                for (var i = seq.Count - 2; i > 0; i--)
                {
                    if (seq[i] is ConditionalJumpItemModel && 
                        ((seq[i] as ConditionalJumpItemModel).JumpType == ConditionalJumpItemModel.JumpItemTypes.Leave) )
                    {
                        seq[i].Width = max = hasLeave + 1;
                        continue;
                    }
                    if (seq[i] is ConditionalJumpItemModel && (seq[i] as ConditionalJumpItemModel).JumpType == ConditionalJumpItemModel.JumpItemTypes.Iterate)
                        continue;

                    if (hasLeave < seq[i].Width) hasLeave = seq[i].Width;

                }
                if (w < max) w = max;
            }
            // CalculateBlockHeightAndWidth reads this width from the leading edge to place the
            // next branch.
            seq[0].Width = w;
            seq[0].Height = h;

            return new Tuple<int, int>(w, h);
        }


        /// <summary>
        /// Puts the branches side by side, one row below the block start. Branch 0 starts at the
        /// block's X, and each later branch starts at the previous branch's X plus its width. The
        /// width is the sum of the branch widths, and the height is the tallest branch plus the
        /// start and end rows. For example, a block at (0,0) with branch widths 1 and 2 and heights
        /// 3 and 1 places branch 1 at x=1, gets Width 3 and Height 5, and puts the end item at Y=4.
        /// </summary>
        protected void CalculateBlockHeightAndWidth(BlockItemModel bItem)
        {
            // blockitemModelで意図するブロックサイズ（幅と高さ）を計算して修正する
            int maxh = 0;
            int sumw = 0;
            bItem.blockStartItem.X = bItem.X;
            bItem.blockStartItem.Y = bItem.Y;
            bItem.blockEndItem.X = bItem.X;

            for (var i = 0; i < bItem.branch.Count; i++)
            {
                // parameter y+1 -- x and y are coordinate for blockBegin element
                var calc = (i == 0)
                    ? UpdateWidthAndHeight(bItem.branch[i], bItem.X, bItem.Y + 1)
                    : UpdateWidthAndHeight(bItem.branch[i],
                        bItem.branch[i - 1][0].X + bItem.branch[i - 1][0].Width, bItem.Y + 1);


                sumw += calc.Item1;
                if (maxh < calc.Item2) maxh = calc.Item2; // maximal height maintenance
            }

            bItem.Width = sumw;
            bItem.Height = maxh + 2; // +2 for start / end item
            bItem.blockEndItem.Y = bItem.Y + maxh + 1;
        }


        /////
        ///  end of BLocf nestlevel and grid sier part
        /// 

        public virtual System.Collections.ObjectModel.Collection<Fenrorex.Sel.SelFunctionBlock.StepData> GenerateStepData(
            bool GenerateDictionary = false)
        {
            // The base diagram produces no step data and returns null, so callers must handle
            // null.
            return null;
        }

        public virtual int SelectedIncompletePropertyItem()
        {
            // The base diagram reports -1 here.
            return -1;
        }

        public virtual void RegisterAllItemsToManager()
        {
            // Forwards to the generic overload with this diagram.
            RegisterAllItemsToManager<DiagramModelBase>(this);
        }

        public virtual void RemoveAllItemsFromManager<T>()
        {
            // The type argument has no effect; the generic overload is called with
            // DiagramModelBase.
            RemoveAllItemsFromManager<DiagramModelBase>(this);
        }
        /// <summary>
        /// Creates a fresh ItemModelBaseHelper and records a usage under ProgramId for each item
        /// that ProgramNodeTraverser lists below the root. When the root or its start item is
        /// missing, it logs and returns false without recording anything.
        /// </summary>
        protected bool RegisterAllItemsToManager<T>(T diagram) where T : DiagramModelBase
        {
            if (diagram.ProgramBlock == null || diagram.ProgramBlock.blockStartItem == null)
            {
                LOG.Fatal(string.Format("ProgramBlock is empty(null) when tried to register to Management Object, Program ID = {0}", ProgramId));
                return false;
            }
            var mgrHelper = new ItemModelBaseHelper();

            var traverser = new ProgramNodeTraverser(diagram.ProgramBlock);
            foreach (var targetObject in traverser.ContainingItems)
            {
                mgrHelper.AddUsageInfo(targetObject, ProgramId);
            }

            return true;


        }


        //エディットエリアを使用する人は、エディットエリアの外へ移動するとき（タブをクリック、左上のメニューボタンをクリックなど）、
        //一旦、今のエディットエリアに対し、RemoveAllItemsFromManagerを実行して、エディットエリア上CMD中のPOU全てを解放する。
        //たとえば、エディットエリア上のPOU CMDが3だった場合、個数記録のDitionaryからPOU CMD 3を削減する。

        protected bool RemoveAllItemsFromManager<T>(T diagram) where T : DiagramModelBase
        {
            // Checks the passed diagram's root; the items below are then taken from this
            // instance's ProgramBlock and their usages deleted under ProgramId.
            if (diagram.ProgramBlock == null || diagram.ProgramBlock.blockStartItem == null)
            {
                LOG.Fatal(string.Format("ProgramBlock is empty(null) when tried to register to Management Object, Program ID = {0}", ProgramId));
                return false;
            }
            var mgrHelper = new ItemModelBaseHelper();

           var traverser = new ProgramNodeTraverser(ProgramBlock);
            foreach (var targetObject in traverser.ContainingItems)
            {
                 mgrHelper.DeleteUsageInfo(targetObject, ProgramId);
            }

            return true;

        }

        /// <summary>
        /// Get Parent nodeId of a node.
        /// </summary>
        /// <param name="nodeId">Node ID to search.</param>
        /// <returns>Parent node ID of a node.</returns>
        internal int GetParentBlockID(int nodeId)
        {
            // Returns the id of the block start that heads the sequence containing the item; a
            // start or end item is first replaced by its owning block. For example, item A in
            // branch 0 of an If maps to that branch, whose leading edge points to the If start, so
            // the If start's id is returned. Any missing link gives -1, and that includes the
            // root's own start and end, because the root block is not in SequenceDictionary.
            if (!IdDictionary.ContainsKey(nodeId)) return -1;
            var selectedItem = IdDictionary[nodeId];
            int sectionId;
            // start と endは親ノードのIDを使用します。
            if (!(selectedItem is BlockStartModel || selectedItem is BlockEndModel))
            {
                sectionId = selectedItem.Id;
            }
            else
            {
                BlockItemModel parentBlock;
                if (selectedItem is BlockStartModel)
                {
                    parentBlock = (selectedItem as BlockStartModel).ParentNode;
                }
                else
                {
                    parentBlock = (selectedItem as BlockEndModel).ParentNode;
                }
                if (parentBlock == null)
                {
                    LOG.Error("Block start not have block item model.");
                    return -1;
                }
                sectionId = parentBlock.Id;
            }
            if (!SequenceDictionary.ContainsKey(sectionId))
            {
                LOG.Error("Sequence dictionary is invalid.");
                return -1;
            }
            var eg = SequenceDictionary[sectionId].FirstOrDefault() as ItemSequenceEdgeItemModel;
            if (eg == null)
            {
                LOG.Error("Sequence first target is null.");
                return -1;
            }
            var blockItem = eg.BlockEdgeItem;
            if (blockItem == null)
            {
                LOG.Error("Parent item is null.");
                return -1;
            }
            return blockItem.Id;
        }

        /// <summary>
        /// Get Self nodeId of a node.
        /// </summary>
        /// <param name="nodeId">Node ID to search.</param>
        /// <returns>self node ID of a node.</returns>
        internal int GetSelfBlockID(int nodeId)
        {
            // Returns the item's own id, or the owning block's id for a start or end item, but
            // only when that id is in SequenceDictionary. Unknown ids, edge cases of the root, and
            // broken links give -1.
            if (!IdDictionary.ContainsKey(nodeId)) return -1;
            var selectedItem = IdDictionary[nodeId];
            int blockId;
            if (!(selectedItem is BlockStartModel || selectedItem is BlockEndModel))
            {
                blockId = selectedItem.Id;
            }
            else
            {
                BlockItemModel parentBlock;
                if (selectedItem is BlockStartModel)
                {
                    parentBlock = (selectedItem as BlockStartModel).ParentNode;
                }
                else
                {
                    parentBlock = (selectedItem as BlockEndModel).ParentNode;
                }
                if (parentBlock == null)
                {
                    LOG.Error("Block start not have block item model.");
                    return -1;
                }
                blockId = parentBlock.Id;
            }
            if (!SequenceDictionary.ContainsKey(blockId))
            {
                LOG.Error("Sequence dictionary is invalid.");
                return -1;
            }
            return blockId;
        }

        public enum SearchNextResultStatus
        {
            Success,
            AtTheEndOfSequence,
            Error
        }
        /// <summary>
        /// Index Count-2 is the last inner item, so the next item is the enclosing block's end,
        /// reached through the trailing edge's BlockEdgeItem. For example, in [edge, A, B, edge]
        /// with Count 4, A at index 1 yields B, and B at index 2 yields the end item. An item that
        /// is not in the sequence gives Error with a null result.
        /// </summary>
        protected virtual SearchNextResultStatus GetNextInSequence(ItemSequenceModel seq, ItemModelBase curItem, out ItemModelBase nextItem)
        {
            int index = seq.IndexOf(curItem);
            if (index < 0)
            {
                // nothing found
                nextItem = null;
                return SearchNextResultStatus.Error;
            }
            if (index == seq.Count - 1 - 1)
            {
                // at the end of sequence
                nextItem = (seq.Last() as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockEndModel;
                return SearchNextResultStatus.Success;
            }
            // not at the end
            nextItem = seq[index + 1];
            return SearchNextResultStatus.Success;

        }


        /// <summary>
        /// Finds what follows block curItem by climbing outward. If the block is not the last inner
        /// item, the next element in the same sequence is returned. If it is last, the block owning
        /// the sequence decides. For a root, subroutine or user-defined block, the trailing edge's
        /// end item is returned with AtTheEndOfSequence. For a Loop, the loop's start item is
        /// returned. For any other block type, the search repeats from that block. An unregistered
        /// or unfound block gives Error.
        /// </summary>
        protected virtual SearchNextResultStatus GetNextInAncestors<T>(
            T diagram, BlockItemModel curItem, out ItemModelBase foundResult)
            where T : DiagramModelBase
        {
            foundResult = null;
            ItemSequenceModel containingSeq;
            if (!diagram.SequenceDictionary.TryGetValue(curItem.Id, out containingSeq))
            {
                return SearchNextResultStatus.Error;
            }

            int curBlockIndex = containingSeq.IndexOf(curItem);
            if (curBlockIndex < 0)
            {
                return SearchNextResultStatus.Error;
            }
            if (curBlockIndex == containingSeq.Count - 1 - 1)
            {
                // parent block was at the end of parent sequence
                var ancestorBlock = ((containingSeq[0] as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel).ParentNode;
                switch (ancestorBlock.BlockType)
                {
                    case BlockItemModel.BlockTypes.ProgramBlock:
                    case BlockItemModel.BlockTypes.SubroutineBlock:
                    case BlockItemModel.BlockTypes.UserDefinedItem:
                        // root of diagram or subroutine, sub
                        foundResult = (containingSeq.Last() as ItemSequenceEdgeItemModel)?.BlockEdgeItem;
                        return SearchNextResultStatus.AtTheEndOfSequence;
                    case BlockItemModel.BlockTypes.LoopBlock:
                        // actually should not go here because loop is start--end sequence or goes to the upper one
                        // roop?? then move to loop Start
                        foundResult = ancestorBlock.blockStartItem;
                        return SearchNextResultStatus.Success;
                    default:
                        return GetNextInAncestors(diagram, ancestorBlock, out foundResult);
                }
            }
            else
            {
                // curblockIndex = 0 might be normally not possible because OrdinaryItem/ConditionalJumpItemModel
                // should not be sequence[0]; they should be within sequenceedgeitem[0] and sequenceedgeitem[last].
                // so, if curblockIndex == 0 it is an error
                if ((curBlockIndex != 0) && (curBlockIndex != containingSeq.Count - 1))
                {
                    foundResult = containingSeq[curBlockIndex + 1];
                    return SearchNextResultStatus.Success;
                }
                else
                {
                    return SearchNextResultStatus.Error;
                }
            }
        }




    }
}
