/*
 * Logs each visibility change of the pair-swap window and, when it becomes visible, starts the
 * view model's processing. When shown, it logs the window title, yields for one millisecond, then
 * calls Start if the DataContext is a PairSelectViewModel. When hidden, it logs Confirm if that
 * view model reports Confirmed as true, and Cancel otherwise, including when the DataContext is
 * not that view model.
 */
using System.Threading.Tasks;
using System.Windows;

using Common;

namespace RselAxesSetting.Views
{
    /// <summary>
    /// ペアの入れ替え画面
    /// </summary>
    public partial class PairSelectView : WindowContentBase
    {
        /// <summary>
        /// ビューを初期化します
        /// </summary>
        /// <para>引数なし</para>
        public PairSelectView()
        {
            // This must run before any visibility or DataContext handling, since it builds the
            // elements declared in XAML.
            InitializeComponent();
        }

        /// <summary>
        /// IsVisibleプロパティ変更時
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private async void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // ウィンドウ情報を取得
            var window = Window.GetWindow(this);

            // Visible表示時
            if (IsVisible)
            {
                // ログに表示記録を出す
                Logger.GetLogger().Info($"Show {window.Title}");

                // 描画の兼ね合いもあって、さらに下のTaskを遅延させる
                await Task.Delay(1);

                // チャネル処理を開始
                (DataContext as ViewModels.PairSelectViewModel)?.Start();
            }
            // DSPで確定したことにしてUI自身が非表示になる時
            else if (((this.DataContext as ViewModels.PairSelectViewModel)?.Confirmed) ?? false)
            {
                // ログに確定記録を出す
                Logger.GetLogger().Info($"Confirm {window.Title}");
            }
            // ×で戻る、[確認せず戻る]で戻るの時
            else
            {
                // ログにキャンセル記録を出す
                Logger.GetLogger().Info($"Cancel {window.Title}");
            }
        }
    }
}
