/*
 * Code-behind for a WPF user control with bindable actuator group and actuator numbers, plus an
 * edge flag that, when set, widens the Root element's left padding to match its right.
 */
using System.Windows;
using System.Windows.Controls;

namespace RselAxesSetting.Views
{
    /// <summary>
    /// LogicalActuatorView.xaml の相互作用ロジック
    /// </summary>
    public partial class LogicalActuatorView : UserControl
    {
        public int ActuatorGroupNo
        {
            get { return (int)GetValue(ActuatorGroupNoProperty); }
            set { SetValue(ActuatorGroupNoProperty, value); }
        }

        public int ActuatorNo
        {
            get { return (int)GetValue(ActuatorNoProperty); }
            set { SetValue(ActuatorNoProperty, value); }
        }

        /// <summary>
        /// Registered with default metadata, so both numbers start at 0 until set or bound.
        /// </summary>
        public static readonly DependencyProperty ActuatorGroupNoProperty =
            DependencyProperty.Register("ActuatorGroupNo", typeof(int), typeof(LogicalActuatorView));

        public static readonly DependencyProperty ActuatorNoProperty =
            DependencyProperty.Register("ActuatorNo", typeof(int), typeof(LogicalActuatorView));

        public bool IsLeftEdge
        {
            get
            {
                return true;
            }
            set
            {
                if (value)
                {
                    // Only the left padding changes: with padding 0,4,8,4 the result is 8,4,8,4;
                    // false leaves padding as is.
                    this.Root.Padding = new Thickness(this.Root.Padding.Right, this.Root.Padding.Top, this.Root.Padding.Right, this.Root.Padding.Bottom);
                }
            }
        }

        public LogicalActuatorView()
        {
            InitializeComponent();
        }
    }
}
