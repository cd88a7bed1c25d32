/*
 * Code-behind for the program-list grid, an Infragistics data grid whose rows are ProgramViewModel
 * items. It forwards double clicks to the view model's DoubleClickCommand. A cell may enter edit
 * mode only when editing is started here, either by a single click on the already active cell or
 * by the EditmodeStartEvent raised from the symbol-edit menu; the _isSClick and _isSEdit flags
 * carry that permission into XamDataGrid_EditModeStarting. While a symbol is edited,
 * ProgramListSymbolEditEvent is published true and then false, and leaving the editor validates
 * the new symbol through the view model, keeping focus in the editor if it is rejected.
 * Right-click menus are chosen per row state, columns are auto-sized when data changes, and
 * ProgNoComparer orders program numbers numerically.
 */
using Common.DialogWindow.Views;
using Common.Globalization;
using Common.Helper.Controls;
using EventAggregator;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Editors.Events;
using Prism.Commands;
using Prism.Events;
using ProgramList.ViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Linq;

namespace ProgramList.Views
{
    /// <summary>
    /// ProgramList.xaml の相互作用ロジック
    /// </summary>
    public partial class ProgramList : UserControl
    {
        // プログラムリスト行クリック判定
        private bool _isSClick = false;

        // シンボル名編集判定
        private bool _isSEdit = false;

        /// <summary>
        /// One menu for each row state (open, create, display), plus a symbol-only menu. In the
        /// first three, the item at index 1 is the symbol-edit entry that CVPContext enables or
        /// disables.
        /// </summary>
        private ContextMenu PrgOpenMenu = new ContextMenu();
        private ContextMenu PrgCreateMenu = new ContextMenu();
        private ContextMenu PrgDispMenu = new ContextMenu();
        private ContextMenu SymbolMenu = new ContextMenu();

        private IEventAggregator _ea;

        public ProgramList(IEventAggregator ea)
        {
            InitializeComponent();

            _ea = ea;

            // ThreadOption.UIThread makes ContextSymbolEdit run on the UI thread, which it needs
            // because it touches grid cells and editors.
            ea.GetEvent<EditmodeStartEvent>().Subscribe(ContextSymbolEdit, ThreadOption.UIThread);
        }

        /// <summary>
        /// コンテキストメニューのシンボル名編集の実行メソッド
        /// </summary>
        /// <param name="value"></param>
        private void ContextSymbolEdit(EditmodeStartValue value)
        {
            // データレコードをDataGridのカレントレコードから取得し、Cell位置を取得する
            DataRecord activeRecord = XamDataGridProgramList.ActiveRecord as DataRecord;
            if (activeRecord == null) return;
            // Edits the cell at index 2 of the grid's active record, not necessarily the
            // right-clicked cell, so changing the field order changes which cell is edited.
            CellValuePresenter cvp = CellValuePresenter.FromCell(activeRecord.Cells[2]);
            if (cvp == null) return;
            cvp.IsSelected = true;
            ValueEditor editor = cvp?.Editor;

            // The flag is set only for the duration of StartEditMode, so
            // XamDataGrid_EditModeStarting lets just this programmatic edit through.
            _isSEdit = true;
            StartEditMode(editor);
            _isSEdit = false;
        }

        /// <summary>
        /// マウス左クリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CellValuePresenter_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // クリックセル情報取得
            CellValuePresenter cvp = sender as CellValuePresenter;
            if (cvp == null) return;

            // データレコード取得
            var dataRecord = cvp.DataContext as DataRecord;
            if (dataRecord == null) return;

            // プログラム情報取得
            var prgData = dataRecord?.DataItem as ProgramViewModel;
            if (prgData == null) return;

            // プログラムリスト情報取得
            ProgramListViewModel vm = this.DataContext as ProgramListViewModel;
            if (vm == null) return;

            // ダブルクリック時
            if (e.ClickCount > 1)
            {
                // プログラムを開く(IF経由)
                vm.DoubleClickCommand.Execute(prgData);

                // Handled stops the second click from reaching the cell or its editor after the
                // program has been opened.
                e.Handled = true;
                return;
            }

            // シングルクリック時
            if (cvp.IsActive && !cvp.IsInEditMode)
            {
                // イベントが子要素に受け渡されないように制御
                e.Handled = true;

                // プログラムリストクリック判定
                _isSClick = true;

                // The finally block resets _isSClick even if StartEditMode throws, so later edit
                // attempts are not let through by a stale flag.
                try
                {
                    // 行選択処理
                    vm.SelectParam = prgData;

                    // シングルクリック時Editor開始
                    StartEditMode(cvp.Editor);
                }
                finally
                {
                    _isSClick = false;
                }
            }
        }

        /// <summary>
        /// シングルクリック/コンテキストメニューからのシンボル名編集開始
        /// </summary>
        /// <param name="valueEditor"></param>
        private void StartEditMode(ValueEditor valueEditor)
        {
            // シンボル名編集開始
            valueEditor.StartEditMode();

            // フォーカス変更判定
            valueEditor.PreviewLostKeyboardFocus += ValueEditor_PreviewLostKeyboardFocus;

            // シンボル名編集終了判定
            valueEditor.EditModeEnded += ValueEditor_EditModeEnded;

            // シンボル名編集モードアクティブ(プログラムリスト)
            _ea.GetEvent<ProgramListSymbolEditEvent>().Publish(true);
        }

        /// <summary>
        /// シンボル名編集モード開始前イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XamDataGrid_EditModeStarting(object sender, EditModeStartingEventArgs e)
        {
            // プログラムリストクリック判定(True:処理継続)
            if (_isSClick) return;

            // シンボル名編集判定(True:処理継続)
            if (!_isSEdit)
            {
                // セルの型がFilterCellの場合は用途が異なるため return する
                if (e.Cell is FilterCell) return;

                // 編集モードに遷移しない
                e.Cancel = true;
            }
        }

        /// <summary>
        /// プログラム名編集(フォーカス変更イベント)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ValueEditor_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // 編集イベント抑止解除
            XamTextEditor textEditor = (XamTextEditor)sender;
            // Detaches itself first so that focus changes caused while handling, such as
            // EndEditMode or the window opened below, don't re-enter this handler; it is
            // re-attached only on rejection. The cast assumes the editor is a XamTextEditor.
            textEditor.PreviewLostKeyboardFocus -= ValueEditor_PreviewLostKeyboardFocus;

            // シンボル名編集時属性
            var vm = (ProgramListViewModel)this.DataContext;

            // シンボル名変更処理
            bool result = vm.EditModeEndingCommand.CanExecute(new object[] { vm.SelectParam, textEditor.Text });
            // CanExecute does the validation and, when the symbol differs and passes CheckSymbol,
            // the rename itself; true means the symbol was accepted or left unchanged.
            if (result)
            {
                // Ends edit mode; the EditModeEnded handler attached in StartEditMode then
                // detaches itself and publishes false.
                textEditor.EndEditMode(true, false);
            }
            else
            {
                // 編集モード発火時はイベント中断
                e.Handled = true;

                // Because Handled was set, focus stays in the editor, and selecting all of its
                // text lets the user retype the rejected symbol.
                textEditor.SelectAll();

                // プログラムエリアウィンドウを開く
                _ea.GetEvent<OpenProgramAreaWindowEvent>().Publish(new ProgramAreaWindowValue("ProgramList"));

                // 一度処理後に再イベント設定
                Dispatcher.BeginInvoke(
                    (Action)(() =>
                    {
                        // プログラム名編集時(フォーカス変更イベント再有効化)
                        textEditor.PreviewLostKeyboardFocus += ValueEditor_PreviewLostKeyboardFocus;
                    }),
                    DispatcherPriority.ContextIdle);

                // Returns with the handler still detached. The queued ContextIdle callback
                // re-attaches it, so focus events processed before then, such as those from
                // opening the window, are not validated again.
                return;
            }
        }

        /// <summary>
        /// プログラムリストのシンボル名編集完了時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ValueEditor_EditModeEnded(object sender, Infragistics.Windows.Editors.Events.EditModeEndedEventArgs e)
        {
            // 編集イベント抑止
            ((ValueEditor)sender).EditModeEnded -= ValueEditor_EditModeEnded;

            // シンボル名編集モードインアクティブ(プログラムリスト)
            _ea.GetEvent<ProgramListSymbolEditEvent>().Publish(false);
        }

        /// <summary>
        /// コンテキストメニュー作成
        /// </summary>
        private void CreateContextMenu()
        {
            // Menus are bound to this view model's commands, so nothing is built while the
            // DataContext is something else.
            ProgramListViewModel vm = this.DataContext as ProgramListViewModel;
            if (vm == null) return;
            // A class handler fires for every CellValuePresenter in the application, so CVPContext
            // receives each ContextMenuOpening and must filter by sender.
            EventManager.RegisterClassHandler(typeof(CellValuePresenter), FrameworkElement.ContextMenuOpeningEvent, new ContextMenuEventHandler(CVPContext));

            // (プログラム生成時)コンテキストメニューの[シンボル名編集]オブジェクトの設定
            var mi_symbol = new MenuItem()
            {
                Header = ResourceService.GetString("ProgramNameEdit"),
                Command = vm.ProgramSymbolEditCommand
            };

            // コンテキストメニュー追加(プログラム生成時:シンボル名編集必須)
            var mi_createPrg = new MenuItem()
            { Header = ResourceService.GetString("ProgramCreate"), Command = vm.ProgramCreateCommand };
            // Order matters: the command item goes at index 0 and symbol edit at index 1, the
            // position CVPContext reads.
            PrgCreateMenu.Items.Add(mi_createPrg);
            PrgCreateMenu.Items.Add(mi_symbol);

            // コンテキストメニュー追加(プログラムを開く)
            var mi_openPrg = new MenuItem()
            { Header = ResourceService.GetString("ProgramOpen"), Command = vm.ProgramOpenCommand };
            PrgOpenMenu.Items.Add(mi_openPrg);
            // A fresh MenuItem is needed for each menu because a WPF element can have only one
            // logical parent.
            mi_symbol = new MenuItem() { Header = ResourceService.GetString("ProgramNameEdit"), Command = vm.ProgramSymbolEditCommand };
            PrgOpenMenu.Items.Add(mi_symbol);

            // コンテキストメニュー追加(プログラム表示)
            var mi_dispPrg = new MenuItem()
            { Header = ResourceService.GetString("ProgramDisplay"), Command = vm.ProgramDispCommand };
            PrgDispMenu.Items.Add(mi_dispPrg);
            mi_symbol = new MenuItem() { Header = ResourceService.GetString("ProgramNameEdit"), Command = vm.ProgramSymbolEditCommand };
            PrgDispMenu.Items.Add(mi_symbol);

            // コンテキストメニュー追加(シンボル名編集)
            mi_symbol = new MenuItem() { Header = ResourceService.GetString("ProgramNameEdit"), Command = vm.ProgramSymbolEditCommand };
            // SymbolMenu holds only the symbol-edit entry, at index 0.
            SymbolMenu.Items.Add(mi_symbol);
        }

        /// <summary>
        /// 右クリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CVPContext(object sender, ContextMenuEventArgs e)
        {
            // クリックセル情報取得
            CellValuePresenter cvp = sender as CellValuePresenter;
            if (cvp == null) return;

            // データレコード取得
            ViewModels.ProgramViewModel dataRecord = cvp.Record.DataItem as ViewModels.ProgramViewModel;
            // Cells whose record is not a ProgramViewModel return here without changing the cell's
            // menu or the selection.
            if (dataRecord == null) return;

            // プログラムリスト情報取得
            ProgramListViewModel vm = this.DataContext as ProgramListViewModel;
            if (vm == null) return;

            // 選択アイテム設定(ハンドルに保存)
            vm.SelectParam = dataRecord;

            //[All] シンボル値保存
            ValueEditor editor = cvp.Editor;
            if (editor == null) return;
            // The saved text becomes param[1] of ProgramSymbolEditCmd and so travels in
            // EditmodeStartEvent.
            vm.SelectSymbol = editor.Text;

            //[All] ヘッダとシンボルの時のみコンテキスト有効、それ以外は設定を解除
            if ((cvp.Field).Name == "Header" || (cvp.Field).Name == "Symbol")
            {
                // IsRead
                if (dataRecord.IsRead)
                {
                    // IsRead takes precedence over IsSave, and a row with neither gets the create
                    // menu. In each menu the symbol-edit item is enabled only on the Symbol
                    // column. For example, with IsRead false and IsSave true, a right-click on
                    // Header shows PrgOpenMenu with symbol edit disabled, while on Symbol it is
                    // enabled.
                    var mi = PrgDispMenu.Items.GetItemAt(1) is MenuItem ? PrgDispMenu.Items.GetItemAt(1) as MenuItem : null;
                    if (mi != null) mi.IsEnabled = ((cvp.Field).Name == "Symbol");
                    cvp.ContextMenu = PrgDispMenu;
                    return;
                }
                // IsSave
                else if (dataRecord.IsSave)
                {
                    // Saved but unread row: same index-1 toggle, on the open menu.
                    var mi = PrgOpenMenu.Items.GetItemAt(1) is MenuItem ? PrgOpenMenu.Items.GetItemAt(1) as MenuItem : null;
                    if (mi != null) mi.IsEnabled = ((cvp.Field).Name == "Symbol");
                    cvp.ContextMenu = PrgOpenMenu;
                    return;
                }
                // IsCreate
                else
                {
                    // Neither read nor saved: same index-1 toggle, on the create menu.
                    var mi = PrgCreateMenu.Items.GetItemAt(1) is MenuItem ? PrgCreateMenu.Items.GetItemAt(1) as MenuItem : null;
                    if (mi != null) mi.IsEnabled = ((cvp.Field).Name == "Symbol");
                    cvp.ContextMenu = PrgCreateMenu;
                    return;
                }
            }

            // コンテキストメニュー無効化
            cvp.ContextMenu = null;
            // Other columns get no menu, and SelectParam is cleared so no row stays selected from
            // this right-click.
            vm.SelectParam = null;
        }

        /// <summary>
        /// DataContext変更イベント
        /// </summary>
        private void XamDataGridProgramList_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // コンテキストメニュー作成
            CreateContextMenu();

            // プログラムデータプロパティ変更イベント登録解除
            var oldListVM = e.OldValue as ProgramListViewModel;
            // Moves the ProgramDataListChanged subscription from the old view model to the new
            // one, so only the current one triggers auto-sizing.
            if (e.OldValue is ProgramListViewModel)
                oldListVM.ProgramDataListChanged -= OnProgramDataListChanged;

            // プログラムデータプロパティ変更イベント登録
            var newListVM = e.NewValue as ProgramListViewModel;
            if (e.NewValue is ProgramListViewModel)
                newListVM.ProgramDataListChanged += OnProgramDataListChanged;
        }

        /// <summary>
        /// Re-auto-sizes every field whose DataValueChangedNotificationsActive setting is true;
        /// ToList is needed because ForEach is defined on List, not on IEnumerable.
        /// </summary>
        private void OnProgramDataListChanged(Object sender, EventArgs e)
        {
            // プログラムリストグリット有効フィールドに対してオートサイズを設定
            XamDataGridProgramList
                .DefaultFieldLayout
                .Fields
                    .Where(field => field.Settings.DataValueChangedNotificationsActive == true)
                    .ToList()
                        .ForEach(field =>
                    {
                        PerformAutoSize(field);
                    });
        }

        /// <summary>
        /// データが変更されたときに発行されるイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XamDataGridProgramList_DataValueChanged(object sender, DataValueChangedEventArgs e)
        {
            // Only the field whose value changed is resized.
            PerformAutoSize(e.Field);
        }

        /// <summary>
        /// PerformAutoSize実行
        /// </summary>
        /// <param name="field"></param>
        private void PerformAutoSize(Field field)
        {
            // Extents are calculated for all three scopes (all records, records in view and
            // viewable records), taking both labels and data cells into account, before the
            // auto-size is applied across all records.
            field.CalculateAutoSizeExtent(FieldAutoSizeOptions.Label | FieldAutoSizeOptions.DataCells, FieldAutoSizeScope.AllRecords);
            field.CalculateAutoSizeExtent(FieldAutoSizeOptions.Label | FieldAutoSizeOptions.DataCells, FieldAutoSizeScope.RecordsInView);
            field.CalculateAutoSizeExtent(FieldAutoSizeOptions.Label | FieldAutoSizeOptions.DataCells, FieldAutoSizeScope.ViewableRecords);
            field.PerformAutoSize(FieldAutoSizeOptions.Label | FieldAutoSizeOptions.DataCells, FieldAutoSizeScope.AllRecords);
        }
    }

    /// <summary>
    /// プログラムリストのプログラムNo.ソート用Comparerクラス
    /// </summary>
    public class ProgNoComparer : IComparer
    {
        //ロガー
        private static log4net.ILog _log = Common.Logger.GetLogger();

        /// <summary>
        /// When both names convert through ProgFileNameToIntID, the numbers are compared as
        /// integers. For example, IDs 9 and 10 give 9.CompareTo(10) &lt; 0, so 9 sorts before 10
        /// rather than after it as text would.
        /// </summary>
        public int Compare(object x, object y)
        {
            // 比較失敗でi=-1を返すケースを作ることがないよう、先頭文字列の番号を返すこととした
            // ※ProgramListのインデックスの非数値は暴挙と考えるがゆえ

            string lhs = x as string;
            string rhs = y as string;
            int lhsNo;
            int rhsNo;

            // A null or non-string argument on either side returns -1, even when both sides are
            // null.
            if (lhs == null || rhs == null) return -1;

            if (SelCommon.ProgFileNameUtil.ProgFileNameToIntID(lhs, out lhsNo) &&
                SelCommon.ProgFileNameUtil.ProgFileNameToIntID(rhs, out rhsNo)
               )
            {
                return lhsNo.CompareTo(rhsNo);
            }

            return lhsNo;
        }
    }
}
