/*
 * Save-changes prompt shown when the user-definition dialog closes. Its apply-properties option is
 * visible only in UserDepend mode, and the caller reads IsApplyProperties after the prompt closes.
 */
using SelCommon.Enums;
using Common.DialogWindow.ViewModels;

namespace UserDefinitionView.ViewModels
{
    public class UserSaveDialogViewModel : DialogWindowViewModel
    {
        public bool IsVisibleApplyProperties { get; private set; }
        /// <summary>
        /// Read by UserDialogViewModel after the prompt closes, whether the answer was Yes or No.
        /// </summary>
        public bool IsApplyProperties { get; set; }

        public UserSaveDialogViewModel(UserDefineEditMode _editMode)
            : base(MessageType.Error, DefaultFocus.Ok, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null)
        {
            this.IsVisibleApplyProperties = (_editMode == UserDefineEditMode.UserDepend) ? true : false;
        }

        protected override bool OnCanClosingCmd()
        {
           return base.OnCanClosingCmd();
        }
    }
}
