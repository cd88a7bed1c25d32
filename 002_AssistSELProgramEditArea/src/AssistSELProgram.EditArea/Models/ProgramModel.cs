using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Fenrorex.Sel.SelFunctionBlock;
using IFRegProtocol;
using Infragistics.Undo;
using SelCommon.Constants;

namespace EditArea.Models
{
    /// <summary>
    /// メインプログラムのモデル：プログラム本体と配下のサブルーチン、ブレークポイント、タスク状態を持つ
    /// ステップ番号とアイテムの対応を StepDataGenerator の辞書から引く
    /// </summary>
    [Serializable]
    public partial class ProgramModel : DiagramModelBase
    {
        /// <summary>
        /// Index i holds subroutine number i+1. Entries may be null.
        /// </summary>
        private SubroutineModel[] _subroutines;
        private FENROREXProtocol.TaskStatusType? _taskStatus = FENROREXProtocol.TaskStatusType.Ready;
        [NonSerialized]
        private BreakPointModel _breakPoints = new BreakPointModel();
        [NonSerialized]
        private string _breakPointFilePath;
        [NonSerialized]
        private StepDataGenerator _stepDataGenerator;

        public ProgramModel()
        {
            this._UndoManager = new UndoManager { UndoLimit = StaticConstants.MaxUndoLimit };
            this.ProgramBlock = FactoryHolder.BlockModelFactory.Create<ProgramModel>(this, BlockItemModel.BlockTypes.ProgramBlock, 1);
        }

        #region properties
        /// <summary>配下のサブルーチン（添字+1がサブルーチン番号）</summary>
        public SubroutineModel[] Subroutines
        {
            get { return _subroutines; }
            // The setter only assigns parent. ProgramId numbering happens in RebuildReferences.
            set
            {
                _subroutines = value;
                if (_subroutines != null)
                {
                    foreach (var sub in _subroutines.Where(s => s != null)) sub.parent = this;
                }
            }
        }

        [XmlIgnore]
        public FENROREXProtocol.TaskStatusType? TaskStatus { get { return _taskStatus; } set { SetProperty(ref _taskStatus, value); } }

        [XmlIgnore]
        public override BreakPointModel BreakPoints { get { return _breakPoints; } set { _breakPoints = value; } }
        #endregion

        #region 読み込み・保存
        public override void RebuildReferences()
        {
            base.RebuildReferences();
            // Null entries are skipped but still use up a number: subroutine i always gets
            // ProgramId i+1.
            for (int i = 0; Subroutines != null && i < Subroutines.Length; i++)
            {
                if (Subroutines[i] == null) continue;
                Subroutines[i].parent = this;
                Subroutines[i].RebuildReferences();
                Subroutines[i].ProgramId = i + 1;
            }
            // Item ids may have been reassigned, so the cached step dictionaries are dropped and
            // rebuilt on the next lookup.
            _stepDataGenerator = null;
        }

        public void RegisterSubroutineUndoRedo()
        {
            // A null array is treated as empty.
            foreach (var sub in Subroutines ?? new SubroutineModel[0]) sub.RegisterUndoRedo(_UndoManager);
        }

        /// <summary>ブレークポイントを保存する（path 省略時は前回のファイル）</summary>
        public void SaveBreakPoints(string path = null)
        {
            // The path is remembered for later calls. With no path given now or before, nothing is
            // written. File.Create overwrites an existing file.
            if (path != null) _breakPointFilePath = path;
            if (_breakPointFilePath == null || BreakPoints == null) return;
            BreakPoints.ProgramId = ProgramId;
            using (var stream = File.Create(_breakPointFilePath))
            {
                new XmlSerializer(typeof(BreakPointModel)).Serialize(stream, BreakPoints);
            }
        }

        /// <summary>ブレークポイントを読み込み、存在するアイテムに設定する</summary>
        public void LoadBreakPoints(string path)
        {
            _breakPointFilePath = path;
            // Cleared before the existence check, so a missing file leaves no breakpoints set.
            BreakPoints.Clear();
            if (!File.Exists(path)) return;
            BreakPointModel loaded;
            using (var stream = File.OpenRead(path))
            {
                loaded = (BreakPointModel)new XmlSerializer(typeof(BreakPointModel)).Deserialize(stream);
            }
            // IDは読み込み時に振り直されるので、GUIDでアイテムを探す
            foreach (var bp in loaded.BP)
            {
                var item = FindItem(bp);
                // The stored id comes from the item found now, not from the file. The flag is set
                // only when Add accepts the entry.
                if (item != null && BreakPoints.Add(new RoutineAndItem(bp.Routine, item.Id, item.ItemGUID)))
                {
                    item.IsBreakPointSet = true;
                }
            }
        }

        private DiagramModelBase Routine(int routine)
        {
            // Routine 0 is the main program and 1..Length are subroutines. Any other number gives
            // null.
            if (routine == 0) return this;
            return Subroutines != null && routine > 0 && routine <= Subroutines.Length ? Subroutines[routine - 1] : null;
        }

        private ItemModelBase FindItem(RoutineAndItem ri)
        {
            ItemModelBase item = null;
            var routine = Routine(ri.Routine);
            // A non-empty GUID is the only key used. If no item matches it, the result is null and
            // ItemId is not tried.
            if (routine != null && ri.ItemGuid != Guid.Empty) return routine.IdDictionary.Values.FirstOrDefault(i => i.ItemGUID == ri.ItemGuid);
            routine?.IdDictionary.TryGetValue(ri.ItemId, out item);
            return item;
        }
        #endregion

        #region ステップデータ
        public override Collection<StepData> GenerateStepData(bool GenerateDictionary = false)
        {
            var sdg = new StepDataGenerator(this, GenerateDictionary);
            // Only a generator built with dictionaries is cached, since the lookups below need
            // them.
            if (GenerateDictionary) _stepDataGenerator = sdg;
            return sdg.ContainingItems;
        }

        /// <summary>
        /// Reuses sdg unless it is null or regenerate is set. The result always replaces the cached
        /// generator, including a caller's own instance.
        /// </summary>
        private StepDataGenerator Generator(ref StepDataGenerator sdg, bool regenerate = false)
        {
            if (sdg == null || regenerate)
            {
                sdg = new StepDataGenerator(this, true);
            }
            return _stepDataGenerator = sdg;
        }

        /// <summary>ステップ番号（コメント行なら次の実行行）</summary>
        private static short Translate(StepDataGenerator sdg, int step)
        {
            int translated;
            // A step with no translation entry is returned unchanged. The unchecked cast to short
            // wraps values above 32767.
            return (short)(sdg.FirstStepTranslateDic.TryGetValue(step, out translated) ? translated : step);
        }

        public IEnumerable<short> GetBreakPointStepNumbers()
        {
            StepDataGenerator sdg = null;
            // Passing a null generator with regenerate set always builds fresh dictionaries.
            return GetBreakPointStepNumbers(ref sdg, true);
        }

        public IEnumerable<short> GetBreakPointStepNumbers(ref StepDataGenerator sdg, bool GenerateDictionaries)
        {
            var gen = Generator(ref sdg, GenerateDictionaries);
            var result = new List<short>();
            foreach (var bp in BreakPoints.BP)
            {
                int step;
                // Steps of zero or below mean the item has no executable line and are skipped.
                if (gen.ItemIdToFirstStepNumDictionary.TryGetValue(bp, out step) && step > 0)
                {
                    result.Add(Translate(gen, step));
                }
            }
            return result;
        }

        /// <summary>ステップ番号を含むアイテム</summary>
        public RoutineAndItem GetRoutineAndItem(int stepNumber)
        {
            var gen = Generator(ref _stepDataGenerator);
            return GetRoutineAndItem(gen, stepNumber);
        }

        private static RoutineAndItem GetRoutineAndItem(StepDataGenerator gen, int stepNumber)
        {
            // 各アイテムの行は連続し、その最後の行で引ける（IF/ELSE/SLCTの分岐行は1行ずつ）
            var last = gen.StepNumToItemIdDictionary.Keys.Where(k => k >= stepNumber).DefaultIfEmpty(-1).Min();
            return stepNumber > 0 && last > 0 ? gen.StepNumToItemIdDictionary[last] : null;
        }

        public int? GetFirstStepOfItem(RoutineAndItem routineAndItem)
        {
            int step;
            var gen = Generator(ref _stepDataGenerator);
            return gen.ItemIdToFirstStepNumDictionary.TryGetValue(routineAndItem, out step) && step > 0 ? step : (int?)null;
        }

        public int? GetLastStepOfItem(RoutineAndItem routineAndItem)
        {
            int step;
            var gen = Generator(ref _stepDataGenerator);
            return gen.ItemIdToLastStepNumDictionary.TryGetValue(routineAndItem, out step) && step > 0 ? step : (int?)null;
        }

        /// <summary>ステップがサブルーチン終了（EDSR）か。対応するアイテムがなければ null</summary>
        public bool? IsThisEndOfSubroutine(int currentStepNum, ref StepDataGenerator sdg)
        {
            var ri = GetRoutineAndItem(Generator(ref sdg), currentStepNum);
            if (ri == null) return null;
            // Only a subroutine's block end counts. The end of the main program gives false.
            return ri.Routine != 0 && Routine(ri.Routine)?.ProgramBlock.blockEndItem.Id == ri.ItemId;
        }

        /// <summary>
        /// 現在ステップの次に実行されうるステップ
        /// アイテムの途中なら次の行、アイテムの最後なら後続アイテム（分岐・繰り返しの各行き先）の先頭行。
        /// EXSRなら呼び出すサブルーチンの先頭を retNextOfExSR に返す。
        /// </summary>
        public IEnumerable<short> GetNextStepNumbers(int currentStepNo, ref StepDataGenerator sdg, out IEnumerable<short> retNextOfExSR)
        {
            var gen = Generator(ref sdg);
            retNextOfExSR = new short[0];
            if (currentStepNo == (int)Constants.StaticConstants.SPECIALNEXTSTEP.ATSTART) return new[] { Translate(gen, 1) };   // 先頭から：プログラムの最初のステップ
            var ri = GetRoutineAndItem(gen, currentStepNo);
            if (ri == null) return null;
            // A step that is not an item's last line is inside the item, so execution simply goes
            // to the next line.
            if (!gen.StepNumToItemIdDictionary.ContainsKey(currentStepNo)) return new[] { Translate(gen, currentStepNo + 1) };

            var diagram = Routine(ri.Routine);
            var item = diagram.IdDictionary[ri.ItemId];
            var nextItems = new List<ItemModelBase>();
            // Start items of IF, SLCT and loop blocks. Program and subroutine starts are handled
            // further down.
            if (item is BlockStartModel && (item as BlockStartModel).ParentNode.BlockType != BlockItemModel.BlockTypes.ProgramBlock
                && (item as BlockStartModel).ParentNode.BlockType != BlockItemModel.BlockTypes.SubroutineBlock)
            {
                var block = (item as BlockStartModel).ParentNode;
                var ownLines = gen.StepNumToItemIdDictionary.Where(kv => kv.Value.Routine == ri.Routine && kv.Value.ItemId == ri.ItemId).Select(kv => kv.Key);
                if (block.BlockType == BlockItemModel.BlockTypes.IfBlock && currentStepNo == ownLines.Max())
                    nextItems.Add(block.blockEndItem);   // ELSE: THEN分岐の終わりからEDIFへ
                else
                    foreach (var seq in block.branch) nextItems.Add(seq.Count > 2 ? seq[1] : block.blockEndItem);
                // A loop can also exit straight to the item after the block.
                if (block.BlockType == BlockItemModel.BlockTypes.LoopBlock) nextItems.Add(Following(diagram, block));
            }
            else if (item is BlockEndModel)
            {
                var block = (item as BlockEndModel).ParentNode;
                // A loop end goes back to its start and may also fall through. Program and
                // subroutine ends have no successor.
                if (block.BlockType == BlockItemModel.BlockTypes.LoopBlock) nextItems.Add(block.blockStartItem);
                if (block.BlockType != BlockItemModel.BlockTypes.SubroutineBlock && block.BlockType != BlockItemModel.BlockTypes.ProgramBlock)
                    nextItems.Add(Following(diagram, block));
            }
            else if (item is BlockStartModel)
            {
                // Program or subroutine start: the first item of branch 0, or the end item when
                // the branch holds only its two edge items.
                var seq = (item as BlockStartModel).ParentNode.branch[0];
                nextItems.Add(seq.Count > 2 ? seq[1] : (item as BlockStartModel).ParentNode.blockEndItem);
            }
            else
            {
                nextItems.Add(Following(diagram, item));
                int subNo;
                // The subroutine number is read from the first property. Unparsable text or a
                // number with no subroutine leaves retNextOfExSR empty.
                if (item.ItemType == "EXSR" && int.TryParse(item.ItemPropertyData?.FirstOrDefault()?.PropertyValue?.ToString(), out subNo) && Routine(subNo) != null)
                {
                    var first = GetFirstStepOfItem(new RoutineAndItem(subNo, Routine(subNo).ProgramBlock.blockStartItem.Id));
                    if (first.HasValue) retNextOfExSR = new[] { Translate(gen, first.Value) };
                }
            }
            var result = new List<short>();
            foreach (var next in nextItems.Where(n => n != null))
            {
                // A block is entered at its start item. Successors are looked up in the current
                // routine only.
                var target = next is BlockItemModel ? (next as BlockItemModel).blockStartItem : next;
                int step;
                if (gen.ItemIdToFirstStepNumDictionary.TryGetValue(new RoutineAndItem(ri.Routine, target.Id), out step) && step > 0)
                    result.Add(Translate(gen, step));
            }
            // Several branches can lead to the same step, for example empty branches that all go
            // to the end item, so duplicates are removed.
            return result.Distinct().ToList();
        }

        /// <summary>シーケンス上の次のアイテム（シーケンスの最後ならブロック終了アイテム）</summary>
        private ItemModelBase Following(DiagramModelBase diagram, ItemModelBase item)
        {
            ItemModelBase next;
            ItemSequenceModel seq;
            // An item missing from SequenceDictionary yields null, and such entries are dropped by
            // the caller.
            if (!diagram.SequenceDictionary.TryGetValue(item.Id, out seq)) return null;
            return GetNextInSequence(seq, item, out next) == SearchNextResultStatus.Success ? next : null;
        }
        #endregion
    }
}
