using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Common.ContextMenu;
using EditArea.Interfaces;
using EditArea.Models;
using EditArea.Services;
using EditArea.ViewModels;
using Infragistics.Controls.Charts;
using SelCommon.Models;

namespace EditArea.Views
{
    /// <summary>
    /// 編集エリアの図と ViewModel の結び付け：アイテム・コネクタの表示、選択（クリック／Ctrl／Shift）、
    /// ツールボックスからのドロップと選択アイテムの移動（コネクタへドロップ）、アイテムのコンテキストメニュー、
    /// ダブルクリックでのプロパティ編集、ナビゲーション表示
    /// </summary>
    public partial class EditAreaView
    {
        /// <summary>
        /// Every node border is drawn at this size. CreateConnection uses the same values to place
        /// line ends at a node's bottom centre and top centre, so the two must stay in step.
        /// </summary>
        private const double NodeWidth = 174;
        private const double NodeHeight = 45;
        /// <summary>
        /// A private data format for moving selected items, so a move drag can be told apart from a
        /// toolbox drop, which carries ItemData or a string.
        /// </summary>
        private const string MoveFormat = "EditArea.MoveItems";

        private BaseEditAreaViewModel _vm;
        /// <summary>
        /// The last item clicked without Shift. A later Shift+click selects the range between it
        /// and the clicked item.
        /// </summary>
        private DiagramItemViewModel _anchor;
        private Point? _dragStart;
        /// <summary>
        /// True while a rebuild is queued, so a burst of collection and position changes leads to
        /// one rebuild only.
        /// </summary>
        private bool _rebuildScheduled;
        /// <summary>
        /// These are the items whose PropertyChanged is hooked. Keeping them lets the next rebuild
        /// unhook them, and it includes dummy items that get no node.
        /// </summary>
        private readonly List<DiagramItemViewModel> _shownItems = new List<DiagramItemViewModel>();

        private void BindViewModel(BaseEditAreaViewModel vm)
        {
            // Unhook the previous ViewModel first, so its changes no longer rebuild this view.
            if (_vm != null)
            {
                _vm.Items.CollectionChanged -= Diagram_CollectionChanged;
                _vm.Connections.CollectionChanged -= Diagram_CollectionChanged;
                _vm.PropertyChanged -= ViewModel_PropertyChanged;
            }
            _vm = vm;
            if (_vm != null)
            {
                _vm.Items.CollectionChanged += Diagram_CollectionChanged;
                _vm.Connections.CollectionChanged += Diagram_CollectionChanged;
                _vm.PropertyChanged += ViewModel_PropertyChanged;
                xamDiagram.NavigationPaneVisibility = _vm.ShowNavigation ? Visibility.Visible : Visibility.Collapsed;
            }
            // The background menu, focus, click and command bindings are set up once, on the first
            // bind. The handlers read _vm when they run, so they follow later rebinds.
            if (xamDiagramContextMenu.ItemContainerStyle == null)
            {
                BindContextMenu(xamDiagramContextMenu, null, () => _vm?.ItemContextMenu);
                // 背景のクリックで選択解除（キー操作の切り取り・コピー・貼り付け・削除はこのビューから送られる）
                Focusable = true;
                xamDiagram.MouseLeftButtonDown += (s, e) =>
                {
                    Focus();
                    if (_vm == null) return;
                    _vm.SelectedItems = new object[0];
                    // Passes -1 in place of an item id.
                    _vm.SelectedSingleItemCallback(-1);
                };
                // 切り取り・コピー・貼り付け（選択中のコネクタへ）・削除。ユーザ定義エリアはユーザ定義用のコピーを使う
                CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, (s, e) => CopySelection(), (s, e) => e.CanExecute = _vm?.GetSelectedModels() != null));
                CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, (s, e) => { CopySelection(); DeleteSelection(); }, CanDeleteSelection));
                CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, (s, e) => DeleteSelection(), CanDeleteSelection));
                // Paste is allowed only when a selected connector accepts drops, copied data of
                // the matching kind (user-defined or normal) exists, and the ViewModel accepts a
                // drop there.
                CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste,
                    (s, e) => _vm.Paste(new ObservableCollection<IDiagramItemViewModel>(), SelectedConnector, IsUserDef ? PasteService.CopiedUserModels : PasteService.CopiedModels),
                    (s, e) => e.CanExecute = SelectedConnector?.CanDrop == true && (IsUserDef ? PasteService.CanUserDefPaste : PasteService.CanPaste) && _vm.CanDropFunc(SelectedConnector, null)));
            }
            RebuildDiagram();
        }

        private bool IsUserDef => _vm is UserDefinedItemEditAreaViewModel;

        /// <summary>
        /// The first selected connection whose DataContext is a ConnectorViewModel, or null when no
        /// connector is selected.
        /// </summary>
        private ConnectorViewModel SelectedConnector => xamDiagram.SelectedItems.OfType<DiagramConnection>().FirstOrDefault()?.DataContext as ConnectorViewModel;

        private void CopySelection()
        {
            var models = new ObservableCollection<ItemModelBase>(_vm.GetSelectedModels());
            if (IsUserDef) PasteService.ReplaceCopiedUserItems(xamDiagram.SelectedItems, models);
            else PasteService.ReplaceCopiedItems(xamDiagram.SelectedItems, models);
        }

        private void DeleteSelection() => _vm.ExecuteDelete(new ObservableCollection<IDiagramItemViewModel>(_vm.SelectedItems.OfType<IDiagramItemViewModel>()));

        // カット・削除の後もネストが妥当なときだけ（編集中の図で）
        private void CanDeleteSelection(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = _vm?.CanEditDiagram == true && _vm.IsLevelAfterCutAcceptable();

        private void Diagram_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => ScheduleRebuild();

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Connector lines get fixed coordinates when they are created, so a Pos change needs a
            // rebuild to move them.
            if (e.PropertyName == nameof(DiagramItemViewModel.Pos)) ScheduleRebuild();
        }

        // 編集中の一連の変更（アイテム・コネクタの追加削除、座標の再計算）の後に一度だけ作り直す
        private void ScheduleRebuild()
        {
            if (_rebuildScheduled) return;
            _rebuildScheduled = true;
            // Background priority lets pending higher-priority work, such as the rest of one edit,
            // finish before the diagram is rebuilt.
            Dispatcher.BeginInvoke(new System.Action(RebuildDiagram), System.Windows.Threading.DispatcherPriority.Background);
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BaseEditAreaViewModel.SelectedItems)) ShowSelection();
            if (e.PropertyName == nameof(BaseEditAreaViewModel.ShowNavigation))
                xamDiagram.NavigationPaneVisibility = _vm.ShowNavigation ? Visibility.Visible : Visibility.Collapsed;
        }

        // 図をViewModelのアイテム・コネクタから作り直す
        private void RebuildDiagram()
        {
            // Cleared first, so changes made during or after this rebuild can queue another one.
            _rebuildScheduled = false;
            xamDiagram.Items.Clear();
            // Unhook the items of the last rebuild before taking the new list, so each item holds
            // at most one handler from this view.
            _shownItems.ForEach(i => i.PropertyChanged -= Item_PropertyChanged);
            _shownItems.Clear();
            if (_vm == null) return;
            _shownItems.AddRange(_vm.Items);
            _shownItems.ForEach(i => i.PropertyChanged += Item_PropertyChanged);
            foreach (var connector in _vm.Connections) xamDiagram.Items.Add(CreateConnection(connector));
            // Dummy items get no node, but they stay hooked above, so their Pos changes still
            // rebuild the lines that start from them.
            foreach (var item in _vm.Items.Where(i => !i.IsDummyItem)) xamDiagram.Items.Add(CreateNode(item));
            // Rebuilt nodes start unselected, so the ViewModel's selection is applied again.
            ShowSelection();
        }

        private DiagramNode CreateNode(DiagramItemViewModel item)
        {
            var text = new TextBlock { TextAlignment = TextAlignment.Center, VerticalAlignment = VerticalAlignment.Center, TextTrimming = TextTrimming.CharacterEllipsis };
            text.SetBinding(TextBlock.TextProperty, new Binding("ItemInfo.ItemTitleDisplay"));
            var border = new Border { Width = NodeWidth, Height = NodeHeight, Background = Brushes.White, BorderThickness = new Thickness(1), Child = text };
            border.SetBinding(ToolTipProperty, new Binding(nameof(DiagramItemViewModel.Explanation)));
            // Tag keeps the border, so ShowSelection can recolour it directly.
            var node = new DiagramNode { DataContext = item, Content = border, Tag = border };
            node.SetBinding(DiagramNode.PositionProperty, new Binding(nameof(DiagramItemViewModel.Pos)));
            node.ContextMenu = CreateItemContextMenu(item);
            node.MouseLeftButtonDown += Node_MouseLeftButtonDown;
            node.MouseMove += Node_MouseMove;
            return node;
        }

        private ContextMenu CreateItemContextMenu(DiagramItemViewModel item)
        {
            var menu = new ContextMenu();
            BindContextMenu(menu, item, () => item.ItemContextMenu);
            return menu;
        }

        // メニュー項目の見出し・コマンド・有効・表示を ContextMenuData に結び、開く直前に ViewModel が
        // 選択と編集／実行モードで項目の有効・表示を決める（図の背景では対象は編集エリアの ViewModel）
        private void BindContextMenu(ContextMenu menu, object target, System.Func<IEnumerable<ContextMenuData>> items)
        {
            var style = new Style(typeof(MenuItem));
            style.Setters.Add(new Setter(HeaderedItemsControl.HeaderProperty, new Binding(nameof(ContextMenuData.Header))));
            style.Setters.Add(new Setter(MenuItem.CommandProperty, new Binding(nameof(ContextMenuData.Command))));
            style.Setters.Add(new Setter(MenuItem.CommandParameterProperty, new Binding(nameof(ContextMenuData.Parameter))));
            style.Setters.Add(new Setter(IsEnabledProperty, new Binding(nameof(ContextMenuData.IsEnabled))));
            style.Setters.Add(new Setter(VisibilityProperty, new Binding(nameof(ContextMenuData.Visibility))));
            menu.ItemContainerStyle = style;
            menu.Opened += (s, e) =>
            {
                // The ViewModel first gets the target (the item, or itself for the background) and
                // sets each entry's enabled and visible state. Setting ItemsSource to null and
                // back makes the menu rebuild its entries even when items() returns the same list.
                _vm?.ContextMenuOpeningCommand.Execute(target ?? _vm);
                menu.ItemsSource = null;
                menu.ItemsSource = items();
            };
            menu.ItemsSource = items();
        }

        private DiagramConnection CreateConnection(ConnectorViewModel connector)
        {
            var from = connector.From;
            var to = connector.To;
            var line = new Line { Stroke = Brushes.Black, StrokeThickness = 1 };
            // If either end is missing, the line keeps its default coordinates, all zero.
            if (from != null && to != null)
            {
                // Example: from a node at (100, 50), the line starts at (187, 95), which is 100 +
                // 87 and 50 + 45. To a node at (100, 150), it ends at (187, 150). A dummy source
                // adds no height.
                line.X1 = from.X + NodeWidth / 2;
                line.Y1 = from.Y + (from.IsDummyItem ? 0 : NodeHeight);
                line.X2 = to.X + NodeWidth / 2;
                line.Y2 = to.Y;
            }
            // 幅広の透明線をドロップ先にする
            var target = new Line { X1 = line.X1, Y1 = line.Y1, X2 = line.X2, Y2 = line.Y2, Stroke = Brushes.Transparent, StrokeThickness = 12 };
            var grid = new Grid();
            grid.Children.Add(line);
            grid.Children.Add(target);
            var connection = new DiagramConnection { DataContext = connector, Content = grid, AllowDrop = connector.CanDrop };
            // Checked on every DragOver, so the cursor shows no-drop wherever CanDropOn refuses.
            connection.DragOver += (s, e) => { e.Effects = CanDropOn(connector, e.Data) ? e.AllowedEffects : DragDropEffects.None; e.Handled = true; };
            connection.Drop += (s, e) => { DropOn(connector, e.Data); e.Handled = true; };
            // クリックでコネクタを選択する（貼り付け先）
            connection.MouseDown += (s, e) =>
            {
                Focus();
                // Clearing the item selection makes ShowSelection reset all borders and lines.
                // Only then is this connection added and coloured.
                if (_vm != null) _vm.SelectedItems = new object[0];
                ShowSelection();
                xamDiagram.SelectedItems.Add(connection);
                line.Stroke = Brushes.DodgerBlue;
                e.Handled = true;
            };
            return connection;
        }

        private static string ToolboxItemType(IDataObject data)
        {
            // A toolbox drop carries ItemData, whose title is used as the type, or a plain string.
            // Anything else gives null, and the drop is refused.
            if (data.GetDataPresent(typeof(ItemData))) return (data.GetData(typeof(ItemData)) as ItemData)?.ItemTitle;
            if (data.GetDataPresent(DataFormats.StringFormat)) return data.GetData(DataFormats.StringFormat) as string;
            return null;
        }

        // ドロップの可否：移動は選択アイテムのネスト・LEAV/ITER の位置、ツールボックスのアイテムはその種類で判定する
        private bool CanDropOn(ConnectorViewModel connector, IDataObject data)
        {
            if (_vm == null || !connector.CanDrop) return false;
            if (data.GetDataPresent(MoveFormat))
            {
                // This is the collection built in Node_MouseMove.
                var items = (ObservableCollection<IDiagramItemViewModel>)data.GetData(MoveFormat);
                return _vm.IsLevelAfterCutAcceptable() && _vm.CanDropFunc(connector, new Collection<int>(items.Select(i => i.Id).ToList()));
            }
            var itemType = ToolboxItemType(data);
            return itemType != null && _vm.CanDropFuncChanged(connector, itemType);
        }

        private void DropOn(ConnectorViewModel connector, IDataObject data)
        {
            // Checked again, so Drop never acts on data that CanDropOn refuses.
            if (!CanDropOn(connector, data)) return;
            if (data.GetDataPresent(MoveFormat)) _vm.Move(data.GetData(MoveFormat), connector);
            else _vm.Drop(ToolboxItemType(data), connector);
        }

        // クリック：単独選択、Ctrl：追加／解除、Shift：直前のアイテムとの間を選択、ダブルクリック：プロパティ編集
        private void Node_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var item = (DiagramItemViewModel)((FrameworkElement)sender).DataContext;
            // Marking the event handled keeps the diagram's background handler from clearing the
            // selection just made.
            e.Handled = true;
            Focus();
            if (e.ClickCount == 2)
            {
                _vm.ShowPropertyDialogAction(item);
                return;
            }
            // A null SelectedItems is treated as empty.
            var selected = _vm.SelectedItems ?? new object[0];
            // Shift with no anchor yet falls through to the Ctrl or plain click handling.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0 && _anchor != null)
            {
                _vm.SelectedShiftAddItemsCallback(new object[] { _anchor, item });
                return;
            }
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                if (selected.Contains(item))
                {
                    _vm.SelectedItems = selected.Where(i => i != item).ToArray();
                    _vm.SelectedRemoveItemsCallback(new[] { item.Id });
                }
                else
                {
                    _vm.SelectedItems = selected.Concat(new object[] { item }).ToArray();
                    _vm.SelectedAddItemsCallback(new[] { item.Id });
                }
                _anchor = item;
                return;
            }
            _anchor = item;
            // Clicking an item that is already selected keeps the whole selection, so the group
            // can be dragged together.
            if (!selected.Contains(item))
            {
                _vm.SelectedItems = new object[] { item };
                _vm.SelectedSingleItemCallback(item.Id);
            }
            // Only plain single clicks reach this point, so Shift, Ctrl and double clicks never
            // start a drag.
            _dragStart = e.GetPosition(this);
        }

        // 選択アイテムのドラッグ（移動）の開始
        private void Node_MouseMove(object sender, MouseEventArgs e)
        {
            // Releasing the button drops any pending drag start.
            if (_dragStart == null || e.LeftButton != MouseButtonState.Pressed || _vm?.CanEditDiagram != true || _vm.SelectedItems == null)
            {
                if (e.LeftButton != MouseButtonState.Pressed) _dragStart = null;
                return;
            }
            var delta = e.GetPosition(this) - _dragStart.Value;
            // The drag starts only once the pointer has moved the system minimum distance on at
            // least one axis.
            if (System.Math.Abs(delta.X) < SystemParameters.MinimumHorizontalDragDistance && System.Math.Abs(delta.Y) < SystemParameters.MinimumVerticalDragDistance) return;
            // Cleared before DoDragDrop, which blocks until the drop ends, so the same press
            // cannot start a second drag.
            _dragStart = null;
            var items = new ObservableCollection<IDiagramItemViewModel>(_vm.SelectedItems.OfType<IDiagramItemViewModel>());
            DragDrop.DoDragDrop((DependencyObject)sender, new DataObject(MoveFormat, items), DragDropEffects.Move);
        }

        private void ShowSelection()
        {
            var selected = _vm?.SelectedItems ?? new object[0];
            xamDiagram.SelectedItems.Clear();
            // Children[0] is the visible line. Index 1 is the transparent drop target built in
            // CreateConnection.
            foreach (var connection in xamDiagram.Items.OfType<DiagramConnection>()) ((Line)((Grid)connection.Content).Children[0]).Stroke = Brushes.Black;
            foreach (var node in xamDiagram.Items.OfType<DiagramNode>())
            {
                var isSelected = selected.Contains(node.DataContext);
                if (isSelected) xamDiagram.SelectedItems.Add(node);
                ((Border)node.Tag).BorderBrush = isSelected ? Brushes.DodgerBlue : Brushes.Black;
                ((Border)node.Tag).BorderThickness = new Thickness(isSelected ? 2 : 1);
            }
        }
    }
}
