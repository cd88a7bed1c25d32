/*
 * Stops a mouse press from leaving a property-grid cell while its text or numeric editor holds an
 * invalid value. The window's preview handler lets the press through when no edit is in progress,
 * when the editor is of another kind, or when the press lands inside the editor. Otherwise it
 * marks the press handled if PropertyGridService reports an error. When the window closes, the
 * behavior removes itself from the window's behavior collection, which leads to OnDetaching and
 * unhooks both events.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;
using Infragistics.Windows.Editors;
using PropertyWindow.Services;

namespace ProgramArea.Behaviors
{
    /// <summary>
    /// プロパティウィンドウのセルを編集中にエラーが発生した時にクリックでセルを抜けられなくするビヘイビア
    /// </summary>
    public class PropertyWindowEditingBehavior : Behavior<Window>
    {

        #region Protected, Public 메서드

        /// <summary>
        /// ビヘイビアがビヘイビア コレクション（System.Windows.Interactivity.BehaviorCollection）に接続されるときの処理
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            if (AssociatedObject != null)
            {
                AssociatedObject.PreviewMouseDown += OnPreviewMouseDown;
                AssociatedObject.Closed += OnClosed;
            }
        }

        /// <summary>
        /// プレビューマウスダウンイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント引数</param>
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Editing state, the active editor and the error flag are all read from static members
            // of PropertyGridService, shared with whatever code updates them.
            if (PropertyGridService.IsEditing == false)
            {
                return;
            }

            ValueEditor editor = PropertyGridService.Editor;
            if((editor is XamTextEditor) == false && (editor is XamNumericEditor) == false)
            {
                return;
            }

            // The walk goes up visual parents from the pressed element and returns when it meets
            // the editor. It ends at the first non-Visual element, and such a press is then
            // treated as outside the editor.
            for (DependencyObject obj = e.OriginalSource as DependencyObject; obj != null && obj is Visual; obj = VisualTreeHelper.GetParent(obj))
            {
                if (obj == editor)
                {
                    return;
                }
            }

            // Handling the window's preview event stops the press from reaching its target, so the
            // cell cannot be left while the error stands.
            if (PropertyGridService.HasError)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Closedイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント引数</param>
        private void OnClosed(object sender, EventArgs e)
        {
            var behaviors = Interaction.GetBehaviors(AssociatedObject);
            if (behaviors.Contains(this))
            {
                // Removing the behavior from the collection makes the library detach it, which
                // runs OnDetaching below.
                behaviors.Remove(this);
            }
        }

        /// <summary>
        /// ビヘイビアがビヘイビア コレクション（System.Windows.Interactivity.BehaviorCollection）から切断されるときの処理
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            if (AssociatedObject != null)
            {
                AssociatedObject.PreviewMouseDown -= OnPreviewMouseDown;
                AssociatedObject.Closed -= OnClosed;
            }
        }
        #endregion
    }
}
