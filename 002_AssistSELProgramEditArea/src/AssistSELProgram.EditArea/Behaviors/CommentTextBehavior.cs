/*
 * Limits how many bytes a comment TextBox holds while tolerating IME composition. A flag is set
 * when composition starts and cleared when the composition text becomes empty or a character is
 * committed, and the TextChanged handler waits while it is set. Outside composition, the
 * preview-input handler and the TextChanged handler both measure the text with the encoding from
 * EncoderUtils. Above CommentMaxBytes, they push the TextBox's current Text to its binding source
 * at once instead of waiting for the binding's normal update. The behavior itself does not reject
 * or trim characters, so what the user finally sees depends on the bound source.
 */
namespace EditArea.Behaviors
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Interactivity;

    using EditArea.Constants;
    using SelCommon;

    /// <summary>
    /// コメントテキストボックスのビヘイビアクラスです。
    /// </summary>
    internal class CommentTextBehavior : Behavior<TextBox>
    {
        #region Public Member

        /// <summary>Control の入力検証エラーの有無プロパティ</summary>
        public static readonly DependencyProperty HasErrorProperty =
            DependencyProperty.RegisterAttached(
                "HasError",
                typeof(bool),
                typeof(CommentTextBehavior),
                new FrameworkPropertyMetadata(default(PropertyChangedCallback)));
        #endregion

        #region Private Member

        /// <summary>IMEの入力中フラグ</summary>
        private bool _isImeInput;
        #endregion

        /// <summary>入力検証エラーを取得または設定する。</summary>
        public bool HasError
        {
            get { return (bool)GetValue(HasErrorProperty); }
            set { SetValue(HasErrorProperty, value); }
        }

        #region Behavior<TextBox> メンバ

        /// <summary>アタッチ時処理</summary>
        protected override void OnAttached()
        {
            // This handler is attached to PreviewTextInput, so it runs before the typed text is
            // inserted and Text still holds the old content.
            this.AssociatedObject.PreviewTextInput += new TextCompositionEventHandler(this.AssociatedObject_TextInput);
            this.AssociatedObject.TextChanged += new TextChangedEventHandler(this.AssociatedObject_TextChanged);

            // Composition start and update events come from TextCompositionManager, because
            // PreviewTextInput alone would not report an IME session that is still in progress.
            TextCompositionManager.AddPreviewTextInputStartHandler(this.AssociatedObject, OnPreviewTextInputStart);
            TextCompositionManager.AddPreviewTextInputUpdateHandler(this.AssociatedObject, OnPreviewTextInputUpdate);
        }

        /// <summary>デタッチ時処理</summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.PreviewTextInput -= new TextCompositionEventHandler(this.AssociatedObject_TextInput);
            this.AssociatedObject.TextChanged -= new TextChangedEventHandler(this.AssociatedObject_TextChanged);

            // Removes the same handler pairs added in OnAttached, so a detached TextBox no longer
            // changes the composition flag.
            TextCompositionManager.RemovePreviewTextInputStartHandler(this.AssociatedObject, OnPreviewTextInputStart);
            TextCompositionManager.RemovePreviewTextInputUpdateHandler(this.AssociatedObject, OnPreviewTextInputUpdate);
        }
        #endregion

        /// <summary>PreviewTextInput</summary>
        /// <param name="sender">sender</param>
        /// <param name="e">TextChangedEventArgs</param>
        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            this._isImeInput = false;
        }

        /// <summary>テキスト入力開始ハンドラ</summary>
        /// <param name="sender">sender</param>
        /// <param name="e">TextChangedEventArgs</param>
        private void OnPreviewTextInputStart(object sender, TextCompositionEventArgs e)
        {
            this._isImeInput = true;
        }

        /// <summary>テキスト入力ハンドラ</summary>
        /// <param name="sender">sender</param>
        /// <param name="e">TextChangedEventArgs</param>
        private void OnPreviewTextInputUpdate(object sender, TextCompositionEventArgs e)
        {
            // For example, deleting every composing character with Backspace leaves an empty
            // composition, so the next TextChanged is checked again.
            if (e.TextComposition.CompositionText.Length == 0)
            {
                // 何も入力されていなければ、入力中ではない。
                this._isImeInput = false;
            }
        }

        /// <summary>TextChanged</summary>
        /// <param name="sender">sender</param>
        /// <param name="e">TextChangedEventArgs</param>
        private void AssociatedObject_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this._isImeInput)
            {
                // IMEの入力状態の場合は何もしない
                return;
            }

            TextBox textBox = sender as TextBox;
            if (textBox == null)
            {
                return;
            }

            // 20byteを超えていたらはじく
            if (EncoderUtils.GetEncoding().GetByteCount(textBox.Text) > StaticConstants.CommentMaxBytes)
            {
                // Over the limit, Text is written to the source immediately instead of on the
                // binding's normal trigger.
                textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();

                // Stops ancestors from handling this TextChanged unless they listen for handled
                // events.
                e.Handled = true;
            }
        }

        /// <summary>TextInput</summary>
        /// <param name="sender">sender</param>
        /// <param name="e">TextCompositionEventArgs</param>
        private void AssociatedObject_TextInput(object sender, TextCompositionEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
            {
                return;
            }

            this._isImeInput = false;

            // 20byteを超えていたらはじく
            string newInputChar = textBox.Text + e.Text;
            // The old text plus the pending input is measured. For example, if each character
            // counts as one byte, 19 bytes of text plus "ab" gives 21, which exceeds the limit of
            // 20.
            if (EncoderUtils.GetEncoding().GetByteCount(newInputChar) > StaticConstants.CommentMaxBytes)
            {
                // 強制的にバインディングさせて20byte以上では入力できないように見せる
                var bindingExpression = textBox.GetBindingExpression(TextBox.TextProperty);
                bindingExpression.UpdateSource();
            }
        }
    }
}
