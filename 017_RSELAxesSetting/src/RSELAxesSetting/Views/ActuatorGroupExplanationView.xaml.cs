using System.Windows;

namespace RselAxesSetting.Views
{
    /// <summary>
    /// 軸グループの説明と切替画面
    /// </summary>
    public partial class ActuatorGroupExplanationView : WindowContentBase
    {
        /// <summary>
        /// ビューを初期化します
        /// </summary>
        /// <para>引数なし</para>
        public ActuatorGroupExplanationView()
        {
            // Loads the XAML markup. OnLoaded is not subscribed in this file, so hiding the
            // minimize menu item depends on the markup attaching it.
            InitializeComponent();
        }

        /// <summary>
        /// Loaded場合
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // システムメニューの「最小化」メニューを非表示にする
            NativeMethods.CanMinimize(Window.GetWindow(this), false);
        }
    }
}
