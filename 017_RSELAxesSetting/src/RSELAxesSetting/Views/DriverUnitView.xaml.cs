/*
 * Code-behind for a WPF user control with a bindable driver unit number and an edge flag that,
 * when set, gives the Root element a uniform border.
 */
using System.Windows;
using System.Windows.Controls;

namespace RselAxesSetting.Views
{
    /// <summary>
    /// DriverUnitView.xaml の相互作用ロジック
    /// </summary>
    public partial class DriverUnitView : UserControl
    {
        public int DriverUnitNo
        {
            get { return (int)GetValue(DriverUnitNoProperty); }
            set { SetValue(DriverUnitNoProperty, value); }
        }

        public static readonly DependencyProperty DriverUnitNoProperty =
            DependencyProperty.Register("DriverUnitNo", typeof(int), typeof(DriverUnitView));

        public bool IsLeftEdge
        {
            get
            {
                return false;
            }
            set
            {
                if (value)
                {
                    // Copies the right border width to every side, so a right width of 2 yields 2
                    // all round; false changes nothing.
                    this.Root.BorderThickness = new Thickness(this.Root.BorderThickness.Right);
                }
            }
        }

        public DriverUnitView()
        {
            InitializeComponent();
        }
    }
}
