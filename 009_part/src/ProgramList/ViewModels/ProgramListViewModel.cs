/*
 * View model for the program list: it exposes the ProgramListItem's ProgramData entries as a
 * lazily built collection of ProgramViewModel rows, and it turns grid and context-menu actions
 * into event-aggregator messages. Opening a program, by double click or by any of the three
 * open-style menu commands, publishes OpenProgramEvent and marks the row and its model as read.
 * Renaming a symbol takes two steps. First the symbol-edit command publishes EditmodeStartEvent so
 * the view puts the cell in edit mode; later the view calls CanExecute on EditModeEndingCommand,
 * which validates the new symbol and applies it on the ProgramListItem. Changes reported by the
 * ProgramListItem are re-raised to the view through ProgramDataListChanged.
 */
using Common.DialogWindow.ViewModels;
using Common.Helper;
using Common.Helper.Controls;
using EventAggregator;
using Prism.Commands;
using Prism.Events;
using ProgramList.Models;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace ProgramList.ViewModels
{
    public class ProgramListViewModel : DialogWindowBaseViewModel
    {
        // イベントアグリゲーター
        private IEventAggregator _ea;

        /// <summary>
        /// Created on first read of Items rather than in the constructor; see buildViewModels.
        /// </summary>
        private System.Lazy<ObservableCollection<ViewModels.ProgramViewModel>> _items;

        /// <summary>
        /// The first access builds the collection, and later accesses return that same instance.
        /// </summary>
        public ObservableCollection<ViewModels.ProgramViewModel> Items
        {
            get
            {
                return _items.Value;
            }
        }

        /// <summary>
        /// Source model: its ProgramDataList backs Items, and it performs symbol validation,
        /// renaming and property-status updates.
        /// </summary>
        private Models.ProgramListItem _programListItem { get; set; }

        // プログラムリスト一覧で行選択されたアイテムの情報用
        public ProgramViewModel SelectParam { get; set; }

        // 行選択されたアイテムのシンボル名
        public string SelectSymbol { get; set; } 

        // プログラムデータ関連変更時処理
        public event EventHandler ProgramDataListChanged;

        #region 定義
        /// <summary>
        /// Publishes OpenProgramEvent for the given row and marks it read; the create, open and
        /// display menu commands all reuse it with SelectParam.
        /// </summary>
        public DelegateCommand<ProgramViewModel> DoubleClickCommand { get; } // ダブルクリック時コマンド
        #endregion

        #region ICommandメンバ
        // プログラム生成時コマンド
        public ICommand ProgramCreateCommand => new DelegateCommand(ProgramCreateCmd, Dummy);

        // プログラム開く時コマンド
        public ICommand ProgramOpenCommand => new DelegateCommand(ProgramOpenCmd, Dummy);

        // プログラム表示時コマンド
        public ICommand ProgramDispCommand => new DelegateCommand(ProgramDispCmd, Dummy);

        // シンボル名編集時コマンド
        public ICommand ProgramSymbolEditCommand => new DelegateCommand(ProgramSymbolEditCmd, Dummy);

        // プログラム名編集粋出(プログラム名編集時)
        public ICommand EditModeEndingCommand => new DelegateCommand<object[]>(EditModeEndingCmd, (param) => CancelEditModeEndingCmd(param));

        // プログラム名編集粋出(プログラムリストのコンテキストメニュー起点時)
        public ICommand ContextSymbolEditCommand => new DelegateCommand<object[]>(ContextSymbolEditCmd, (param) => true);
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ea"></param>
        /// <param name="pListItem"></param>
        public ProgramListViewModel(IEventAggregator ea, Models.ProgramListItem pListItem)
        {
            _ea = ea;
            // Runs before _programListItem is assigned below; this works because the collection
            // factory reads that field only when Items is first accessed.
            buildViewModels();

            DoubleClickCommand = new DelegateCommand<ProgramViewModel>((item) =>
            {
                // IF経由でAsisControlServerに通知(プログラムリストからのプログラムオープン)
                if (item == null) return;
                // Nothing is published for a null row, e.g. a menu command run while SelectParam
                // is null.
                ea.GetEvent<OpenProgramEvent>().Publish(new OpenProgramValue(item.ProgNo));
                item.IsRead = true;

                // モデルにも反映
                foreach (ProgramData model in pListItem.ProgramDataList)
                {
                    // Stops at the first model whose PrgNo equals the row's ProgNo, so any later
                    // model with the same number keeps its IsRead value.
                    if (model.PrgNo == item.ProgNo)
                    {
                        model.IsRead = true;
                        break;
                    }
                }
            });

            _programListItem = pListItem;
            // Re-raises the model's change notification with this view model as sender; the view
            // subscribes to it to re-autosize grid columns.
            _programListItem.ProgramDataListChanged += (sender, e) =>
            {
                ProgramDataListChanged?.Invoke(this, e);
            };
        }

        private void buildViewModels()
        {
            // ProgramDataからProgramViewModelを生成
            Func<ProgramData, ProgramViewModel> itemVMCreator = (model) => { return new ProgramViewModel(model); };
            // ProgramListItemのプログラムデータからViewModelコレクションを生成
            Func<ObservableCollection<ViewModels.ProgramViewModel>> vmColCreator = () => { return new ObservableViewModelCollection<ProgramViewModel, ProgramData>(_programListItem.ProgramDataList, itemVMCreator); };
            // The factory hands ProgramDataList to ObservableViewModelCollection, with
            // itemVMCreator as the per-item ProgramViewModel factory.
            _items = new Lazy<ObservableCollection<ViewModels.ProgramViewModel>>(vmColCreator);
        }

        #region ICommand実装
        #region プログラム名編集時
        /// <summary>
        /// Execute does nothing. The view calls only CanExecute, so all the work happens in
        /// CancelEditModeEndingCmd.
        /// </summary>
        private void EditModeEndingCmd(object[] param)
        {
        }
        /// <summary>
        /// Serves as the CanExecute predicate: param[0] is the edited ProgramViewModel and param[1]
        /// the editor text. A changed value that CheckSymbol rejects returns false and changes
        /// nothing. An unchanged value skips both the check and the rename. Both true paths set
        /// IsModify.
        /// </summary>
        internal bool CancelEditModeEndingCmd(object[] param)
        {
            // 選択行情報、プログラム名変数、カレントシンボル値変数
            ProgramViewModel progData = param[0] as ProgramViewModel;
            string newSymbol = param[1].ToString();
            // Captured before ChangeSymbolRest, which needs both the old and the new symbol.
            string oldSymbol = progData.Symbol;

            // 入力値とカレントのシンボル値が等しくない場合は値チェック
            if (!newSymbol.Equals(progData.Symbol))
            {
                // プログラムリストの入力値チェック
                if (!_programListItem.CheckSymbol(progData, newSymbol)) return false;

                // プログラムリストの変更
                _programListItem.ChangeSymbolRest(oldSymbol, newSymbol);
            }

            // 対象のViewの再描画用
            _programListItem.IsModify = true;
            return true;
        }
        #endregion

        #region コンテキストメニュー用メソッド
        /// <summary>
        /// コンテキストメニュー・プログラム生成時イベントの実行メソッド
        /// </summary>
        private void ProgramCreateCmd()
        {
            // ダブルクリック時イベントと同等と判断
            DoubleClickCommand.Execute(SelectParam);
        }

        /// <summary>
        /// コンテキストメニュー・プログラムを開く時イベントの実行メソッド
        /// </summary>
        private void ProgramOpenCmd()
        {
            // ダブルクリック時イベントと同等と判断
            DoubleClickCommand.Execute(SelectParam);
        }

        /// <summary>
        /// コンテキストメニュー・プログラムを表示時イベントの実行メソッド
        /// </summary>
        private void ProgramDispCmd()
        {
            // ダブルクリック時イベントと同等と判断
            DoubleClickCommand.Execute(SelectParam);
        }

        /// <summary>
        /// コンテキストメニュー・シンボル名編集時イベントの実行メソッド
        /// </summary>
        private void ProgramSymbolEditCmd()
        {
            // Pairs the right-clicked row with the cell text saved in the view's CVPContext; this
            // array is carried inside EditmodeStartValue.
            object[] objs = { SelectParam, SelectSymbol };

            // Each read of the property builds a new DelegateCommand, so this executes a fresh
            // instance.
            ContextSymbolEditCommand.Execute(objs);
        }

        private void ContextSymbolEditCmd(object[] param)
        {
            // The view handles this on the UI thread by opening a cell of the grid's active record
            // for editing.
            _ea.GetEvent<EditmodeStartEvent>().Publish(new EditmodeStartValue(param));
        }
        #endregion
        #endregion

        #region ダミーメソッド群
        /// <summary>
        /// 汎用的なダミーメソッド
        /// </summary>
        /// <returns></returns>
        private bool Dummy()
        {
            // Used as CanExecute for the four parameterless commands, so they can always execute.
            return true;
        }
        
        /// <summary>
        /// プログラムリストにプログラム情報反映
        /// </summary>
        public void UpdatePropertyStatus(string prgNo, bool isPropertyCompleted)
        {
            // Delegates to the model, which updates the entry matching prgNo.
            _programListItem.ChangeIsPropertyCompleted(prgNo, isPropertyCompleted);
        }
        #endregion
    }
}
