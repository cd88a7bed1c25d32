/*
 * Sizes the main window around mainView, keeps its position across runs and decides whether
 * closing may proceed. OnLoaded measures the chrome around BusyIndicator into edgeSize, which
 * MainView_SizeChanged and RecoverWindowBounds then add to mainView's size. OnClosing saves Left
 * and Top to application settings before asking ClosingCommand.
 */
using Common;
using RselAxesSetting.Views;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Infragistics.Controls.Interactions;

namespace RselAxesSetting.Views
{
    public partial class MainWindow : Window
    {
        #region Dependency Property
        /// <summary>
        /// Gets the value of the ClosingCommand dependency property.
        /// </summary>
        public static ICommand GetClosingCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(ClosingCommandProperty);
        }

        /// <summary>
        /// Sets the value of the ClosingCommand dependency property.
        /// </summary>
        public static void SetClosingCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(ClosingCommandProperty, value);
        }

        /// <summary>
        /// Identifies the ClosingCommand dependency property.
        /// </summary>
        public static readonly DependencyProperty ClosingCommandProperty =
            DependencyProperty.Register("ClosingCommand", typeof(ICommand), typeof(MainWindow));
        #endregion

        public MainWindow()
        {
            this.InitializeComponent();

            this.mainView.SizeChanged += this.MainView_SizeChanged;
        }

        private Size edgeSize;
        /// <summary>
        /// Fixed allowance for one vertical scroll bar; the window width adds two of them.
        /// </summary>
        private double scrollBarWidth = 17;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Removes the maximize button; this runs in Loaded because the window handle must
            // exist for the style change to take effect.
            NativeMethods.CanMaximize(this, false);

            // MainViewのエリア外のサイズを求める
            edgeSize.Width = this.ActualWidth - this.BusyIndicator.ActualWidth;
            // The amount by which the window exceeds BusyIndicator (borders, caption) is kept, so
            // later sizes can be derived from mainView alone.
            edgeSize.Height = this.ActualHeight - this.BusyIndicator.ActualHeight;

            // ウィンドウ位置を復元する
            this.RecoverWindowBounds();
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            if (this.BusyIndicator.IsBusy)
            {
                // While busy, the close is cancelled outright, without saving bounds or consulting
                // ClosingCommand.
                e.Cancel = true;
                return;
            }

            // ウィンドウ位置を保存する
            this.SaveWindowBounds();

            // With no ClosingCommand set, the window closes; otherwise it closes only if
            // CanExecute returns true, and the bounds saved above stay saved even when the close
            // is cancelled.
            if (GetClosingCommand(this)?.CanExecute(null) ?? true)
            {
                GetClosingCommand(this)?.Execute(null);
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void MainView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.WidthChanged)
            {
                // Example: mainView 800 wide with edgeSize.Width 16 gives 800 + 16 + 34 = 850 for
                // both Width and MaxWidth.
                this.Width = this.MaxWidth = this.mainView.ActualWidth + this.edgeSize.Width + 2 * this.scrollBarWidth;
            }

            if (e.HeightChanged)
            {
                double newValue = System.Math.Ceiling(e.NewSize.Height + this.edgeSize.Height);
                // MaxHeight only grows: a shorter mainView never lowers it.
                if (this.MaxHeight < newValue)
                {
                    Logger.GetLogger().Debug(string.Format("MainWindow.MaxHeight Changed: {0} -> {1}", this.MaxHeight, newValue));
                    this.MaxHeight = newValue;
                }
            }
        }

        private void SaveWindowBounds()
        {
            var settings = Properties.Settings.Default;
            // Only the position is stored; the size comes from mainView on each start.
            settings.WindowLeft = this.Left;
            settings.WindowTop = this.Top;

            settings.Save();
        }

        private void RecoverWindowBounds()
        {
            var settings = Properties.Settings.Default;
            bool outside = false;

            // 横方向がディスプレイ外にある場合は元に戻す
            double width = System.Math.Ceiling(mainView.ActualWidth + edgeSize.Width + 2 * scrollBarWidth); //余白分も含めて幅を戻す
            // A saved position left of zero or past the work area's right edge counts as outside:
            // WindowLeft 1500 with width 850 on a 1920-wide work area reaches 2350.
            if (settings.WindowLeft < 0 || settings.WindowLeft + width > SystemParameters.WorkArea.Width)
            {
                outside = true;
            }
            // 縦方向がディスプレイ外にある場合は元に戻す
            double height = System.Math.Ceiling(mainView.ActualHeight + edgeSize.Height + SystemParameters.CaptionHeight); //余白とキャプション分も含めて幅を戻す
            // The height check also adds the caption height.
            if (settings.WindowTop < 0 || settings.WindowTop + height > SystemParameters.WorkArea.Height)
            {
                outside = true;
            }

            if (outside)
            {
                // If either axis is outside, both coordinates reset to (10, 10).
                this.Left = 10;
                this.Top = 10;
            }
            else
            {
                this.Left = settings.WindowLeft;
                this.Top = settings.WindowTop;
            }
        }
    }
}
