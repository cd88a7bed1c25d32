/*
 * Keeps the program area state: the program list, the open edit areas in ItemCollection, the tab
 * order and active tab, and the symbol merge rows compared against the controller. Opening a
 * program reuses a ProgramModel already loaded in FileIO.InternalProgCollection or creates a new
 * one. Models are hooked so that their TaskStatus and IsModified changes are copied into
 * ProgramListData. Symbol merging runs in order: NeedsMergeSymbols builds rows for differing
 * symbols, the user picks directions, ApplyMergeSymbols writes controller symbols back, and
 * RecalcSymbolRest recomputes the remaining symbol count from the two lists.
 */
using log4net;
using System;
using Common;
using Prism.Mvvm;
using ProgramList.Interface;
using ProgramList.Models;
using ProgramArea.Interfaces;
using EditArea.Models;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using SelCommon.Constants;
using AIProtocol = IFRegProtocol.FENROREXProtocol;
using static IFRegProtocol.FENROREXProtocol;
using SelCommon.Models;

namespace ProgramArea.Models
{
    public class ProgramAreaData : BindableBase
    {
        /// <summary>
        /// 一時変数
        /// </summary>
        private TabListData _data = new TabListData();

        /// <summary>
        /// アクティブタブ選択用変数
        /// </summary>
        private string _activeTabName;

        /// <summary>
        /// Flag for unsaved user-defined item changes, cleared by ResetModified and
        /// ClearItemCollection.
        /// </summary>
        private bool _isUserDefinitionModified;

        /// <summary>
        /// ロガー
        /// </summary>
        private static ILog _log = Logger.GetLogger();

        /// <summary>
        /// プログラムのリスト
        /// </summary>
        internal ProgramListItem ProgramListData { get; } = new ProgramListItem();

        /// <summary>
        /// プログラム番号→エディットエリアのディクショナリ
        /// </summary>
        internal ObservableCollection<ItemArrayInfo> ItemCollection { get; } = new ObservableCollection<ItemArrayInfo>();

        /// <summary>
        /// マージシンボルリスト
        /// </summary>
        internal ObservableCollection<MergeSymbolItemModel> MergeSymbolCollection { get; } = new ObservableCollection<MergeSymbolItemModel>();

        /// <summary>
        /// 順番が１つしかないプログラムのシンボルリスト
        /// [プログラム番号、シンボル]
        /// </summary>
        internal Dictionary<string, string> MergeOneSideEmptyDictionary { get; } = new Dictionary<string, string>();

        /// <summary>
        /// 実行中のタスク番号リスト
        /// </summary>
        internal List<int> RunningTaskNoList { get; set; } = new List<int>();

        /// <summary>
        /// 表示しているプログラム番号
        /// </summary>
        internal string ActiveTabName
        {
            get { return _activeTabName; }
            set { SetProperty(ref _activeTabName, value); }
        }

        /// <summary>
        /// モニタリングデータに追加されているかどうか
        /// </summary>
        public bool IsMonitorItem { get; set; }

        /// <summary>
        /// 選択状態情報を返却する
        /// </summary>
        internal System.Collections.ObjectModel.Collection<ITabList> TabItemsInfo
        {
            get
            {
                // A new collection is built on every read, so changing its entries does not change
                // TabOrderItems or ActiveTabName.
                System.Collections.ObjectModel.Collection<ITabList> rtnArray = new System.Collections.ObjectModel.Collection<ITabList>();
                if (TabOrderItems == null || TabOrderItems.Count == 0)
                {
                    return rtnArray;
                }
                for (int i = 0; i < TabOrderItems.Count; i++)
                {
                    // Each entry's TabOrder is its index, and only the entry equal to
                    // ActiveTabName is selected; TabOrderItems of A, B with B active gives A at 0
                    // unselected and B at 1 selected.
                    TabList tabList = new TabList()
                    {
                        IsSelected = TabOrderItems[i].Equals(ActiveTabName),
                        PrgNo = TabOrderItems[i],
                        TabOrder = i,
                    };
                    rtnArray.Add(tabList);
                }
                return rtnArray;
            }
        }

        /// <summary>
        /// プログラムIDとタブの表示順序のリスト
        /// </summary>
        internal ObservableCollection<String> TabOrderItems { get; set; } = new ObservableCollection<string>();

        /// <summary>
        /// プログラムが変更されているかどうか
        /// </summary>
        internal bool IsModified
        {
            get
            {
                // Items without a model count as unmodified; user-defined item changes are tracked
                // separately by IsUserDefinitionModified.
                return ItemCollection.Any(i => i.ProgModel != null && i.ProgModel.IsModified);
            }
        }

        /// <summary>
        /// ユーザ定義アイテムが変更されているかどうか
        /// </summary>
        internal bool IsUserDefinitionModified
        {
            get { return _isUserDefinitionModified; }
            set { SetProperty(ref _isUserDefinitionModified, value); }
        }

        /// <summary>
        /// 指定名のタブが存在するかを判定（存在したら指定タブを選択する）
        /// </summary>
        /// <param name="tabName">タブ名</param>
        /// <returns>
        /// true：存在する（タブ選択済み、以後の処理は不要）
        /// false：存在しない（以後の処理による作成処理が必要）
        /// </returns>
        internal bool ExistsTab(string tabName)
        {
            // Looks only in ItemCollection, not in TabOrderItems; as a side effect, a match also
            // becomes the active tab.
            var tabNames = ItemCollection.Any(s => s.ProgNo == tabName);
            if (tabNames)
            {
                ActiveTabName = tabName;
                return true;
            }
            return false;
        }




        /// <summary>
        /// エディットエリアを追加する
        /// </summary>
        /// <param name="progNo"></param>
        internal ItemArrayInfo OpenEditArea(string progNo)
        {
            // InternalProgCollectionに読み込まれたプログラムが指定番号であるものがあれば、そのProgModelを設定
            var tmpProgcols = FileIO.InternalProgCollection;

            // からの場合は、ファイル読み込みすらされていないので、新規作成する
            if (tmpProgcols == null || tmpProgcols.Count == 0)
            {
                // With nothing loaded from file, every request gets a fresh ProgramModel, which
                // CreateNewEditArea also adds to ItemCollection and hooks.
                return CreateNewEditArea(progNo);
            }

            // 取得して見る
            var tmpModelCols = tmpProgcols.Where(s => s.ProgNo == progNo);

            // nullもしくは、対象がない場合は、新規作成
            if (tmpModelCols == null || tmpModelCols.Count() < 1)
            {
                // A number absent from the loaded programs also gets a new model; only this path
                // and the one above return a non-null item.
                return CreateNewEditArea(progNo);
            }

            // ２つ以上あったら異常
            if (tmpModelCols.Count() > 1)
            {
                // More than one loaded entry with the same number stops the open with an exception
                // after logging the count.
                var errMessage = string.Format("Read EditArea Collection is invalid. count {0}", tmpModelCols.Count());
                _log.Error(errMessage);
                throw new Exception(errMessage);
            }

            // 見つかった場合、ItemCollectionに追加する
            ItemCollection.Add(tmpModelCols.First());

            // タブ選択処理
            ActiveTabName = progNo;
            // A loaded program is added and activated but null is returned, which tells callers it
            // was not newly created. Its change handler is not attached here;
            // AddPropertyChangedTaskStatus without arguments does that for all loaded programs.
            return null;
        }

        /// <summary>
        /// エディットエリアのタブを選択する（表示にしたい場合）
        /// </summary>
        /// <param name="progNo">表示したいハコのプログラム番号</param>
        internal void SelectTab(string progNo)
        {
            ActiveTabName = progNo;
            // バインディングによりProgramArea.xamlのタブが選択ずみになる
        }

        /// <summary>
        /// まだ変更をしていない扱いにする
        /// </summary>
        internal void ResetModified()
        {
            foreach (var item in ItemCollection)
            {
                if (item.ProgModel != null)
                {
                    // Each model clears its own modified state. The static user-defined item
                    // cleanup runs once per item with a model, so it is skipped when no item has a
                    // model, while IsUserDefinitionModified below is cleared either way.
                    item.ProgModel.ClearingUpAfterSave();

                    EditArea.Models.EditAreaModel.ClearingUpUserDefinedItemsAfterSave();
                }
            }
            IsUserDefinitionModified = false;
        }

        internal ItemArrayInfo CreateNewEditArea(string progNo)
        {
            // 新規のEditAreaModelを作って
            var item = new ItemArrayInfo(progNo, new ProgramModel());

            // ItemCollectionに加えて
            this.ItemCollection.Add(item);

            // Hooking the new model sends its task state and modified flag changes on to the
            // program list.
            AddPropertyChangedTaskStatus(item.ProgModel);

            return item;
        }

        private void PropertyChangedTaskStatus(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The cast relies on the handler being attached only to ProgramModel instances, as
            // both Add methods do.
            var programModel = (ProgramModel)sender;

            if (e.PropertyName == "TaskStatus")
            {
                // A null TaskStatus is reported to the list as ContinuousCyclineStop.
                TaskStatusType taskStatus = TaskStatusType.ContinuousCyclineStop;

                if (programModel.TaskStatus.HasValue)
                {
                    taskStatus = programModel.TaskStatus.Value;
                }

                // The program list is keyed by the number header plus the model's ProgramId, the
                // same form SetProgramTaskStatus builds.
                ProgramListData.ChangeTaskStatus(StaticConstants.ProgNumberHeader + programModel.ProgramId, taskStatus);
            }
            else if (e.PropertyName == "IsModified")
            {
                ProgramListData.ChangeIsPrgModified(StaticConstants.ProgNumberHeader + programModel.ProgramId, programModel.IsModified);

            }
        }

        public void AddPropertyChangedTaskStatus(ProgramModel programModel)
        {
            // Each += adds another subscription, so hooking the same model twice makes each change
            // reach the list twice.
            programModel.PropertyChanged += PropertyChangedTaskStatus;
        }

        public void AddPropertyChangedTaskStatus()
        {
            // Pairs with RemovePropertyChangedTaskStatus, which unhooks the same set of loaded
            // programs.
            foreach (var progItem in FileIO.InternalProgCollection)
            {
                progItem.ProgModel.PropertyChanged += PropertyChangedTaskStatus;
            }
        }

        public void RemovePropertyChangedTaskStatus()
        {
            foreach (var progItem in FileIO.InternalProgCollection)
            {
                progItem.ProgModel.PropertyChanged -= PropertyChangedTaskStatus;
            }
        }

        /// <summary>
        /// 表示用のプログラムリストを削除
        /// </summary>
        internal void ClearItemCollection()
        {
            // Only the open edit areas are removed; TabOrderItems and ActiveTabName are kept.
            ItemCollection.Clear();
            IsUserDefinitionModified = false;
        }


        internal void AddTabOrder(string progNo)
        {
            TabOrderItems.Add(progNo);
        }

        internal void ClearTabOrder()
        {
            TabOrderItems.Clear();
        }


        internal bool NeedsMergeSymbols()
        {
            // Without a controller connection there is nothing to compare, and
            // MergeOneSideEmptyDictionary is left as it is.
            if (!StartupData.IsConnectController)
            {
                _log.Info("Controller is not connect.");
                return false;
            }

            // Cleared before the remaining checks, so any later false result leaves it empty.
            MergeOneSideEmptyDictionary.Clear();
            var progList = ProgramListData.GetData();
            if (progList == null || progList.Count == 0)
            {
                return false;
            }
            var conSymbols = StartupData.Symbols;
            if (conSymbols == null || conSymbols.Count() == 0)
            {
                _log.Error($"Controller symbol is nothing.:{progList.Count}, symbolsCount:{conSymbols?.Count() ?? 0}");
                return false;
            }

            // プログラムの数が合わないときは処理しない
            if (progList.Count != conSymbols.Count())
            {
                // Symbols are paired by index, so lists of different length are not compared at
                // all.
                _log.Error($"ProgramList count not equal controller symbols count.ProgListCount:{progList.Count}, symbolsCount:{conSymbols.Count()}");
                return false;
            }

            if (MergeSymbolCollection.Count() > 0)
            {
                // Rows left from an earlier run block a new comparison until ClearMergeSymbols
                // empties the collection.
                _log.Error($"Already exists merge symbols.");
                return false;
            }

            for (int i = 0; i < progList.Count; i++)
            {
                // Pairs where both sides are null, empty or whitespace are skipped, so a null
                // project symbol against an empty controller symbol is no difference.
                if (string.IsNullOrWhiteSpace(progList[i].Symbol) && string.IsNullOrWhiteSpace(conSymbols[i]))
                {
                    continue;
                }

                // A null project symbol facing a non-blank controller symbol, or any exact
                // mismatch, adds a row with Direction None; project "" against controller "B" adds
                // one, while "A" against "A" does not.
                if (progList[i].Symbol == null || !progList[i].Symbol.Equals(conSymbols[i]))
                {
                    var mergeInfo = new MergeSymbolItemModel(
                        progList[i].PrgNo,
                        progList[i].Symbol,
                        conSymbols[i],
                        DirectionEnums.None);
                    MergeSymbolCollection.Add(mergeInfo);
                }
            }

            if (MergeSymbolCollection.Count > 0)
            {
                // True means at least one row now awaits a direction choice.
                return true;
            }

            _log.Info("There is no need to merge symbols.");
            return false;
        }

        internal void ClearMergeSymbols()
        {
            this.MergeSymbolCollection.Clear();
        }

        internal void ApplyMergeSymbols(ObservableCollection<MergeSymbolItemModel> mergeSymbols)
        {
            _log.Info("Start apply merge symbols.");

            // Only rows set to controller-to-project change the program list, each taking the
            // controller symbol; ProjectToController and None rows are not applied here.
            var controllerToProjectSymbols = mergeSymbols.Where(s => s.Direction == DirectionEnums.ControllerToProject);
            if (controllerToProjectSymbols == null || controllerToProjectSymbols.Count() == 0)
            {
                // With nothing to apply, it returns before the end log.
                return;
            }

            foreach (var sym in controllerToProjectSymbols)
            {
                this.ProgramListData.ApplyMergeSymbols(sym.ProgNo, sym.ControllerSymbol);
            }

            _log.Info("End apply merge symbols.");
        }

        internal void ApplyEmptySymbols()
        {
            if (MergeOneSideEmptyDictionary.Count == 0)
            {
                _log.Info("not need to merge symbol.");
                return;
            }

            _log.Info("Start apply oneside empty symbols.");
            foreach (var sym in MergeOneSideEmptyDictionary)
            {
                // Each key is a program number and each value is the symbol written into the
                // program list for it.
                ProgramListData.ApplyMergeSymbols(sym.Key, sym.Value);
            }
            _log.Info("End apply oneside empty symbols.");
        }

        /// <summary>
        /// マージされた後のProramListを返却する
        /// </summary>
        /// <returns></returns>
        internal Dictionary<string, string> GetMergedDictionary()
        {
            var progList = ProgramListData.GetData();
            if (progList == null || progList.Count == 0)
            {
                // Returns null, not an empty dictionary, when there are no programs.
                return null;
            }

            var result = new Dictionary<string, string>();
            foreach (var prog in ProgramListData.GetData())
            {
                // Dictionary.Add throws ArgumentException if two programs share a PrgNo.
                result.Add(prog.PrgNo, prog.Symbol);
            }
            return result;
        }

        /// <summary>
        /// コントローラーより取得したシンボルリストをもとにシンボル残数を計算する
        /// </summary>
        internal void RecalcSymbolRest()
        {
            if (StartupData.DefaultSymbolRest == null)
            {
                return;
            }
            var progSymbols = ProgramListData?.GetData()?.Select(programData => programData.Symbol)?.ToArray();
            var progCount = progSymbols?.Count();
            // The counts must match because symbols are compared by position; otherwise
            // CurrentSymbolRest is left unchanged.
            if (progCount != StartupData.Symbols.Count() || progSymbols == null)
            {
                //要求側とコントローラ側のシンボルリストの要素数が異なる
                return;
            }
            // Starts from the default count and adjusts per position. A project symbol against a
            // blank controller slot subtracts one, the reverse adds one, and both or neither
            // change nothing. A default of 10 with project A, B against two blank controller slots
            // gives 8.
            StartupData.CurrentSymbolRest = StartupData.DefaultSymbolRest;
            for (int i = 0; i < progSymbols.Count(); i++)
            {
                if (!string.IsNullOrWhiteSpace(progSymbols[i]) && string.IsNullOrWhiteSpace(StartupData.Symbols[i]))
                {
                    StartupData.CurrentSymbolRest--;
                }
                else if (string.IsNullOrWhiteSpace(progSymbols[i]) && !string.IsNullOrWhiteSpace(StartupData.Symbols[i]))
                {
                    StartupData.CurrentSymbolRest++;
                }
            }
            _log.Debug($"RecalcSymbolRest: {StartupData.CurrentSymbolRest}");
        }

        public void SetProgramTaskStatus(TaskStatus taskStatus)
        {
            // The header is prepended to the status's program number to form the ProgNo used in
            // the loaded collection.
            string tmpProgNo = StaticConstants.ProgNumberHeader + taskStatus.PrgNo;

            // InternalProgCollectionに読み込まれたプログラムが指定番号であるものがあれば、そのProgModelを設定
            foreach (var internalProg in FileIO.InternalProgCollection)
            {
                if (internalProg.ProgNo == tmpProgNo)
                {
                    // Only the first matching loaded program is updated; with no match nothing
                    // happens.
                    internalProg.ProgModel.SetProgramTaskStatus(taskStatus);
                    return;
                }
            }
        }

        /// <summary>
        /// 選択状態情報を返却する。
        /// </summary>
        private class TabList : ITabList
        {
            public bool IsSelected { get; set; }

            public string PrgNo { get; set; }

            public int TabOrder { get; set; }
        }
    }
}
