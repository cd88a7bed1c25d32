using System;
using System.Linq;
using System.Xml.Serialization;
using IFRegProtocol;
using EditArea.Constants;
using Fenrorex.Sel.Property;

namespace EditArea.Models
{
    /// <summary>
    /// プログラムエリア（008）が使うメンバ：実行状態のモニタ結果、実行中アイテムの表示、ファイル読み込みの補助
    /// </summary>
    public partial class ProgramModel
    {
        [NonSerialized]
        private bool _isMonitorItem = true;
        [NonSerialized]
        private int _runningStepNo;
        [NonSerialized]
        private int _runningErrorCode;
        [NonSerialized]
        private int _runningErrorStepNo;
        [NonSerialized]
        private ItemModelBase _runningItem;

        /// <summary>プログラム状態のモニタ対象か（オフラインで false）</summary>
        [XmlIgnore]
        public bool IsMonitorItem { get { return _isMonitorItem; } set { _isMonitorItem = value; } }

        /// <summary>コントローラで実行中のステップ番号</summary>
        [XmlIgnore]
        public int RunningStepNo { get { return _runningStepNo; } set { SetProperty(ref _runningStepNo, value); } }

        /// <summary>プログラムエラーのエラーコード（0: エラーなし）</summary>
        [XmlIgnore]
        public int RunningErrorCode { get { return _runningErrorCode; } set { SetProperty(ref _runningErrorCode, value); } }

        /// <summary>プログラムエラーが起きたステップ番号</summary>
        [XmlIgnore]
        public int RunningErrorStepNo { get { return _runningErrorStepNo; } set { SetProperty(ref _runningErrorStepNo, value); } }

        /// <summary>開始・終了以外のアイテムが置かれているか</summary>
        [XmlIgnore]
        public bool IsInUse => ProgramBlock != null && ProgramBlock.ContainingItems.Any(i =>
            i.ItemCategory != ItemModelBase.ItemCategories.DummyItem && i.ItemCategory != ItemModelBase.ItemCategories.SequenceManagement);

        /// <summary>全サブルーチンのプロパティが入力済みか</summary>
        public bool IsSubroutinesComplete()
        {
            return Subroutines == null || Subroutines.Where(s => s != null).All(s => s.IsAllItemPropertyCompleted != false);
        }

        /// <summary>プロジェクトファイル Prg&lt;n&gt;.xml の XmlSerializer</summary>
        public static XmlSerializer GetProgramModelXMLSerializer()
        {
            return GetDiagramModelBaseXMLSerializer();
        }

        /// <summary>読み込んだサブルーチン配列をシステムのサブルーチン数まで広げる</summary>
        public void ResizeSubroutine()
        {
            var subs = Subroutines ?? new SubroutineModel[0];
            int readCount = subs.Length;
            Array.Resize(ref subs, RuntimeConstants.GetInstance().SubroutineNum);
            for (int i = readCount; i < subs.Length; i++)
            {
                subs[i] = new SubroutineModel(_UndoManager) { ProgramId = i + 1 };
                (subs[i].ProgramBlock.blockStartItem.ItemInstance as BGSRItem).NoSubRoutine = i + 1;
                subs[i].ProgramBlock.blockStartItem.GenerateBgsrSupplementData();
            }
            Subroutines = subs;
        }

        /// <summary>タスク状態（実行中・一時停止のタスク）を反映し、実行中のアイテムに印を付ける</summary>
        public void SetProgramTaskStatus(FENROREXProtocol.TaskStatus taskStatus)
        {
            RunningStepNo = taskStatus.StepNo;
            TaskStatus = taskStatus.Status;
            MarkRunningItem(GetItemFromStepNo(taskStatus.StepNo),
                taskStatus.Status == FENROREXProtocol.TaskStatusType.Pause ? ItemModelBase.RuntimeState.PAUSED : ItemModelBase.RuntimeState.EXECUTING);
        }

        /// <summary>プログラム状態を反映する：非稼働なら停止、エラーコードとエラーステップを更新</summary>
        public void SetProgramStatus(FENROREXProtocol.ProgramStatus programStatus)
        {
            RunningErrorStepNo = programStatus.ErrorStepNo;
            RunningErrorCode = programStatus.ErrorCode;
            if (programStatus.Status == FENROREXProtocol.ProgramStatusType.Inactive)
            {
                TaskStatus = FENROREXProtocol.TaskStatusType.Stop;
                MarkRunningItem(null, ItemModelBase.RuntimeState.NONE);
            }
        }

        /// <summary>ステップ番号を含むアイテム（メインまたはサブルーチン）</summary>
        public ItemModelBase GetItemFromStepNo(int stepNo)
        {
            var routineAndItem = GetRoutineAndItem(stepNo);
            if (routineAndItem == null) return null;
            DiagramModelBase routine = routineAndItem.Routine == 0 ? this : Subroutines?.ElementAtOrDefault(routineAndItem.Routine - 1);
            ItemModelBase item = null;
            routine?.IdDictionary.TryGetValue(routineAndItem.ItemId, out item);
            return item;
        }

        private void MarkRunningItem(ItemModelBase item, ItemModelBase.RuntimeState state)
        {
            if (_runningItem != null && _runningItem != item) _runningItem.ItemRunState = ItemModelBase.RuntimeState.NONE;
            _runningItem = item;
            if (item != null) item.ItemRunState = state;
        }
    }
}
