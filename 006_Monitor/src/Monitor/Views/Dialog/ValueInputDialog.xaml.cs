using System.Windows.Controls;

namespace Monitor.Views.Dialog
{
    /// <summary>
    /// 値入力ダイアログのコードビハインド
    /// </summary>
    public partial class ValueInputDialog
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ValueInputDialog()
        {
            InitializeComponent();

            this.InputValueTextBox.Focus();
            this.InputValueTextBox.TextChanged += this.InputValueTextBox_TextChanged;
        }
        #endregion

        #region 入力値変更イベント時処理
        /// <summary>
        /// 入力値変更イベント時処理
        /// </summary>
        /// <param name="sender">
        /// 入力元オブジェクト
        /// </param>
        /// <param name="e">
        /// テキスト変更イベント引数
        /// </param>
        private void InputValueTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.InputValueTextBox.TextChanged -= this.InputValueTextBox_TextChanged;
            this.InputValueTextBox.SelectAll();
        }
        #endregion
    }
}
