/*
 * Focuses a masked editor as soon as it has loaded, so it is ready for input when it appears. The
 * behavior subscribes to the editor's Loaded event on attach and unsubscribes on detach.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using Infragistics.Windows.Editors;

namespace Fenrorex.Sel.Property.Behavior
{
    //==================================================
    /// <summary>
    /// XamlMaskedEditorの表示読込時に発生するビヘイビアクラス
    /// </summary>
    internal class XamlMaskedEditorLoadedBehavior :
            System.Windows.Interactivity.Behavior<Infragistics.Windows.Editors.XamMaskedEditor>
    {
        //--------------------------------------------------
        #region イベント処理
        /// <summary>
        /// アタッチ
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            base.AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        /// <summary>
        /// デタッチ
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            base.AssociatedObject.Loaded -= AssociatedObject_Loaded;
        }

        /// <summary>ロード時のイベント処理</summary>
        /// <param name="sender">センダー</param>
        /// <param name="e">イベントパラメータ</param>
        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // フォーカスを取得して最初の要素へ移動
            base.AssociatedObject.Focus();
            // After the editor itself takes focus, a traversal request in the First direction
            // passes focus on to the first focusable element within it; both steps run again each
            // time Loaded is raised.
            base.AssociatedObject.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
        }
        #endregion
    }
}
