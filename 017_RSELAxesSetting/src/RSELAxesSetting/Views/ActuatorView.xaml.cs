/*
 * Shows one actuator, either a physical one or an axis of a group, and turns mouse input into
 * selection and drag-and-drop. A move past the system drag distance runs DragStartCommand and a
 * blocking drag. The drop side then executes DropCommand on the source's view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RselAxesSetting.ViewModels;

namespace RselAxesSetting.Views
{
    /// <summary>
    /// アクチュエータ1台の表示(物理アクチュエータ、または軸グループの軸)。
    /// ドラッグ元とドロップ先を兼ね、結果を ActuatorViewModel.DropCommand に渡す。
    /// </summary>
    public partial class ActuatorView : UserControl
    {
        /// <summary>
        /// The callback runs only on a change, not for the default, so the initial unselected
        /// border comes from XAML.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(ActuatorView),
                new PropertyMetadata(false, (d, e) => ((ActuatorView)d).Root.BorderBrush = (bool)e.NewValue ? Brushes.Blue : Brushes.Gray));

        // 選択中(Delキーで解除する対象)
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        // 軸グループの軸として表示している場合 true
        public bool IsLogicalActuator { get; set; }

        // 軸グループの軸の場合のグループ番号・軸番号(0始まり)
        public int ActuatorGroupNo { get; set; }
        public int ActuatorNo { get; set; }

        /// <summary>
        /// Point of the last left press; null means no drag is pending.
        /// </summary>
        private Point? _dragStart;

        public ActuatorView()
        {
            InitializeComponent();
            // Registration needs a MainView ancestor, which is reachable only once the view is in
            // the tree, so it is retried on Loaded and on each context change.
            this.Loaded += (sender, e) => this.Register();
            this.DataContextChanged += (sender, e) => this.Register();
        }

        // アサイン表示の演出を止める(このViewには演出なし)
        public void StopAssignedStoryBoard()
        {
        }

        private void Register()
        {
            var mainView = FindAncestor<MainView>(this);
            if (mainView == null) return;
            if (this.IsLogicalActuator)
                mainView.SetLogicalActuatorView(this, this.ActuatorGroupNo, this.ActuatorNo);
            else
                mainView.SetPysicalActuatorView(this);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            _dragStart = e.GetPosition(this);
            // Only an axis view holding an actuator toggles; marking the press handled keeps it
            // from reaching parents.
            if (this.IsLogicalActuator && this.DataContext != null)
            {
                this.IsSelected = !this.IsSelected;
                e.Handled = true;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var vm = this.DataContext as ActuatorViewModel;
            if (vm == null || _dragStart == null || e.LeftButton != MouseButtonState.Pressed) return;
            Vector move = e.GetPosition(this) - _dragStart.Value;
            // A drag starts once either axis reaches its minimum; for example, a move of (1, 6)
            // starts one if the vertical minimum is at most 6.
            if (System.Math.Abs(move.X) < SystemParameters.MinimumHorizontalDragDistance && System.Math.Abs(move.Y) < SystemParameters.MinimumVerticalDragDistance) return;
            // Cleared first, so one press starts at most one drag, even when CanExecute refuses.
            _dragStart = null;
            if (!vm.DragStartCommand.CanExecute(this.IsLogicalActuator)) return;
            vm.DragStartCommand.Execute(this.IsLogicalActuator);

            // 論理アクチュエータのドラッグ中は物理アクチュエータ領域もドロップ先(割り当て解除)
            var area = FindAncestor<MainView>(this)?.物理軸エリア;
            if (area != null) area.IsDragLogialActuator = this.IsLogicalActuator;
            DragDrop.DoDragDrop(this, this, DragDropEffects.Move);
            // DoDragDrop returns only when the drag ends, so the flag is reset right after it.
            if (area != null) area.IsDragLogialActuator = false;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            _dragStart = null;
            // 選択のクリックは MainView の選択解除に渡さない
            if (this.IsLogicalActuator && this.DataContext != null) e.Handled = true;
        }

        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            var source = e.Data.GetData(typeof(ActuatorView)) as ActuatorView;
            var sourceViewModel = source?.DataContext as ActuatorViewModel;
            if (sourceViewModel == null) return;
            // Handled for every drop from a view with an actuator view model, including physical
            // onto physical, which changes nothing.
            e.Handled = true;
            if (this.IsLogicalActuator)
            {
                // The target's DataContext is null when the axis slot is empty.
                Drop(source, this.DataContext as ActuatorViewModel, this.ActuatorGroupNo, this.ActuatorNo);
            }
            else if (source.IsLogicalActuator)
            {
                // 物理アクチュエータ側へのドロップは割り当て解除
                Drop(source, null, null, null);
            }
        }

        /// <summary>
        /// ドラッグ元のアクチュエータへドロップ結果を渡す
        /// </summary>
        internal static void Drop(ActuatorView source, ActuatorViewModel target, int? groupNo, int? actuatorNo)
        {
            // The source's view model gets the result; null group and axis numbers come from a
            // drop on a physical view.
            var info = new ActuatorViewModel.DropInfo
            {
                IsLogicalActuator = source.IsLogicalActuator,
                DropTargetViewModel = target,
                DropGroupNo = groupNo,
                DropActuatorNo = actuatorNo,
            };
            ((ActuatorViewModel)source.DataContext).DropCommand.Execute(info);
        }

        internal static T FindAncestor<T>(DependencyObject element) where T : DependencyObject
        {
            // Checks the element itself first, then climbs visual parents, falling back to the
            // logical parent where no visual one exists; returns null when no T is found.
            while (element != null && !(element is T))
            {
                element = VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element);
            }
            return element as T;
        }
    }
}
