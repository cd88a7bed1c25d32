/*
 * Validates a masked editor's value as keyboard focus is about to leave it, using a check delegate
 * supplied through the LostFocus dependency property. While attached, the behavior handles the
 * editor's PreviewLostKeyboardFocus event and calls the delegate. A returned message other than
 * the empty string is shown in an error box, and focus is then requested back on the editor. With
 * no delegate set, leaving the editor triggers no check.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using Fenrorex.Sel.Property.Properties;
using Infragistics.Windows.Editors;

namespace Fenrorex.Sel.Property.Behavior
{
    /// <summary>
    /// フォーカスを失った時に呼び出すエラーチェック用デリゲート
    /// </summary>
    /// <returns>エラーメッセージ</returns>
    internal delegate string XamlNummericEditorLostFocus();

    //==================================================
    /// <summary>
    /// フォーカスを失った時に入力値をチェックするビヘイビアクラス
    /// </summary>
    internal class XamlMaskedEditorBehavior :
        System.Windows.Interactivity.Behavior<Infragistics.Windows.Editors.XamMaskedEditor>
    {
        //--------------------------------------------------
        #region メンバ
        /// <summary>依存関係プロパティ</summary>
        public static readonly DependencyProperty m_depandencyProperty =
            DependencyProperty.Register("LostFocus",
                typeof(XamlNummericEditorLostFocus), typeof(XamlMaskedEditorBehavior),
                new UIPropertyMetadata(null));
        #endregion

        //--------------------------------------------------
        #region プロパティ

        /// <summary>
        /// フォーカスを失ったイベント用の依存関係プロパティパラメータ取得プロパティ
        /// </summary>
        public XamlNummericEditorLostFocus LostFocus
        {
            // The wrapper reads and writes the value registered under the name LostFocus, so the
            // same delegate is seen whether it was set in code or through the dependency property
            // system.
            get { return ((XamlNummericEditorLostFocus)GetValue(m_depandencyProperty)); }
            set { SetValue(m_depandencyProperty, value); }
        }
        #endregion

        //--------------------------------------------------
        #region イベント処理
        /// <summary>
        /// アタッチ
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            // The preview event is raised before focus has moved, so the check still runs while
            // the editor holds focus.
            base.AssociatedObject.PreviewLostKeyboardFocus += AssociatedObject_PreviewLostKeyboardFocus;
        }

        /// <summary>
        /// デタッチ
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            base.AssociatedObject.PreviewLostKeyboardFocus -= AssociatedObject_PreviewLostKeyboardFocus;
        }

        /// <summary>
        /// フォーカスを失った時に発生するイベント処理
        /// </summary>
        /// <param name="sender">センダ</param>
        /// <param name="e">イベントパラメータ</param>
        private void AssociatedObject_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if(LostFocus != null)
            {
                // エラーチェックメソッドを参照
                string msg = LostFocus();

                // エラー文字列が空文字以外ならばエラー表示してフォーカスを自身に移す
                if(msg != string.Empty)
                {
                    MessageBox.Show(msg, Resources.CaptionErrorDialog);
                    // Re-focusing after the message box returns puts the user back on the entry
                    // that failed the check.
                    Keyboard.Focus(base.AssociatedObject);
                }
            }
        }
        #endregion
    }
}
