using Common.DialogWindow.ViewModels;

namespace UserDefinitionView.ViewModels
{
    /// <summary>
    /// ユーザ定義機能適用画面のViewModelクラス
    /// </summary>
    public class UserDefApplyExplanationViewModel : DialogWindowViewModel
    {

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UserDefApplyExplanationViewModel()
            : base(MessageType.Confirm, DefaultFocus.FirstButton, "DataInputTitle",
                 "", "OkButton", "", "", null)
        {
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// メッセージを表示しないフラグ
        /// </summary>
        public bool IsDontShowUserDefinitionExplanation { get; set; } = false;

        #endregion

    }
}
