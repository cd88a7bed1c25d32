/*
 * Declares the routed key commands, three dependency properties and two arrays of actuator views:
 * physical views by actuator number and logical views by group, then axis. Every array slot is
 * null at construction. The logical initializer lists two rows, so it compiles only while
 * ActuatorGroupNum is 2.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RselAxesSetting.Definition;

namespace RselAxesSetting.Views
{
    /// <summary>
    /// MainView の依存関係プロパティとキー操作コマンド
    /// </summary>
    public class MainViewProperties : UserControl
    {
        // (Ctrl+A)全選択, (Esc)操作クリア, (Del)アサイン解除
        public static readonly RoutedCommand SelectAllCommand = new RoutedCommand(nameof(SelectAllCommand), typeof(MainViewProperties));
        /// <summary>
        /// Static and owned by this type, so key bindings and command bindings reference the same
        /// instances.
        /// </summary>
        public static readonly RoutedCommand OperationClearCommand = new RoutedCommand(nameof(OperationClearCommand), typeof(MainViewProperties));
        public static readonly RoutedCommand ReleaseAssignCommand = new RoutedCommand(nameof(ReleaseAssignCommand), typeof(MainViewProperties));

        /// <summary>
        /// Kind defaults to None until it is set.
        /// </summary>
        public static readonly DependencyProperty KindProperty =
            DependencyProperty.Register(nameof(Kind), typeof(MainViewKind), typeof(MainViewProperties), new PropertyMetadata(MainViewKind.None));

        /// <summary>
        /// No default value is given, so EscCommand and LoadedCommand are null until bound.
        /// </summary>
        public static readonly DependencyProperty EscCommandProperty =
            DependencyProperty.Register(nameof(EscCommand), typeof(ICommand), typeof(MainViewProperties));

        public static readonly DependencyProperty LoadedCommandProperty =
            DependencyProperty.Register(nameof(LoadedCommand), typeof(ICommand), typeof(MainViewProperties));

        // 表示中の画面の種類
        public MainViewKind Kind
        {
            get { return (MainViewKind)GetValue(KindProperty); }
            set { SetValue(KindProperty, value); }
        }

        // Escキー操作(ViewModelへ渡す)
        public ICommand EscCommand
        {
            get { return (ICommand)GetValue(EscCommandProperty); }
            set { SetValue(EscCommandProperty, value); }
        }

        // 表示完了時のコマンド
        public ICommand LoadedCommand
        {
            get { return (ICommand)GetValue(LoadedCommandProperty); }
            set { SetValue(LoadedCommandProperty, value); }
        }

        // 物理アクチュエータの表示(ActuatorsSource と同じ並び)
        internal ActuatorView[] PysicalActuatorView { get; } = new ActuatorView[StaticConstants.ActuatorNum];

        // 論理アクチュエータの表示[グループ][軸]
        internal ActuatorView[][] LogicalActuatorView { get; } = new ActuatorView[StaticConstants.ActuatorGroupNum][]
        {
            new ActuatorView[StaticConstants.ActuatorNum], new ActuatorView[StaticConstants.ActuatorNum],
        };
    }
}
