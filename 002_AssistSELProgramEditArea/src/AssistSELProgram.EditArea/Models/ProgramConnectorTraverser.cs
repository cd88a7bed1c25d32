/*
 * Turns the links between adjacent items of a diagram into a list of (from Id, to Id) pairs at
 * construction, then hands them out one at a time through GetNext. ExtractConnection walks each
 * sequence in order and recurses into nested blocks. It links into a block through the block's
 * start item and out of it through the block's end item. Conditional jumps add extra pairs with
 * both Ids negated, pointing at the enclosing block's start or end. ConnectorUtils reads a
 * connector's endpoints, using the logical ends for a divided connector.
 */
using EditArea;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EditArea.Models
{
    public class ProgramConnectorTraverser
    {

        /// <summary>
        /// Holds pairs in extraction order; sequential links use positive Ids and jump links use
        /// negated Ids.
        /// </summary>
        private List<Tuple<int, int>> list;

        private DiagramModelBase _program;

        /// <summary>
        /// The loop stops before the last element, so that element only appears as a target, and a
        /// sequence of zero or one items adds nothing. For example, [edge 1, ordinary 5,
        /// block(start 7, end 8), edge 2] yields (1,5), (5,7), the block's own branch pairs, then
        /// (8,2).
        /// </summary>
        private void ExtractConnection(ItemSequenceModel seq)
        {
            for (int i = 0; i < seq.Count - 1; i++)
            {
                if (seq[i] is OrdinaryItemModel || seq[i] is ItemSequenceEdgeItemModel || seq[i] is ConditionalJumpItemModel)
                {
                    if (seq[i + 1] is OrdinaryItemModel || seq[i + 1] is ItemSequenceEdgeItemModel || seq[i+1] is ConditionalJumpItemModel)
                    {
                        this.AddConnection(seq[i].Id, seq[i + 1].Id);
                    }
                    else if (seq[i + 1] is BlockItemModel)
                    {
                        // Entering a nested block links to its start item, not to the block object
                        // itself.
                        this.AddConnection(seq[i].Id, (seq[i + 1] as BlockItemModel).blockStartItem.Id);
                    }
                    else
                    {
                        // Unreachable
                        ProgramConnectorTraverser.LOG.Fatal( string.Format("コネクタの抽出中に想定外の構造 seq[i]{0} {1}", seq[i].Id, seq[i+1].Id));
                    }

                    // A jump has already been linked to its successor like any ordinary item
                    // above; here it gets one additional pair.
                    if (seq[i] is ConditionalJumpItemModel)
                    {
                        ConditionalJumpItemModel dd = seq[i] as ConditionalJumpItemModel;

                        // if ($Cond1) IsEnd() else EndProg();の表現
                        if (dd.JumpType == ConditionalJumpItemModel.JumpItemTypes.Iterate)
                        {
                            // ループアイテムからMlineBreakピンは開始図形aかeに出ている。ので、aかeからBマイナスの情報分出しておく必要がある。
                            if ((seq[0] is ItemSequenceEdgeItemModel) && ((seq[0] as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockStartModel))
                            {
                                // Iterate jumps point back to the start of the block that owns
                                // this sequence, found through its first element; jump 12 in a
                                // loop whose start is 3 gives (-12, -3).
                                BlockStartModel bitem = ((seq[0] as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockStartModel);
                                this.AddConnection(-dd.Id, -bitem.Id);
                            }
                        }
                        else
                        {
                            // Other jump types point forward to the end of the enclosing block,
                            // read from the last element; when that element is not an edge item
                            // over a BlockEndModel, no extra pair is added.
                            if (seq.Last() is ItemSequenceEdgeItemModel && (seq.Last() as ItemSequenceEdgeItemModel).BlockEdgeItem is BlockEndModel)
                            {
                                // 終端図形形図形に着地させる場合は、繋ぐ要素がいない。ので、されれたように値だけリストにためて、「こっちの事情」で
                                // 結合する
                                BlockEndModel eitem = ((seq.Last() as ItemSequenceEdgeItemModel).BlockEdgeItem as BlockEndModel);
                                this.AddConnection(-dd.Id, -eitem.Id);
                            }
                        }
                    }
                }
                else if (seq[i] is BlockItemModel)
                {
                    // Branches are processed before the link leaving the block, so a block's inner
                    // pairs come before its end-to-successor pair; recursion depth follows nesting
                    // depth.
                    BlockItemModel bitem = seq[i] as BlockItemModel;
                    for (int m = 0; m < bitem.branch.Count; m++)
                    {
                        ExtractConnection(bitem.branch[m]);
                    }

                    // seq[i + 1] always exists here because i stops at Count - 2.
                    if (seq[i + 1] is OrdinaryItemModel || seq[i + 1] is ItemSequenceEdgeItemModel || seq[i+1] is ConditionalJumpItemModel)
                    {
                        this.AddConnection(bitem.blockEndItem.Id, seq[i + 1].Id);
                    }
                    else if (seq[i+1] is BlockItemModel)
                    {
                        this.AddConnection(bitem.blockEndItem.Id, (seq[i + 1] as BlockItemModel).blockStartItem.Id);
                    }
                    else 
                    {
                        // Unreachable
                        ProgramConnectorTraverser.LOG.Fatal(string.Format("コネクタの抽出中に想定外の構造 seq[i]{0} {1}", seq[i].Id, seq[i + 1].Id));
                    }
                }
                else
                {
                    // Items of any other kind are only logged; no pair is added and the loop
                    // continues.
                    ProgramConnectorTraverser.LOG.Fatal( string.Format("コネクタの抽出中に想定外の構造 seq[i]{0} {1}", seq[i].Id, seq[i + 1].Id));
                }
            }
        }
        private void AddConnection(int from, int to)
        {
            list.Add(new Tuple<int, int>(from, to));
        }
        /// <summary>
        /// Starts at -1 because GetNext increments before reading.
        /// </summary>
        private int index = -1;
        protected static readonly ILog LOG = Common.Logger.GetLogger();
        /// <summary>
        /// Each single-model overload runs the same extraction on the first branch of ProgramBlock;
        /// they differ only in the parameter type.
        /// </summary>
        public ProgramConnectorTraverser(DiagramModelBase model)
        {
            this._program = model;
            list = new List<Tuple<int, int>>();
            this.ExtractConnection(model.ProgramBlock.branch[0]);
        }

        public ProgramConnectorTraverser(ProgramModel model)
        {
            this._program = model;
            list = new List<Tuple<int, int>>();
            this.ExtractConnection(model.ProgramBlock.branch[0]);
        }
        public ProgramConnectorTraverser(SubroutineModel model)
        {
            this._program = model;
            list = new List<Tuple<int, int>>();
            this.ExtractConnection(model.ProgramBlock.branch[0]);
        }
        public ProgramConnectorTraverser(UserDefinedItemModel model)
        {
            this._program = model;
            list = new List<Tuple<int, int>>();
            this.ExtractConnection(model.ProgramBlock.branch[0]);
        }
        /// <summary>
        /// These overloads extract every branch of the given block, but add no pair linking that
        /// block's own start or end to its neighbours.
        /// </summary>
        public ProgramConnectorTraverser(DiagramModelBase model, BlockItemModel bItem)
        {
            this._program = model;
            list = new List<Tuple<int, int>>();
            foreach (var i in bItem.branch)
            {
                this.ExtractConnection(i);
            }
        }
        public ProgramConnectorTraverser(ProgramModel model, BlockItemModel bItem)
        {
            this._program = model;
            list = new List<Tuple<int, int>>();
            foreach (var i in bItem.branch)
            {
                this.ExtractConnection(i);
            }
        }
        public ProgramConnectorTraverser(SubroutineModel model, BlockItemModel bItem)
        {
            this._program = model;
            list = new List<Tuple<int, int>>();
            foreach (var i in bItem.branch)
            {
                this.ExtractConnection(i);
            }
        }
        public ProgramConnectorTraverser(UserDefinedItemModel model, BlockItemModel bItem)
        {
            this._program = model;
            list = new List<Tuple<int, int>>();
            foreach (var i in bItem.branch)
            {
                this.ExtractConnection(i);
            }
        }

        private ProgramConnectorTraverser() { }

        /// <summary>
        /// Returns the pairs in order, then null on every later call; there is no reset, so a
        /// second pass needs a new traverser.
        /// </summary>
        public Tuple<int, int> GetNext()
        {
            if (this.index + 1 < this.list.Count)
            {
                return this.list.ElementAt(++this.index);

            }
            else
            {
                return null;
            }
        }
    }

    public static class ConnectorUtils
    {
        /// <summary>
        /// Both out values are always assigned; a DividedConnectorModel reports its logical
        /// endpoints instead of fromItem and toItem.
        /// </summary>
        public static void GetLogicalToAndFromId(ConnectorModel cm, out int from, out int to)
        {
            if (cm is DividedConnectorModel)
            {
                from = (cm as DividedConnectorModel).LogicalFrom.Id;
                to = (cm as DividedConnectorModel).LogicalTo.Id;
            }
            else
            {
                from = cm.fromItem.Id;
                to = cm.toItem.Id;
            }
        }
    }
}
