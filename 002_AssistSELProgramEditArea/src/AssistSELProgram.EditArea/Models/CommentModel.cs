/*
 * Bindable holder for a procedure's comment text, exposed internally so that bound views can
 * observe changes to it.
 */
using Prism.Mvvm;

namespace EditArea.Models
{
    /// <summary>
    /// プロシージャのコメントを保持するクラス
    /// メタデータを管理するためのモデル
    /// </summary>
    class CommentModel : BindableBase
    {

        string _explanation;

        /// <summary>
        /// プロシージャに登録されているコメント
        /// </summary>
        internal string Explanation
        {
            get { return _explanation; }
            // SetProperty raises PropertyChanged only when the new text differs from the stored
            // one.
            set { SetProperty(ref _explanation, value); }
        }


        /// <summary>
        /// プロシージャのコメントを保持しているクラスのコンストラクタ
        /// </summary>
        /// <param name="explanation">プロシージャのコメント情報</param>
        internal CommentModel(string explanation)
        {
            this.Explanation = explanation;
        }
    }
}
