/*
 * Flattens a ProgramModel's block tree into one ordered list of StepData steps: the main program
 * block first, under routine id 0, then each subroutine that has at least one inner item, under
 * its ProgramId. TraverseList dispatches on block type to per-kind walkers. Each walker calls
 * PropertyToProgram on start, end or plain items and appends their StepDataList to the shared
 * _result, while TraverseSequence walks a branch's items and recurses back into TraverseList. When
 * dictionaries are requested, each append also records 1-based step ranges per (routine, item)
 * pair. After all traversal, GenerateTranslateDic maps every step number to a target that skips
 * comment lines.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Fenrorex.Sel.Common;
using Fenrorex.Sel.Data;
using Fenrorex.Sel.DataMgmt;
using Fenrorex.Sel.Property;
using Fenrorex.Sel.SelFunctionBlock;
using log4net;

namespace EditArea.Models
{
    /// <summary>
    /// All work happens in the constructor; ContainingItems and the public dictionaries are final
    /// once it returns.
    /// </summary>
    public class StepDataGenerator
    {
        /// <summary>
        /// Controls dictionary recording during traversal; TraverseListUserDefinedItem clears it
        /// for a while, so mid-run it can differ from the constructor argument.
        /// </summary>
        private bool GenerateDictionaries;
        protected static readonly ILog LOG = Fenrorex.Sel.Common.Logger.GetLogger();

        /// <summary>
        /// Keys are only the last 1-based step number of each recorded chunk, so steps inside a
        /// chunk have no key of their own.
        /// </summary>
        public SortedDictionary<int, RoutineAndItem>
            StepNumToItemIdDictionary;   // given step number, what's the Instance ID of the block that owns this step

        /// <summary>
        /// Keyed by the first 1-based step number of each chunk, while StepNumToItemIdDictionary is
        /// keyed by the last.
        /// </summary>
        public SortedDictionary<int, RoutineAndItem>
            FirstStepNumToItemIdDictionary; // given step number, what's the Instance ID of the block that owns this step

        /// <summary>
        /// Both this and ItemIdToFirstStepNumDictionary hold -1 for an item that produced no steps.
        /// </summary>
        public SortedDictionary<RoutineAndItem, int>
            ItemIdToLastStepNumDictionary;  // step number of laststep knowing block instance id

        public SortedDictionary<RoutineAndItem, int> ItemIdToFirstStepNumDictionary;
        // step number of firststep of the corresponding step knowing block instance id
        public SortedDictionary<int, int> FirstStepTranslateDic;

        int ignoreLines = 0;

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public Collection<StepData> ContainingItems
        {
            get
            {
                return _result;
            }
        }


        private Collection<StepData> _result = new Collection<StepData>();

        private StepDataGenerator() { }
        /// <summary>
        /// The dictionaries stay null unless _generateDictionaries is true, so callers must check
        /// before reading them.
        /// </summary>
        public StepDataGenerator(ProgramModel program, bool _generateDictionaries = false)
        {
            GenerateDictionaries = _generateDictionaries;
            if (_generateDictionaries)
            {
                StepNumToItemIdDictionary = new SortedDictionary<int, RoutineAndItem>();
                FirstStepNumToItemIdDictionary = new SortedDictionary<int, RoutineAndItem>();
                ItemIdToLastStepNumDictionary = new SortedDictionary<RoutineAndItem, int>(new BreakPointComparer());
                ItemIdToFirstStepNumDictionary = new SortedDictionary<RoutineAndItem, int>(new BreakPointComparer());
                FirstStepTranslateDic = new SortedDictionary<int, int>();
            }
            TraverseList(program.ProgramBlock, 0);
            foreach (var subroutine in program.Subroutines)
            {
                // TraverseSequence never emits the first and last entries of a sequence, so a
                // first branch of two or fewer entries yields no body steps and the whole
                // subroutine, preamble and postamble included, is skipped.
                if (subroutine.ProgramBlock != null && subroutine.ProgramBlock.branch != null &&
                    subroutine.ProgramBlock.branch[0].Count > 2)
                {
                    TraverseSubroutineBlock(subroutine.ProgramBlock, subroutine.ProgramId);
                }
            }

            if (_generateDictionaries)
            {
                // Runs last because it needs the complete step list.
                GenerateTranslateDic(_result);
            }
        }

        /// <summary>
        /// Walks the steps with i as a 0-based index, but keys are 1-based. A non-comment step maps
        /// to itself, and a comment maps forward past its run of comments. For example, with steps
        /// A, comment, comment, B, the result is 1→1, 2→4, 3→4, 4→4. If B's Command were BGSR, both
        /// comments would map to 3 instead.
        /// </summary>
        private void GenerateTranslateDic(Collection<StepData> stepCollection)
        {
            int i = 0;
            while (i < stepCollection.Count)
            {
                if (!stepCollection[i].IsLineComment)
                {
                    i++;
                    FirstStepTranslateDic.Add(i, i);
                }
                else
                {
                    // After the increment, i is both the comment's 1-based number and the 0-based
                    // index of the following step, so the scan for the next non-comment step
                    // starts there.
                    var j = ++i;
                    while (j < stepCollection.Count() && stepCollection[j].IsLineComment)
                    {
                        j++;
                    }
                    if (j >= stepCollection.Count())
                    {
                        // A run of comments that reaches the end of the list maps to the last
                        // step.
                        FirstStepTranslateDic.Add(i, stepCollection.Count());
                    }
                    else if (stepCollection[j].Command == "BGSR")
                    {
                        // Before a BGSR step the target is j, the 1-based number of the last
                        // comment in the run, not the BGSR step itself.
                        FirstStepTranslateDic.Add(i, j);
                    }
                    else
                    {
                        // Otherwise the target is j + 1, the 1-based number of the first
                        // non-comment step after the run.
                        FirstStepTranslateDic.Add(i, j + 1);
                    }
                }
            }
        }

        /// <summary>
        /// subrId is the routine id recorded for every step below. The ProgramBlock case ignores it
        /// and uses 0, and any other block type throws NotImplementedException.
        /// </summary>
        private void TraverseList(BlockItemModel model, int subrId)
        {
            switch (model.BlockType)
            {
                case BlockItemModel.BlockTypes.IfBlock:
                    TraverseListIfBlock(model, subrId);
                    break;
                case BlockItemModel.BlockTypes.SelectBlock:
                    TraverseListSelectBlock(model, subrId);
                    break;
                case BlockItemModel.BlockTypes.LoopBlock:
                    TraverseListLoopBlock(model, subrId);
                    break;
                case BlockItemModel.BlockTypes.ProgramBlock:
                    TraverseListProgramBlock(model);
                    break;
                case BlockItemModel.BlockTypes.UserDefinedItem:
                    TraverseListUserDefinedItem(model, model.Id, subrId);
                    break;
                case BlockItemModel.BlockTypes.SubroutineBlock:
                    TraverseSubroutineBlock(model, subrId);
                    break;
                default:
                    throw new NotImplementedException(string.Format("Unknown BlockType: {0}", model.BlockType));
            }
        }

        /// <summary>
        /// count is _result.Count before the item's steps were appended, so the chunk spans steps
        /// count + 1 through _result.Count. For example, count 4 with three new steps gives first 5
        /// and last 7. With no new steps both item entries become -1 and no step-keyed entry is
        /// written. Indexer assignment overwrites any earlier value for the same key.
        /// </summary>
        private void UpdateDictionaries(int count, RoutineAndItem item)
        {
            if (count == _result.Count)
            {
                ItemIdToFirstStepNumDictionary[item] = -1;
                ItemIdToLastStepNumDictionary[item] = -1;
            }
            else
            {
                ItemIdToFirstStepNumDictionary[item] = count + 1;
                ItemIdToLastStepNumDictionary[item] = _result.Count;
                StepNumToItemIdDictionary[_result.Count] = item;
                FirstStepNumToItemIdDictionary[count + 1] = item;
            }
        }

        /// <summary>
        /// origIndx is only meaningful when recording; it captures the list length before the chunk
        /// is added.
        /// </summary>
        private void AddrangeAndUpdateDictionaries(Collection<StepData> stepDataChunk, int routineId, int itemId)
        {
            int origIndx = 0;
            if (GenerateDictionaries)
            {
                origIndx = _result.Count;
            }
            _result.AddRange(stepDataChunk);
            if (GenerateDictionaries)
            {
                UpdateDictionaries(origIndx, new RoutineAndItem(routineId, itemId));
            }
        }

        private void TraverseSubroutineBlock(BlockItemModel model, int subroutineId)
        {
            // Preamble and postamble add nothing when their item has no instance.
            var programPre = subroutinePreamble(model.blockStartItem, subroutineId);
            if (programPre != null)
            {
                AddrangeAndUpdateDictionaries(programPre, subroutineId, model.blockStartItem.Id);
            }
            TraverseSequence(model.branch[0], subroutineId);
            var programPost = subroutinePostAmble(model.blockEndItem, subroutineId);
            if (programPost != null)
            {
                AddrangeAndUpdateDictionaries(programPost, subroutineId, model.blockEndItem.Id);
            }
        }

        /// <summary>
        /// Recording is paused while the body is traversed, so the whole body is recorded once, as
        /// a single chunk under userItemInstanceId; this includes nested blocks and nested
        /// user-defined items. Restoring the saved value rather than forcing true keeps an outer
        /// pause in effect for user-defined items nested inside another.
        /// </summary>
        private void TraverseListUserDefinedItem(BlockItemModel model, int userItemInstanceId, int subrId)
        {
            var count = _result.Count;
            var temp = GenerateDictionaries;
            GenerateDictionaries = false; // don't update programToItem dictionaries
            TraverseSequence(model.branch[0], subrId);
            GenerateDictionaries = temp;
            if (GenerateDictionaries)
            {
                UpdateDictionaries(count, new RoutineAndItem(subrId, userItemInstanceId));
            }
        }

        /// <summary>
        /// Main program steps always use routine id 0. programPostAmble returns null, so no end
        /// steps follow the body.
        /// </summary>
        private void TraverseListProgramBlock(BlockItemModel model)
        {
            var programPre = programPreamble(model.blockStartItem);
            if (programPre != null)
            {
                AddrangeAndUpdateDictionaries(programPre, 0, model.blockStartItem.Id);
            }
            TraverseSequence(model.branch[0], 0);
            var programPost = programPostAmble();
            if (programPost != null)
            {
                AddrangeAndUpdateDictionaries(programPost, 0, model.blockEndItem.Id);
            }
        }

        private void TraverseListLoopBlock(BlockItemModel model, int subrId)
        {
            // A start item of the wrong class, or one whose conversion fails, is logged and
            // throws, which aborts the whole generation.
            if (!(model.blockStartItem.ItemInstance is DWXXItem))
            {
                LOG.Fatal(
                    string.Format("Item instance is supposedly DWXX, but actually {0}.",
                                  model.blockStartItem.ItemInstance.GetType().Name));
                throw new Exception(string.Format("DWXX item {0}", model.blockStartItem.Id));
            }
            var loopStart = (DWXXItem)model.blockStartItem.ItemInstance as DWXXItem;
            if (loopStart != null)
            {
                if (!loopStart.PropertyToProgram())
                {
                    LOG.Fatal(string.Format("Item {0} program Generation failed.", model.blockStartItem.Id));
                    throw new Exception(string.Format("DWXX item {0}", loopStart));
                }
                AddrangeAndUpdateDictionaries(loopStart.StepDataList, subrId, model.blockStartItem.Id);
            }

            TraverseSequence(model.branch[0], subrId);
            var loopEnd = model.blockEndItem.ItemInstance;
            if (loopEnd != null)
            {
                // The end item's conversion result is ignored and its StepDataList is appended
                // regardless.
                loopEnd.PropertyToProgram();
                AddrangeAndUpdateDictionaries(loopEnd.StepDataList, subrId, model.blockEndItem.Id);
            }
        }

        /// <summary>
        /// Emits the start item's steps. Then, for each branch, it emits the step returned by the
        /// SLCTItem indexer for that branch index, followed by the branch's items. The end item's
        /// steps come last.
        /// </summary>
        private void TraverseListSelectBlock(BlockItemModel model, int subrId)
        {
            if (!(model.blockStartItem.ItemInstance is SLCTItem))
            {
                LOG.Fatal(
                    string.Format("Item instance is supposedly SLCT, but actually {0}.",
                                  model.blockStartItem.ItemInstance.GetType().Name));
                throw new Exception(string.Format("SLCT item {0}", model.blockStartItem.Id));
            }
            var selStart =
                (SLCTItem)model.blockStartItem.ItemInstance as SLCTItem;
            if (selStart != null)
            {
                if (!selStart.PropertyToProgram())
                {
                    LOG.Fatal(string.Format("Item {0} program Generation failed.", model.blockStartItem.Id));
                    throw new Exception(string.Format("SLCT item {0}", selStart));
                }
                AddrangeAndUpdateDictionaries(selStart.StepDataList, subrId, model.blockStartItem.Id);
            }
            else
            {
                LOG.Fatal("SLCT item returned no instance");
                throw new Exception("SLCT item returned no instance");
            }

            for (var branchIndx = 0; branchIndx < model.branch.Count; ++branchIndx)
            {
                var count = _result.Count;
                _result.Add(selStart[branchIndx]);
                // The per-branch step is entered only in the step-keyed dictionaries, pointing at
                // the start item. The item-keyed entries keep the range of the start item's own
                // steps, which a call to UpdateDictionaries would overwrite.
                if (GenerateDictionaries)
                {
                    var rId = new RoutineAndItem(subrId, model.blockStartItem.Id);
                    StepNumToItemIdDictionary[_result.Count] = rId;
                    FirstStepNumToItemIdDictionary[count + 1] = rId;
                }
                TraverseSequence(model.branch[branchIndx], subrId);
            }

            var selEnd = model.blockEndItem.ItemInstance;
            if (selEnd != null)
            {
                selEnd.PropertyToProgram();
                AddrangeAndUpdateDictionaries(selEnd.StepDataList, subrId, model.blockEndItem.Id);
            }
        }

        /// <summary>
        /// Follows the select shape with exactly two branches: ifStart[0] precedes branch 0 and
        /// ifStart[1] precedes branch 1, and both are recorded against the start item in the
        /// step-keyed dictionaries only.
        /// </summary>
        private void TraverseListIfBlock(BlockItemModel model, int subrId)
        {
            if (!(model.blockStartItem.ItemInstance is IFXXItem))
            {
                LOG.Fatal(
                    string.Format("Item instance is supposedly IFXX, but actually {0}.",
                                  model.blockStartItem.ItemInstance.GetType().Name));
                throw new Exception(string.Format("IFXX item {0}", model.blockStartItem.Id));
            }
            var ifStart =
                (IFXXItem)model.blockStartItem.ItemInstance as IFXXItem;
            // Unlike the end item, a failed start conversion throws rather than continuing.
            if (!ifStart.PropertyToProgram())
            {
                LOG.Fatal(string.Format("Item {0} program Generation failed.", model.blockStartItem.Id));
                throw new Exception(string.Format("IFXX item {0}", ifStart));
            }
            AddrangeAndUpdateDictionaries(ifStart.StepDataList, subrId, model.blockStartItem.Id);

            var count = _result.Count;
            var temp = ifStart[0];
            _result.Add(temp);
            if (GenerateDictionaries)
            {
                var rId = new RoutineAndItem(subrId, model.blockStartItem.Id);
                StepNumToItemIdDictionary[_result.Count] = rId;
                FirstStepNumToItemIdDictionary[count + 1] = rId;
            }
            TraverseSequence(model.branch[0], subrId);
            temp = ifStart[1];
            count = _result.Count;
            _result.Add(temp);
            if (GenerateDictionaries)
            {
                var rId = new RoutineAndItem(subrId, model.blockStartItem.Id);
                StepNumToItemIdDictionary[_result.Count] = rId;
                FirstStepNumToItemIdDictionary[count + 1] = rId;
            }

            TraverseSequence(model.branch[1], subrId);

            var afterTheEnd = model.blockEndItem.ItemInstance;
            // The end item's conversion result is ignored.
            afterTheEnd.PropertyToProgram();
            AddrangeAndUpdateDictionaries(afterTheEnd.StepDataList, subrId, model.blockEndItem.Id);
        }

        /// <summary>
        /// Only indices 1 through Count - 2 are visited, so the first and last entries of every
        /// sequence emit no steps.
        /// </summary>
        private void TraverseSequence(ItemSequenceModel seq, int subrId)
        {
            for (var itemIndx = 1; itemIndx < seq.Count - 1; ++itemIndx)
            {
                if (seq[itemIndx] is BlockItemModel)
                {
                    TraverseList(seq[itemIndx] as BlockItemModel, subrId);
                }
                else if (seq[itemIndx] is UserDefinedItemInstanceModel)
                {
                    var udItem = seq[itemIndx] as UserDefinedItemInstanceModel;
                    // The body comes from the definition's ProgramBlock, but the steps are
                    // recorded under the instance's own Id.
                    TraverseListUserDefinedItem(udItem.Definition.ProgramBlock, seq[itemIndx].Id, subrId);
                }
                else if (seq[itemIndx].ItemType == "EXSR")
                {
                    if (seq[itemIndx].ItemInstance is EXSRItem)
                    {
                        var itemData = (EXSRItem)seq[itemIndx].ItemInstance;
                        // A failed conversion is only logged; the item's StepDataList is still
                        // appended.
                        if (!itemData.PropertyToProgram())
                        {
                            LOG.Fatal(
                                string.Format(
                                    "Item error (status says property complete but conversion failed), in item {0}",
                                    itemData));
                        }
                        AddrangeAndUpdateDictionaries(itemData.StepDataList, subrId, seq[itemIndx].Id);
                    }
                    else
                    {
                        // An EXSR entry of the wrong class is logged and contributes no steps, and
                        // traversal continues with the next entry.
                        var errorString =
                            string.Format(
                                "Item says it is EXSR item, but the assigned object is of a class \"{0}.\"",
                                seq[itemIndx].ItemInstance.GetType().Name);
                        LOG.Fatal(errorString);
                    }
                }
                else
                {
                    var item = seq[itemIndx].ItemInstance;
                    // As with EXSR, a failed conversion is logged and the steps are appended
                    // anyway.
                    if (!item.PropertyToProgram())
                    {
                        LOG.Fatal(string.Format("Item error (status says property complete but conversion failed), in item {0}", item));
                    }
                    AddrangeAndUpdateDictionaries(item.StepDataList, subrId, seq[itemIndx].Id);
                }
            }
        }

        /// <summary>
        /// Returns null, so the caller adds nothing, when the start item has no instance. A failed
        /// conversion is logged and the StepDataList is still returned.
        /// </summary>
        private Collection<StepData> programPreamble(BlockStartModel startItem)
        {
            var result = new Collection<StepData>();
            if (startItem.ItemInstance == null)
            {
                return null;
            }
            if (!(startItem.ItemInstance.PropertyToProgram()))
            {
                LOG.Fatal(string.Format("Item error (status says property complete but conversion failed), in item {0}", startItem.ItemInstance));
            }
            result = startItem.ItemInstance.StepDataList;
            return result;
        }

        private Collection<StepData> programPostAmble()
        {
            return null;
        }

        /// <summary>
        /// Behaves like programPreamble; subrId plays no part in the result.
        /// </summary>
        private Collection<StepData> subroutinePreamble(BlockStartModel startItem, int subrId)
        {
            var result = new Collection<StepData>();
            if (startItem.ItemInstance == null)
            {
                return null;
            }
            if (!(startItem.ItemInstance.PropertyToProgram()))
            {
                LOG.Fatal(string.Format("Item error (status says property complete but conversion failed), in item {0}", startItem.ItemInstance));
            }
            result = startItem.ItemInstance.StepDataList;

            return result;
        }

        /// <summary>
        /// Returns null when the end item has no instance. Otherwise it returns the end item's
        /// StepDataList even after a logged conversion failure.
        /// </summary>
        private Collection<StepData> subroutinePostAmble(BlockEndModel endItem, int subrId)
        {
            var result = new Collection<StepData>();

            if (endItem.ItemInstance == null)
            {
                return null;
            }
            if (!(endItem.ItemInstance.PropertyToProgram()))
            {
                var errorString =
                    string.Format(
                        "Item error (status says property complete but conversion failed), in item {0}",
                        endItem.ItemInstance);
                LOG.Fatal(errorString);
            }
            result = endItem.ItemInstance.StepDataList;
            return result;
        }
    }
    /// <summary>
    /// Carries an array of messages; no message text is passed to the base Exception.
    /// </summary>
    [Serializable]
    public class UnknownItemTypeException : Exception
    {
        /// <summary>
        /// Returns the stored string array as object[] through array covariance, so writing a
        /// non-string element through it throws ArrayTypeMismatchException.
        /// </summary>
        public object[] Msgs
        {
            get
            {
                return v;
            }
        }
        private string[] v;
        public UnknownItemTypeException(string[] v)
        {
            this.v = v;
        }
    }
}
