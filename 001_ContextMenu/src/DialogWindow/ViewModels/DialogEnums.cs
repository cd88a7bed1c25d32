/*
 * Enumerations for the dialog: which icon or button set to show, which button gets focus first,
 * and which button was pressed. Each alias reuses the value of its target, so Info == Information
 * holds. A switch cannot list an alias and its target as separate cases, and Enum.ToString on such
 * a value may give either name.
 */
namespace Common.DialogWindow.ViewModels
{
    /// <summary>
    /// ダイアログの種類（アイコン）。別名は各呼び出し元の綴り
    /// </summary>
    public enum MessageType
    {
        Information,
        Warning,
        Error,
        Question,
        Alert,
        Confirmation,
        OK,
        OkCancel,
        YesNo,
        YesNoNoReverse,
        CancelYesNo,
        OneButton,
        TwoButtons,

        Info = Information,
        INFO = Information,
        ERROR = Error,
        Inquiry = Question,
        Confirm = Confirmation,
        Ok = OK,
    }

    /// <summary>
    /// 初期フォーカスのボタン。別名は各呼び出し元の綴り
    /// </summary>
    public enum DefaultFocus
    {
        OKYesButton,
        NoButton,
        CancelButton,
        None,

        OK = OKYesButton,
        Ok = OKYesButton,
        OkButton = OKYesButton,
        OkYes = OKYesButton,
        Yes = OKYesButton,
        FirstButton = OKYesButton,
        No = NoButton,
        Cancel = CancelButton,
    }

    /// <summary>
    /// ダイアログで押されたボタン。別名は各呼び出し元の綴り
    /// </summary>
    public enum ReturnConfirmation
    {
        /// <summary>
        /// CANCEL is 0, so a default-initialised ReturnConfirmation reads as Cancel.
        /// </summary>
        CANCEL,
        OKYES,
        NO,
        Error,

        Cancel = CANCEL,
        OK = OKYES,
        Ok = OKYES,
        OkYes = OKYES,
        Yes = OKYES,
        No = NO,
    }
}
