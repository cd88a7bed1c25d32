/*
 * Handles Return in a comment window: when a TextBox inside the window has focus and the window is
 * a CommentView, the key press is consumed and focus moves to that view's OK button, so Return
 * never reaches the text box itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace EditArea.Behaviors
{
    using EditArea.Views;

    /// <summary>
    /// 編集エリアウィンドウに対するビヘイビアクラスです。
    /// </summary>
    internal class CommentBehavior : Behavior<Window>
    {
        /// <summary>アタッチ時処理</summary>
        protected override void OnAttached()
        {
            // PreviewKeyDown tunnels from the window downward, so this handler sees Return before
            // the focused TextBox does.
            this.AssociatedObject.PreviewKeyDown += new KeyEventHandler(this.AssociatedObject_PreviewKeyDown);
        }

        /// <summary>デタッチ時処理</summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.PreviewKeyDown -= new KeyEventHandler(this.AssociatedObject_PreviewKeyDown);
        }

        /// <summary>PreviewKeyDown</summary>
        /// <param name="sender">sender</param>
        /// <param name="e">KeyEventArgs</param>
        private void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (!(FocusManager.GetFocusedElement(this.AssociatedObject) is TextBox))
                {
                    return;
                }

                CommentView view = this.AssociatedObject as CommentView;
                if (view == null)
                {
                    return;
                }

                view.OKButton.Focus();

                // Marking the event handled stops the TextBox and later handlers from processing
                // this Return.
                e.Handled = true;
            }
        }
    }
}
