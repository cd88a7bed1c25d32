using Common.DialogWindow.ViewModels;

namespace UserDefinitionView.ViewModels
{
    /// <summary>
    /// ユーザ定義削除警告画面のViewModelクラス
    /// </summary>
    public class UserDeleteDefinedDialogViewModel : DialogWindowViewModel
    {

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UserDeleteDefinedDialogViewModel()
            : base(MessageType.Warning, DefaultFocus.FirstButton, string.Empty, string.Empty, 
                 string.Empty, string.Empty, string.Empty, null)
        {
        }

        #endregion

    }
}
