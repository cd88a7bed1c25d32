/*
 * Flattens a block tree into a depth-first list of items. Each block contributes its start item,
 * then the inner items of its branches in branch order, then its end item. While walking, it sets
 * the ParentNode of every start and end item to the block that owns it. Callers read the result
 * with GetNext or take the whole list from ContainingItems.
 */
using EditArea;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EditArea.Models
{
    public class ProgramNodeTraverser
    {
        private int _index;

        /// <summary>
        /// Returns the traverser's own list, not a copy, so changes made through it alter what
        /// GetNext returns.
        /// </summary>
        public List<ItemModelBase> ContainingItems
        {
            get
            {
                return this._list;
            }
        }

        private List<ItemModelBase> _list = new List<ItemModelBase>();

        protected static readonly ILog LOG = Common.Logger.GetLogger();

        /// <summary>
        /// 禁止
        /// </summary>
        private ProgramNodeTraverser()
        {

        }

        public ProgramNodeTraverser(DiagramModelBase program)
        {
            this.TraverseList(program.ProgramBlock);
        }
        public ProgramNodeTraverser(ProgramModel program)
        {
            this.TraverseList(program.ProgramBlock);
        }
        public ProgramNodeTraverser(SubroutineModel program)
        {
            this.TraverseList(program.ProgramBlock);
        }
        public ProgramNodeTraverser(UserDefinedItemModel program)
        {
            this.TraverseList(program.ProgramBlock);
        }
        public ProgramNodeTraverser(BlockItemModel block)
        {
            this.TraverseList(block);
        }

        /// <summary>
        /// For example, an If block whose branches are [x, a, y] and [x, b, y] gives start, a, b,
        /// end.
        /// </summary>
        private void TraverseList(BlockItemModel model)
        {
            this._list.Add(model.blockStartItem);
            model.blockStartItem.ParentNode = model; // DivideしたあとのModelをたどるので、この辺は辿り直してやらないと。

            switch (model.BlockType)
            {
                case BlockItemModel.BlockTypes.IfBlock:
                    // An If block is expected to have at least two branches; fewer throws
                    // ArgumentOutOfRangeException, and any branches beyond two are skipped.
                    this.TraverseSequence(model.branch[0]); // 1つ目は実行枝
                    this.TraverseSequence(model.branch[1]); // 2つめはElse枝
                    break;
                case BlockItemModel.BlockTypes.SelectBlock:
                    for (int i = 0; i < model.branch.Count; i++)
                    {
                        this.TraverseSequence(model.branch[i]);
                    }
                    break;
                case BlockItemModel.BlockTypes.ProgramBlock:
                case BlockItemModel.BlockTypes.LoopBlock:
                case BlockItemModel.BlockTypes.SubroutineBlock:
                case BlockItemModel.BlockTypes.UserDefinedItem: 
                    this.TraverseSequence(model.branch[0]); // 枝は1つだけ
                    break;
                default:
                    // Any other block type aborts the whole traversal with
                    // NotImplementedException.
                    throw new NotImplementedException($"Unknown BlockType: {model.BlockType}");
            }
            this._list.Add(model.blockEndItem);
            model.blockEndItem.ParentNode = model;
        }

        private void TraverseSequence(ItemSequenceModel seq)
        {
            // Starts at 1 and stops before the last element, so the first and last element of
            // every sequence are never added; a sequence of fewer than three items contributes
            // nothing.
            for (int i = 1; i < seq.Count - 1; i++)
            {
                if (seq[i] is BlockItemModel)
                {
                    BlockItemModel mm = seq[i] as BlockItemModel;
                    if (mm != null)
                    {
                        this.TraverseList(mm);
                    }
                    else
                    {
                        ProgramNodeTraverser.LOG.Fatal( string.Format("seq[i] in TraverseSequence is casted to null while class check says it is BlockItemModel i={0}, seq[i]={1}", i, seq[i] ));
                    }
                }
                else
                {
                    this._list.Add(seq[i]);
                }
            }
         }

        /// <summary>
        /// _index starts at 0 and is incremented after each read, so items come in list order and
        /// null is returned once the end is reached; there is no reset.
        /// </summary>
        public ItemModelBase GetNext()
        {
            if (this._index < this._list.Count)
            {
                return this._list.ElementAt(this._index++);
            }
            else
            {
                return null;
            }
        }
    }
}
