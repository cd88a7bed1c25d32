/*
 * When fired in any window other than MainWindow, marks the enclosing PairSelectView's view model
 * as confirmed and closes that window.
 */
using Prism.Commands;
using RselAxesSetting.ViewModels;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace RselAxesSetting.Views
{
    public class PairSelectViewCloseAction : TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// MainWindow以外のウィンドウであれば、PairSelectView の確定フラグを立てて
        /// ウィンドウを閉じる。
        /// </summary>
        protected override void Invoke(object parameter)
        {
            Window parentWindow = Window.GetWindow(this.AssociatedObject);
            // Inside MainWindow the action does nothing at all.
            if (!(parentWindow is MainWindow))
            {
                var parentelement = this.AssociatedObject;
                while (parentelement != null)
                {
                    // The walk starts at the parent of AssociatedObject and stops at the first
                    // PairSelectView or at a parent that is not a FrameworkElement.
                    parentelement = VisualTreeHelper.GetParent(parentelement) as FrameworkElement;
                    if (parentelement is PairSelectView)
                    {
                        // PairSelectView が親要素だった場合、Confirmed フラグを立てる
                        PairSelectViewModel vm = ((PairSelectView)parentelement).DataContext as PairSelectViewModel;
                        if (vm == null)
                        {
                            // Without a PairSelectViewModel the window still closes, but Confirmed
                            // stays unset.
                            break;
                        }
                        vm.Confirmed = true;
                        break;
                    }
                }

                // このアクションが組み込まれているウィンドウを閉じる
                parentWindow?.Close();
            }
        }
    }
}
