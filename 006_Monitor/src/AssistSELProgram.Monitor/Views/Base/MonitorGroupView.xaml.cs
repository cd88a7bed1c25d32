/*
 * Code-behind for a monitor group view that shows either a port-flag grid or a variable grid,
 * chosen by whether the DataContext is a BasePortFlagGroupViewModel. Initialize, run by the
 * view-model constructor or the designer path, picks the visible area, binds ScrollVerticalOffset
 * two-way to the view model's DisplayRowIndex and wires the dialog requests and
 * DisplayNumberChanged. Port-flag selection changes are filtered so that only the active row's
 * existing bits stay selected, then handed to the view model as SelectPortFlagViewModels, and a
 * tooltip opens on the active cell while the pointer is over it. The cellPresenterWithToolTip
 * field is shared by the tooltip methods to remember the presenter that ShowToolTip last gave a
 * tooltip. Scroll offset and visible-record lists flow between the grids and the view model
 * through CellsInViewChanged and OnScrollVerticalOffsetChanged, and two converters at the end map
 * values to Visibility.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using Infragistics.Windows;
using Infragistics.Windows.Controls;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.Helpers;
using Monitor.Models.Base;
using Monitor.Models.BasePortFlag;
using Monitor.Models.BaseVariable;
using Monitor.ViewModels.Base;
using Monitor.ViewModels.BasePortFlag;
using Monitor.ViewModels.BaseVariable;
using Monitor.Views.Dialog;

namespace Monitor.Views.Base
{
    /// <summary>
    /// MonitorGroupView.xaml の相互作用ロジック
    /// </summary>
    public partial class MonitorGroupView : UserControl
    {
        /// <summary>
        /// Presenter that ShowToolTip last gave an open tooltip; ShowToolTip clears it before
        /// making a new one, and CellPresenter_MouseLeave clears it once the pointer is really
        /// outside the cell.
        /// </summary>
        private CellValuePresenter cellPresenterWithToolTip;

        /// <summary>
        /// DataContext が BasePortFlagGroupViewModel の場合に使用する
        /// </summary>
        public static readonly DependencyProperty ScrollVerticalOffsetProperty =
            DependencyProperty.Register(
            "ScrollVerticalOffset",
            typeof(double),
            typeof(MonitorGroupView),
            new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (obj, e) => ((MonitorGroupView)obj).OnScrollVerticalOffsetChanged()));

        /// <summary>
        /// Two-way bound to DisplayRowIndex in Initialize; every change, from code or from the
        /// binding, runs OnScrollVerticalOffsetChanged through the metadata callback, which pushes
        /// the value into both grids' scroll info.
        /// </summary>
        public double ScrollVerticalOffset
        {
            get { return (double)GetValue(ScrollVerticalOffsetProperty); }
            set { this.SetValue(ScrollVerticalOffsetProperty, value); }
        }

        /// <summary>
        /// MonitorGroupViewクラスのコンストラクタです。
        /// </summary>
        public MonitorGroupView()
        {
            InitializeComponent();

            // The default value of the design-mode flag's metadata is true only inside a designer;
            // at run time this constructor leaves Initialize to the view-model constructor,
            // because Initialize needs a DataContext.
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                // Designer用の初期化
                this.Initialize();
            }
        }

        /// <summary>
        /// MonitorGroupViewクラスのコンストラクタです。
        /// </summary>
        /// <param name="viewModel"></param>
        public MonitorGroupView(BaseGroupViewModel viewModel) : this()
        {
            // DataContext has to be set before Initialize, since every branch there tests or casts
            // it.
            this.DataContext = viewModel;

            this.Initialize();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void Initialize()
        {
            // フラグ送受信域番号グループ/シーケンス送受信域番号グループの制御表示
            if (this.DataContext is BasePortFlagGroupViewModel)
            {
                // Exactly one of the two program-number areas is shown: a port-flag view model
                // shows the flag area, and any other DataContext, null included, shows the
                // variable area.
                this.FlagProgramNoArea.Visibility = Visibility.Visible;
                this.VariableProgramNoArea.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.FlagProgramNoArea.Visibility = Visibility.Collapsed;
                this.VariableProgramNoArea.Visibility = Visibility.Visible;
            }

            // 制御対象：垂直スクロール
            this.SetBinding(MonitorGroupView.ScrollVerticalOffsetProperty, new Binding("DisplayRowIndex"));

            // Only port-flag groups report DisplayNumberChanged to this view; the handler selects
            // the cell whose bit number matches and scrolls it into view.
            if (this.DataContext is BasePortFlagGroupViewModel)
            {
                ((BasePortFlagGroupViewModel)this.DataContext).DisplayNumberChanged += this.XamDataGridPortFlag_DisplayNumberChanged;
            }

            // 各行の数値入力ダイアログ表示要求に、数値入力ダイアログで答える
            var groupViewModel = this.DataContext as BaseGroupViewModel;
            // Each row and each variable answers its dialog request with ValueInputDialog.Show on
            // the request's event args; the null-conditional operators skip this when the
            // DataContext is not a BaseGroupViewModel or when a list is null.
            groupViewModel?.RowViewModels?.ForEach(row => row.ShowValueInputDialogRequest.Raised += (s, e) => ValueInputDialog.Show(e));
            groupViewModel?.VariableViewModels?.ForEach(variable => variable.ShowValueInputDialogRequest.Raised += (s, e) => ValueInputDialog.Show(e));
        }

        #region イベントハンドラ

        /// <summary>
        /// XamDataGridPortFlagで、グリッドの行と列(ビット)が変更した時に発生するイベントのイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XamDataGridPortFlag_SelectNewRow(object sender, Infragistics.Windows.DataPresenter.Events.SelectedItemsChangedEventArgs e)
        {
            XamDataGrid xamDataGrid = sender as XamDataGrid;
            if (xamDataGrid == null) return;

            // The handler detaches itself while it changes IsSelected on cells, because each
            // change would raise SelectedItemsChanged again and re-enter this method; it is
            // attached again after the loop.
            xamDataGrid.SelectedItemsChanged -= this.XamDataGridPortFlag_SelectNewRow;

            // 行内の選択セルを調べる
            var isClearActiveCell = false;
            // The cells are copied with ToList so that clearing IsSelected does not alter the
            // collection being enumerated.
            foreach (var cell in xamDataGrid.SelectedItems.Cells.Cast<Cell>().ToList())
            {
                // When the active cell is in field 17, the control-value column, only the active
                // cell keeps its selection; any other active field, or no active cell (which
                // yields -1), takes the bit-column rules below.
                if ((xamDataGrid.ActiveCell?.Field.Index ?? -1) == 17)
                {
                    // 制御値欄について

                    if (cell != xamDataGrid.ActiveCell)
                    {
                        // 制御値欄以外のフィールドを選択している場合
                        // 全選択に対する非選択の制御をランダムにしないように非選択設定
                        cell.IsSelected = false;
                    }
                }
                else
                {
                    // ビット欄に対して、表示ビットでない場合は非選択扱いにする。

                    if ((xamDataGrid.ActiveCell?.Record.Index ?? -1) != cell.Record.Index)
                    {
                        // アクティブセルと異なる行の場合は、非選択として取り扱う。
                        // 全選択に対する非選択の制御をランダムにしないように非選択設定
                        cell.IsSelected = false;
                        continue;
                    }

                    // Bit columns start at field index 1, so field 1 maps to Bit[0] and field 16
                    // to Bit[15]; field 0 gives -1 and field 17 gives 16, which both fall outside
                    // 0–15 and are deselected.
                    var index = cell.Field.Index - 1;
                    if (index < 0 || 15 < index)
                    {
                        // 非選択として取り扱う。
                        // 全選択に対する非選択の制御をランダムにしないように非選択設定
                        cell.IsSelected = false;
                        continue;
                    }

                    // The cell's row item is read as a port-flag row so that its Bit slot for this
                    // column can be checked.
                    var flagViewModel = cell.Record.DataItem as BasePortFlagRowViewModel;
                    // A null Bit slot is a position with no bit; the cell is deselected, and if it
                    // is also the active cell its active state is dropped after the loop.
                    if (flagViewModel.Bit[index] == null)
                    {
                        // 非選択として取り扱う。
                        // 全選択に対する非選択の制御をランダムにしないように非選択設定
                        cell.IsSelected = false;
                        if (cell == xamDataGrid.ActiveCell)
                        {
                            isClearActiveCell = true;
                        }
                    }
                }
            }

            // アクティブセルの選択をクリアする
            if (isClearActiveCell)
            {
                // Deactivation waits until after the loop so that ActiveCell stays the same for
                // the comparisons made on every remaining cell.
                xamDataGrid.ActiveCell.IsActive = false;
            }

            // From here on selection changes reach this handler again, and the code below reads
            // the already-filtered selection.
            xamDataGrid.SelectedItemsChanged += this.XamDataGridPortFlag_SelectNewRow;

            // フラグ送受信域群モデルに選択しているセルに対応する送信or受信域モデル群を調べて渡す
            var vm = this.DataContext as BasePortFlagGroupViewModel;
            // Only a port-flag group view model receives the selection; with any other DataContext
            // the filtering above still happens but nothing is handed on.
            if (vm != null)
            {
                var selectPortFlagViewModels = new List<BasePortFlagViewModel>();

                // Only the first selected data item is taken as the row whose Bit array the
                // selected cells index into.
                var rowViewModel = xamDataGrid.SelectedDataItems?.Cast<BasePortFlagRowViewModel>().FirstOrDefault();
                if (rowViewModel != null)
                {
                    // ビット位置が大きくなる方へ送受信域モデル群をセットしてあげる
                    foreach (var index in xamDataGrid.SelectedItems.Cells.Cast<Cell>().Select(cell => cell.Field.Index - 1).OrderBy(index => index))
                    {
                        // Cells are sorted by bit position so the list runs from the lowest bit
                        // upward; e.g. selected fields 5, 2 and 3 give indexes 4, 1 and 2, sorted
                        // to 1, 2, 4, adding Bit[1], Bit[2], Bit[4]. With a 16-slot array the
                        // length check drops field 17's index 16.
                        if (index < rowViewModel.Bit.Length)
                        {
                            selectPortFlagViewModels.Add(rowViewModel.Bit[index]);
                        }
                    }
                }
                // A new list is assigned on every call, even an empty one, so the view model never
                // keeps an earlier selection.
                vm.SelectPortFlagViewModels = selectPortFlagViewModels;
            }

            // ToolTip
            this.XamDataGridPortFlag_ShowToolTip(xamDataGrid);
        }

        /// <summary>
        /// XamDataGridPortFlagで、グリッドの行と列(ビット)が変更中に左右のカーソルキー入力不能位置で押したときに発生するイベントのイベントハンドラ
        /// 本来、このイベントは、不要。
        /// 未選択セルをなくして、SelectNewRowから、SelectedPortFlagChangedするので不要になるのだが
        /// これに気が付くのに時間をかけすぎて、時間内に終わらないので、しかたなくつける。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XamDataGridPortFlag_InvalidBoaderLeftRightKey(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Marking the key as handled stops the grid from moving the active cell onto a column
            // that has no bit; positions use the same field-minus-one mapping to Bit as
            // SelectNewRow.
            var cell = ((XamDataGrid)sender).ActiveCell;
            if (cell == null) return;

            var model = (BasePortFlagRowViewModel)cell.Record.DataItem;
            var index = cell.Field.Index - 1;
            if (e.Key == Key.Left)
            {
                // Left is blocked at Bit[0], on fields outside the bit range, or when the slot to
                // the left is null; e.g. active field 5 gives index 4 and is blocked if Bit[3] is
                // null.
                if (index > 15 || index <= 0 || model.Bit[index - 1] == null)
                {
                    e.Handled = true;
                    return;
                }
            }
            else if (e.Key == Key.Right)
            {
                // Right is blocked at index 15 or beyond, or when the next slot is null; e.g.
                // field 16 gives index 15 and Right is always swallowed there.
                if (index >= 15 || model.Bit[index + 1] == null)
                {
                    e.Handled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// XamDataGridPortFlagで、グリッドの行と列(ビット)が変更中に左右のカーソルキー入力不能位置で押したときに発生するイベントのイベントハンドラ
        /// 本来、このイベントは、不要。
        /// 未選択セルをなくして、SelectNewRowから、SelectedPortFlagChangedするので不要になるのだが
        /// これに気が付くのに時間をかけすぎて、時間内に終わらないので、しかたなくつける。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XamDataGridVariable_InvalidLeftRightKey(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The variable grid never moves the active cell sideways: only Left and Right are
            // swallowed, so Up and Down still move between variables.
            if (e.Key == Key.Left || e.Key == Key.Right)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// XamDataGridVariableで、グリッドのセルの選択時に発生するイベントのイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XamDataGridVariable_CellActivating(object sender, Infragistics.Windows.DataPresenter.Events.CellActivatingEventArgs e)
        {
            // 制御値欄はアクティブにならないようにする。
            if (e.Cell.Field.Index == 0)
            {
                // In the variable grid field 0 is the control-value column; cancelling here means
                // no click or key ever makes it the active cell.
                e.Cancel = true;     // 制御値では、アクティブにしない。
            }
        }
        /// <summary>
        /// XamDataGridPortFlag/XamDataGridVariable で、セルをダブルクリックした時に発生するイベントのイベントハンドラ
        /// 行の制御値欄なら、その行の数値ダブルクリック Command を実行する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CellValuePresenter_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var cellPresenter = (CellValuePresenter)sender;
            var dataItem = cellPresenter.Record?.DataItem;

            // The column that runs the value command depends on the row type: field 17 for
            // port-flag rows, field 0 for variables; a double-click anywhere else does nothing. A
            // presenter without a field gives a null Index, which matches neither.
            if (dataItem is BasePortFlagRowViewModel && cellPresenter.Field?.Index == 17)
            {
                ((BasePortFlagRowViewModel)dataItem).ValueDoubleClickCommand?.Execute();
            }
            else if (dataItem is BaseVariableViewModel && cellPresenter.Field?.Index == 0)
            {
                ((BaseVariableViewModel)dataItem).ValueDoubleClickCommand?.Execute();
            }
        }

        /// <summary>
        /// XamDataGridPortFlag/XamDataGridVariable で、データグリッドのグループボックスの有効無効が変更時に遠隔からのリモート送信ビット数/送信レジスタ数が変更したときに発生するイベントのイベントハンドラ
        /// 選択しているセルはリセットする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GroupBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // グループボックスが有効変更した時に、各グリッドの選択セルはリセットする
            if (!((GroupBox)sender).IsEnabled)
            {
                // フラグ送受信域の選択セルを未選択にする
                this.XamDataGridPortFlag.SelectedItems.OfType<Cell>().ToList().ForEach(cell => { cell.IsSelected = false; });
                // Both grids are reset only when the group box turns disabled, and re-enabling
                // leaves them as they are. The selection is copied with ToList before it is
                // cleared, and the active cell is then deactivated if there is one.
                if (this.XamDataGridPortFlag.ActiveCell != null)
                {
                    this.XamDataGridPortFlag.ActiveCell.IsActive = false;
                }

                // シーケンス送受信域の選択セルを未選択にする
                this.XamDataGridVariable.SelectedItems.OfType<Cell>().ToList().ForEach(cell => { cell.IsSelected = false; });
                // The variable grid gets the same reset, so both grids come back with no
                // selection, whichever one is shown.
                if (this.XamDataGridVariable.ActiveCell != null)
                {
                    this.XamDataGridVariable.ActiveCell.IsActive = false;
                }
            }
        }

        /// <summary>
        /// XamDataGridPortFlagで、クリックしたセルがNullのときは、前のツールチップを削除し、なければ新規ツールチップを作る関数
        /// </summary>
        /// <param name="xamDataGrid"></param>
        private void XamDataGridPortFlag_ShowToolTip(XamDataGrid xamDataGrid)
        {
            // すでにツールチップつと描かれた初期描画のセルを削除する
            if (this.cellPresenterWithToolTip != null)
            {
                // The earlier tooltip is removed and the field cleared first, so even a click on a
                // cell without a port-flag value closes the previous tooltip.
                this.DeleteToolTip(cellPresenterWithToolTip);
                this.cellPresenterWithToolTip = null;
            }

            // マウスが押されたセルを取り出す
            var viewModel = xamDataGrid?.ActiveCell?.Value as BasePortFlagViewModel;
            // Only cells whose Value is a BasePortFlagViewModel get a tooltip; null bit slots and
            // the other columns stop here.
            if (viewModel == null) return;

            // 押されたセルを取り出す
            var gridViewPanelFlat = xamDataGrid.ScrollInfo as GridViewPanelFlat;
            // The active cell's on-screen presenter is found by walking the flat panel's record
            // presenters for the one whose DataContext is the active record, then its cell
            // presenters for the one whose Value equals the active cell's Value; a step that finds
            // nothing makes the chain null.
            var dataRecordPresenters = (gridViewPanelFlat as GridViewPanelFlat)?.ChildElements.OfType<DataRecordPresenter>();
            var dataRecordPresenter = dataRecordPresenters?.FirstOrDefault(presenter => presenter.DataContext == xamDataGrid.ActiveCell.Record);
            var cellValuePresenters = dataRecordPresenter?.GetChildCellValuePresenters();
            var cellPresenter = cellValuePresenters?.FirstOrDefault(presenter => presenter.Value == xamDataGrid.ActiveCell.Value);

            // The tooltip opens only while the pointer is inside the presenter, so a selection
            // made by keyboard or by DisplayNumberChanged opens no tooltip unless the pointer
            // happens to be over that cell.
            if (IsMouseOnCell(cellPresenter))
            {
                // 新規ツールチップを作成
                cellPresenter.ToolTip = new ToolTip
                {
                    Content = viewModel.ToolTip,
                    IsOpen = true
                };

                // マウスがセルから出たりコントロールが無効になったりしたときのために、離れたときのイベントを発生するようにしておく
                cellPresenter.MouseLeave += this.CellPresenter_MouseLeave;

                // Remembering the presenter lets the next call, or the MouseLeave handler, close
                // this tooltip.
                this.cellPresenterWithToolTip = cellPresenter;
            }
        }

        /// <summary>
        /// CelllValuePresenterでマウスが離れたときに発生するイベントのイベントハンドラ
        /// このスレは、MouseDownイベントの処理の中で、マウスが乗っていないとイベントが発生しない。
        /// 新規ToolTipをつけた場合、まだスレが開放されていないために、ここでその開放を行う
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CellPresenter_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var presenter = (CellValuePresenter)sender;

            // For the tracked presenter the pointer position is checked against the cell bounds
            // once more, and the tooltip is kept while the pointer is still inside them.
            if (presenter == this.cellPresenterWithToolTip)
            {
                // ツールチップつきの presenter の場合
                if (IsMouseOnCell(presenter) == true)
                {
                    // ツールチップだけに発生したイベントだから、描かなければならない。
                    return;
                }

                // ツールチップがなくなるため、ツールチップがあるとと記憶してとって変数をクリアしておく
                this.cellPresenterWithToolTip = null;
            }

            // ツールチップを削除する
            this.DeleteToolTip(presenter);
        }

        /// <summary>
        /// セルの上にカーソルがあるどうかを調べて、ツールチップの消失/生成から呼び出される
        /// </summary>
        /// <param name="cellPresenter"></param>
        /// <returns></returns>
        private bool IsMouseOnCell(CellValuePresenter cellPresenter)
        {
            // A presenter that could not be found counts as not under the pointer, which also
            // keeps ShowToolTip from setting a ToolTip on null.
            if (cellPresenter == null) return false;

            // The position is taken relative to the presenter, so the cell spans 0 to ActualWidth
            // by 0 to ActualHeight; the right and bottom edges are excluded, e.g. with width 40 a
            // point at X = 40 is outside.
            var point = System.Windows.Input.Mouse.GetPosition(cellPresenter);
            return (0 <= point.X && point.X < cellPresenter.ActualWidth && 0 <= point.Y && point.Y < cellPresenter.ActualHeight);
        }

        /// <summary>
        /// ツールチップを削除する
        /// このスレは、MouseDownイベントの処理の中で、マウスが乗っていないとイベントが発生しない。
        /// 新規ToolTipをつけた場合、まだスレが開放されていないために、ここでその開放を行う
        /// </summary>
        /// <param name="cellPresenter"></param>
        private void DeleteToolTip(CellValuePresenter cellPresenter)
        {
            // Casts the presenter's ToolTip to the ToolTip object that ShowToolTip assigned,
            // closes it, clears the property, and then drops this view's MouseLeave subscription
            // on the presenter.
            if (cellPresenter != null)
            {
                ((ToolTip)cellPresenter.ToolTip).IsOpen = false;    // Clearすると、Objectがのこってしまう。Escapeイベントでツールチップを消しても、まだオブジェクトは描かれている。
                cellPresenter.ToolTip = null;

                // IsOpen = falseでツールチップが終了するときに、Mouse.Leave イベントは発生しない。
                cellPresenter.MouseLeave -= CellPresenter_MouseLeave;    // これないと、Escapeなどで、前にのこったほうのToolTip が IsOpen=false になってしまう。
            }
        }

        /// <summary>
        /// XamDataGrid の RecordList が 変更し、セルが表示されるようになったときに発生するイベントのイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XamDataGrid_CellsInViewChanged(object sender, Infragistics.Windows.DataPresenter.Events.CellsInViewChangedEventArgs e)
        {
            var dataGrid = sender as Infragistics.Windows.DataPresenter.XamDataGrid;
            if (dataGrid == null) return;

            // 現在表示しているレコードのDataItem を取得する
            IEnumerable<object> viewableRecords = null;
            try
            {
                // If the records in view cannot be read, the view models keep their previous
                // visible lists and the scroll offset is not synced.
                viewableRecords = dataGrid.GetRecordsInView(false).Cast<DataRecord>().Select(record => record.DataItem);
            }
            catch
            {
                // 表示レコードを取得できない場合
                return;
            }

            // The grid is told apart by its XAML Name, and each list goes only to the matching
            // view-model type, so the view model receives the rows now on screen.
            if (dataGrid.Name == "XamDataGridPortFlag" && this.DataContext is BasePortFlagGroupViewModel)
            {
                // フラグ送受信域モデル群モデルに表示レコードのModel群のセットしてあげる
                ((BasePortFlagGroupViewModel)this.DataContext).VisibleRowViewModels = viewableRecords.Cast<BasePortFlagRowViewModel>().ToList();
            }
            else if (dataGrid.Name == "XamDataGridVariable" && this.DataContext is BaseVariableGroupViewModel)
            {
                // シーケンス送受信域モデル群モデルに表示レコードのModel群のセットしてあげる
                ((BaseVariableGroupViewModel)this.DataContext).VisibleVariableViewModels = viewableRecords.Cast<BaseVariableViewModel>().ToList();
            }

            // スクロールの割合を、XamDataGridPortFlag / XamDataGridVariable のスクロールとあわせる
            if (dataGrid.ScrollInfo != null)
            {
                // Writing ScrollVerticalOffset runs OnScrollVerticalOffsetChanged and, through the
                // two-way binding, updates DisplayRowIndex; e.g. a grid scrolled to offset 12 sets
                // DisplayRowIndex to 12 and gives both grids offset 12.
                this.ScrollVerticalOffset = dataGrid.ScrollInfo.VerticalOffset;
            }
        }

        /// <summary>
        /// デバイスデータ表示エリアが変更したときに発生するイベントのイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ContentPane_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue carries the pane's new visibility as a bool.
            var newValue = (bool)e.NewValue;

            if (this.DataContext is BasePortFlagGroupViewModel)
            {
                // On becoming visible, CellsInViewChanged is called with null args, which it never
                // reads, to publish the rows now visible again; while hidden the view model gets
                // an empty list, so it counts no row as on screen.
                if (newValue)
                {
                    // 必要な処理は、すでに、XamDataGrid_CellsInViewChanged に記述してある
                    XamDataGrid_CellsInViewChanged(this.XamDataGridPortFlag, null);
                }
                else
                {
                    // 表示されなくなるレコードのModel群のセットしてあげる
                    // 空セットしてあげる
                    ((BasePortFlagGroupViewModel)this.DataContext).VisibleRowViewModels = new List<BasePortFlagRowViewModel>();
                }
            }
            else
            {
                // Any DataContext that is not a port-flag group is cast to
                // BaseVariableGroupViewModel here, and only the variable group gets the pane's
                // visibility mirrored into its Visibility.
                var vm = (BaseVariableGroupViewModel)this.DataContext;
                vm.Visibility = newValue ? Visibility.Visible : Visibility.Collapsed;

                if (newValue)
                {
                    // 必要な処理は、すでに、XamDataGrid_CellsInViewChanged に記述してある
                    XamDataGrid_CellsInViewChanged(this.XamDataGridVariable, null);
                }
                else
                {
                    // 表示されなくなるレコードのModel群のセットしてあげる
                    // 空セットしてあげる
                    ((BaseVariableGroupViewModel)this.DataContext).VisibleVariableViewModels = new List<BaseVariableViewModel>();
                }
            }
        }

        /// <summary>
        /// 送受信域制御エリアの設定値テキストボックスのフォーカス削除に発生するイベントのイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the box puts DisplayNumber back into the text, so typing that was never
            // committed is dropped; only TextBox_KeyDown and TextBox_IsEnabledChanged push text to
            // the source.
            TextBoxUndo(sender);
        }

        /// <summary>
        /// 送受信域制御エリアの設定値テキストボックスのフォーカス削除に発生するイベントのイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Loss of keyboard focus gets the same reset as LostFocus.
            TextBoxUndo(sender);
        }

        /// <summary>
        /// 送受信域制御エリアの設定値テキストボックスのキー入力時に発生するイベントのイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Return and Tab commit the text to the bound source; when focus then leaves, the
            // reset reloads the source's DisplayNumber, which shows the previous value if the
            // update did not change it.
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                TextBoxUpdateSource(sender);
            }
        }

        /// <summary>
        /// 送受信域制御エリアの設定値テキストボックスの有効状態変更からのUpdateとVisibilityの表示不要に発生するイベントのイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Enabling or disabling the box also commits its current text to the source.
            TextBoxUpdateSource(sender);
        }

        /// <summary>
        /// データの更新関数
        /// </summary>
        /// <param name="sender"></param>
        private void TextBoxUpdateSource(object sender)
        {
            (sender as TextBox).GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        /// <summary>
        /// データの更新失敗から画面表示を元に戻す関数
        /// </summary>
        /// <param name="sender"></param>
        private void TextBoxUndo(object sender)
        {
            (sender as TextBox).Text = ((BaseGroupViewModel)this.DataContext).DisplayNumber;
        }
        #endregion
        /// <summary>
        /// ScrollVerticalviewが変更したときに発生する関数
        /// デバイスデータ表示エリアを変更した時に発生する
        /// </summary>
        private void OnScrollVerticalOffsetChanged()
        {
            // xmal スクロールを実現するための処理
            this.XamDataGridPortFlag.ScrollInfo?.SetVerticalOffset(this.ScrollVerticalOffset);
            // Both grids receive the same offset, and a grid whose ScrollInfo is null is skipped.
            this.XamDataGridVariable.ScrollInfo?.SetVerticalOffset(this.ScrollVerticalOffset);
        }

        /// <summary>
        /// FlagGroupViewModel.DisplayNumberが変更したときに発生する
        /// </summary>
        private void XamDataGridPortFlag_DisplayNumberChanged(object sender, EventArgs e)
        {
            // 対象のレコードを探す
            int displayNumber = int.Parse(((BasePortFlagGroupViewModel)sender).DisplayNumber);
            // DisplayNumber is parsed as an integer, and the record is the viewable row with any
            // non-null bit whose No equals it; SingleOrDefault allows at most one such row, and
            // when no row matches nothing changes.
            var targetRecord = this.XamDataGridPortFlag.ViewableRecords.Cast<DataRecord>().SingleOrDefault(record =>
            {
                var modelRow = record.DataItem as BasePortFlagRowViewModel;
                if (modelRow == null) return false;

                return modelRow.Bit.Any(bit => bit != null ? bit.No == displayNumber : false);
            });
            if (targetRecord == null) return;

            // 対象のセルを探す
            var targetCell = targetRecord.Cells.SingleOrDefault(cell =>
            {
                // Within that row the cell whose Value is the matching port-flag view model is
                // chosen; e.g. DisplayNumber "5" picks the cell whose bit has No 5.
                var modelBit = cell.Value as BasePortFlagViewModel;
                if (modelBit == null) return false;

                return modelBit.No == displayNumber;
            });
            if (targetCell == null) return;

            // 対象のセルを選択状態にしてあげる
            // 一連のイベントを仕掛けないように、イベントハンドラを削除しておく
            this.XamDataGridPortFlag.SelectedItemsChanged -= this.XamDataGridPortFlag_SelectNewRow;

            // 選択されているセルは念のため、すべて非選択
            foreach (var cell in this.XamDataGridPortFlag.SelectedItems.Cells.Cast<Cell>().ToList())
            {
                // Cells, fields and records are all deselected while the selection handler is
                // detached, so the clearing does not run SelectNewRow partway through.
                cell.IsSelected = false;
            }
            foreach (Field field in this.XamDataGridPortFlag.SelectedItems.Fields.Cast<Field>().ToList())
            {
                field.IsSelected = false;
            }
            foreach (Record record in this.XamDataGridPortFlag.SelectedItems.Records.Cast<Record>().ToList())
            {
                record.IsSelected = false;
            }

            // 一連のイベントを仕掛けないように、元に戻しておく
            this.XamDataGridPortFlag.SelectedItemsChanged += this.XamDataGridPortFlag_SelectNewRow;

            // アクティブにしたいセルの親のレコードをアクティブにするように親レコードから設定
            targetRecord.IsActive = true;
            // The handler is attached again by now, so selecting the record and then the cell runs
            // SelectNewRow, which filters the selection and updates SelectPortFlagViewModels and
            // the tooltip.
            targetRecord.IsSelected = true;

            // アクティブにしたいセルをアクティブ状態にしてあげる
            targetCell.IsActive = true;
            targetCell.IsSelected = true;

            // アクティブセルを表示
            this.XamDataGridPortFlag.BringCellIntoView(targetCell);
        }


    }

    /// <summary>
    /// 送受信域制御側のオブジェクトが有効化無効化に応じて連動設定するためのコンバータです。
    /// </summary>
    public class ObjectToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Any non-null value makes the bound element Visible, and null collapses it.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                return Visibility.Visible; // 可視状態
            }
            else
            {
                return Visibility.Collapsed; // 不可視
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The conversion is one-way: converting back always throws.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// 送受信域制御側のオブジェクトが有効化無効化に応じて連動設定するためのコンバータです。
    /// </summary>
    class ProgramNoToViibilityConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter メンバ

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast accepts an int or null; 0 collapses, while any other number and also null
            // give Visible, because null == 0 is false for a nullable int.
            int? nValue = (int?)value;
            return (nValue == 0 ? Visibility.Collapsed : Visibility.Visible);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion IValueConverter メンバー
    }
}
