/*
 * Confirmation dialog asking whether to replace items; every text argument given to the base is
 * empty and Yes has the default focus.
 */
using Common;
using Common.DialogWindow.ViewModels;
using Common.Globalization;

namespace UserDefinitionView.ViewModels
{
    public class UserReplaceDialogViewModel : DialogWindowViewModel
    {
        public UserReplaceDialogViewModel()
            : base(MessageType.Error, DefaultFocus.Yes, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null)
        {
        }
    }
}
