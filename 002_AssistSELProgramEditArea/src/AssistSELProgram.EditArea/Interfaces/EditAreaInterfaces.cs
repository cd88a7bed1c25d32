/*
 * Interfaces shared by the edit-area models and view models. They cover the grid coordinates of an
 * item, marker interfaces for edit-area models, nesting depth of IF/LOOP and SELECT blocks, and
 * the run-time mapping between controller step numbers and diagram items.
 */
using System.Collections.Generic;
using EditArea.Models;

namespace EditArea.Interfaces
{
    /// <summary>ダイアグラム上の座標を持つもの（アイテムモデル・アイテムビューモデル）</summary>
    public interface IDiagramCoordinates
    {
        int Id { get; }
        int X { get; }
        int Y { get; }
    }

    /// <summary>ユーザー定義アイテム編集エリアの生成元となる編集エリア</summary>
    public interface ISearchByModelFactory { }

    /// <summary>編集エリアのモデル</summary>
    public interface IEditAreaModel : ISearchByModelFactory { }

    /// <summary>ブロック開始アイテムのネストレベル</summary>
    public interface IBlockNestLevel
    {
        int IfAndLoopNestLevel { get; set; }
        int SelectNestLevel { get; set; }
    }

    /// <summary>ダイアグラムの最深ネストとその更新</summary>
    public interface IBlockNestLevelAndUpdater
    {
        int IfAndLoopNestDepth { get; }
        int SelectNestDepth { get; }
        /// <summary>
        /// ProgramModel calls this on the main branch with both levels 0, then
        /// UpdateGridCoordinate, before building an edit area from the model.
        /// </summary>
        void UpdateNestLevelInfo(ItemSequenceModel seq, int currentIfLoopNestLevel, int currentSelectNestLevel);
        void UpdateGridCoordinate();
    }

    /// <summary>呼び出し元の最深ネスト（サブルーチン・ユーザー定義アイテム）</summary>
    public interface ICallerNestLevelDepth
    {
        int DeepestCallerIFLOOPDepth { get; set; }
        int DeepestCallerSELECTDepth { get; set; }
    }

    /// <summary>実行時のステップ番号とアイテムの対応</summary>
    public interface IEditAreaRuntime
    {
        IEnumerable<short> GetBreakPointStepNumbers();
        /// <summary>
        /// The generator is passed by ref; ProgramModel passes its cached _stepDataGenerator and
        /// nulls that cache in ClearStepDataGenerator.
        /// </summary>
        IEnumerable<short> GetBreakPointStepNumbers(ref StepDataGenerator sdg, bool GenerateDictionaries);
        IEnumerable<short> GetNextStepNumbers(int currentStepNo, ref StepDataGenerator sdg, out IEnumerable<short> retNextOfExSR);
        RoutineAndItem GetRoutineAndItem(int stepNumber);
        /// <summary>
        /// Nullable result; ProgramModel treats null the same as false.
        /// </summary>
        bool? IsThisEndOfSubroutine(int currentStepNum, ref StepDataGenerator sdg);
        int? GetLastStepOfItem(RoutineAndItem routineAndItem);
        int? GetFirstStepOfItem(RoutineAndItem routineAndItem);
    }
}
