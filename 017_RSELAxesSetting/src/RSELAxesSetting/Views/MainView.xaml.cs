/*
 * Hosts the actuator layout: on load it binds Ctrl+A, Esc and Delete on the parent window, runs
 * LoadedCommand and appends a separator and a version line to the window's system menu. The 真ん中エリア
 * stays collapsed until the first width change, when the view pins MaxWidth to its current width
 * and then shows it. Child ActuatorView instances register themselves in PysicalActuatorView, by
 * position in the view model's ActuatorsSource, and in LogicalActuatorView, by group and actuator
 * number. The select-all, clear and release-assign commands act on the logical entries only.
 */
using Common;
using Common.Controls;
using Prism.Commands;
using RselAxesSetting.Definition;
using RselAxesSetting.ViewModels;
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace RselAxesSetting.Views
{
    public partial class MainView : MainViewProperties
    {
        #region For System Menu
        private const uint MF_BYCOMMAND = 0x00000000;
        /// <summary>
        /// MF_STRING is zero, so appending with it adds a plain text item.
        /// </summary>
        private const uint MF_STRING = 0x00000000;
        private const uint MF_SEPARATOR = 0x00000800;
        private const int WM_SYSCOMMAND = 0x0112;

        [DllImport("USER32.DLL")]
        static extern IntPtr GetSystemMenu(IntPtr hWnd, uint bRevert);
        [DllImport("USER32.DLL")]
        static extern bool AppendMenu(IntPtr hMenu, uint uFlags, uint uIDNewItem, string lpNewItem);
        #endregion

        public MainView()
        {
            this.InitializeComponent();

            // While collapsed the area takes no layout space, so the width captured in
            // OnSizeChanged is set by the other content, and the area must fit inside that width
            // once shown.
            this.真ん中エリア.Visibility = Visibility.Collapsed;

            // Delegate Bind.
            this.EscCommand = new DelegateCommand(this.ExecuteOperationClearCommand);

        }

        private async void OnLoaded(object sender, RoutedEventArgs e)
        {
            // 真ん中エリアの幅を確定させる為のコード(その為、SizeChangedイベントが発生したら破棄する)
            this.SizeChanged += this.OnSizeChanged;

            // キーイベント設定(これらはメイン画面で有効とする)
            Window parent = Window.GetWindow(this);
            if (parent != null)
            {
                // (Ctrl+A)全選択
                parent.CommandBindings.Add(new CommandBinding(MainViewProperties.SelectAllCommand, this.ExecuteSelectAllCommand));
                // The bindings are added to the parent window rather than this view, so the keys
                // work wherever focus sits inside that window.
                parent.InputBindings.Add(new KeyBinding(MainViewProperties.SelectAllCommand, Key.A, ModifierKeys.Control));
                // (Esc)操作クリア
                parent.CommandBindings.Add(new CommandBinding(MainViewProperties.OperationClearCommand, (object target, ExecutedRoutedEventArgs e2) => { this.ExecuteOperationClearCommand(); }));
                parent.InputBindings.Add(new KeyBinding(MainViewProperties.OperationClearCommand, new KeyGesture(Key.Escape)));
                // (Del)アサイン解除
                parent.CommandBindings.Add(new CommandBinding(MainViewProperties.ReleaseAssignCommand, this.ExecuteReleaseAssignCommand));
                parent.InputBindings.Add(new KeyBinding(MainViewProperties.ReleaseAssignCommand, Key.Delete, ModifierKeys.None));
            }
            parent.Topmost = true;
            // Awaiting a 1 ms delay returns control to the dispatcher so the Loaded event finishes
            // before LoadedCommand runs; the rest of the method resumes on the UI thread.
            await System.Threading.Tasks.Task.Delay(1);

            this.LoadedCommand?.Execute(null);

            // For System Menu
            IntPtr systemMenuHandle = GetSystemMenu(((HwndSource)PresentationSource.FromVisual(this)).Handle, 0);

            AppendMenu(systemMenuHandle, MF_SEPARATOR, 0, string.Empty);

            var versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            string versionText = Assembly.GetExecutingAssembly().GetName().Name + " Ver." + versionInfo.FileMajorPart + "." + versionInfo.FileMinorPart + "." + versionInfo.FileBuildPart;

            // The version line is added with command ID 0, the same as the separator.
            AppendMenu(systemMenuHandle, MF_STRING, 0, versionText);
        }


        #region Event Handler

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.WidthChanged)
            {
                // Unsubscribing on the first width change makes pinning MaxWidth a one-time step;
                // later resizes leave it unchanged.
                this.SizeChanged -= this.OnSizeChanged;
                this.MaxWidth = this.ActualWidth;
                this.真ん中エリア.Visibility = Visibility.Visible;
            }
        }

        private void OnGridSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // 左右列の幅を均等に調整する
            if (!(sender is Grid grid) || grid.ColumnDefinitions.Count != 3)
            {
                return;
            }
            // Each outer column gets half of what the middle column leaves: a 900-wide grid with a
            // 300-wide middle column gives 300 to both column 0 and column 2.
            var centerWidth = (grid.ActualWidth - grid.ColumnDefinitions[1].ActualWidth) / 2;
            grid.ColumnDefinitions[0].Width = grid.ColumnDefinitions[2].Width = new GridLength(centerWidth);
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Common.Logger.GetLogger().Debug("MainView MouseLeftButtonUp");
            // A left-button release anywhere on the view clears selection and status, just as Esc
            // does.
            this.ExecuteOperationClearCommand();
        }
        #endregion

        #region Tools
        internal void SetPysicalActuatorView(ActuatorView actuatorView)
        {
            // Views whose DataContext is not yet set are skipped.
            if (!(this.DataContext is MainViewModel vm) || actuatorView.DataContext == null)
            {
                return;
            }

            // The slot is the view model's position in ActuatorsSource, so PysicalActuatorView
            // follows that collection's order.
            int index = vm.ActuatorsSource.IndexOf(actuatorView.DataContext as ActuatorViewModel);
            this.PysicalActuatorView[index] = actuatorView;
        }

        internal void SetLogicalActuatorView(ActuatorView actuatorView, int groupNo, int actuatorNo)
        {
            // groupNo and actuatorNo must be valid indices into LogicalActuatorView, which is
            // indexed first by group and then by actuator.
            this.LogicalActuatorView[groupNo][actuatorNo] = actuatorView;
        }

        internal ActuatorView GetActuatorView(object dataContext, bool isLogicalActuator)
        {
            if (dataContext == null)
            {
                return null;
            }

            // Matching compares DataContext by reference; empty slots are null and skipped through
            // ?., and null is returned when nothing matches.
            if (!isLogicalActuator)
            {
                // 物理アクチュエータ
                return this.PysicalActuatorView.FirstOrDefault(actuator => actuator?.DataContext == dataContext);
            }
            // 論理アクチュエータ
            return this.LogicalActuatorView.SelectMany(group => group).FirstOrDefault(actuator => actuator?.DataContext == dataContext);
        }
        #endregion

        #region Execute Void

        private void ExecuteSelectAllCommand(object target, ExecutedRoutedEventArgs e)
        {
            // Clearing first also stops running assignment storyboards; on FirstBootView the clear
            // still happens but nothing is selected.
            this.ExecuteOperationClearCommand();       //まずはSelectを解除する
            if (this.Kind == MainViewKind.FirstBootView)
                return;                                //初回立ち上ビューは有効の対象外とする

            this.LogicalActuatorView.SelectMany(group => group).Where(actuator => actuator != null).ToList().ForEach(actuator => actuator.IsSelected = true);
        }

        internal void ExecuteOperationClearCommand()
        {
            // ToList snapshots the non-null logical views before each one is changed; physical
            // views are not touched.
            this.LogicalActuatorView.SelectMany(group => group).Where(actuator => actuator != null).ToList().ForEach(actuator => {
                actuator.IsSelected = false;
                actuator.StopAssignedStoryBoard();      //ActuatorViewに対して、取消を指示
            });
            this.Status.Text = string.Empty;
        }

        private void ExecuteReleaseAssignCommand(object target, ExecutedRoutedEventArgs e)
        {
            if (this.Kind == MainViewKind.FirstBootView)
                return;                                //初回立ち上ビューは有効の対象外とする

            // Only selected logical actuators release their assignment; views whose DataContext is
            // not an ActuatorViewModel are skipped.
            this.LogicalActuatorView.SelectMany(group => group).Where(actuator => actuator?.IsSelected ?? false).ToList().ForEach(actuator => { (actuator?.DataContext as ActuatorViewModel)?.ReleaseAssign(); });
        }
        #endregion
    }
}
