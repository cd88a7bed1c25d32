using UserDefinitionView.ViewModels;
using Xunit;

namespace AssistSELProgram.Tests.ProgramArea
{
    // Creating a user definition starts with its name dialog (ProgramAreaViewModel.PreRequisitoryEntry); the rest of
    // create/edit runs in the user-definition screen, whose edit area view model needs WPF.
    [Collection("StartupData")]   // the name's byte count follows StartupData.LanguageType, which StartupArgumentsTests switch
    public class UserDefinitionNameTests
    {
        [Fact]
        public void NameDialogAcceptsAFreeNameAndNotAnEmptyOne()
        {
            var defined = new[] { "Wait2" };
            // A single space counts as an empty name.
            var empty = new UserSettingDialogViewModel("UserItem1", "", defined, false) { UserName = " " };
            empty.OKYesCommand.Execute(null);
            Assert.False(empty.IsOK);

            // The proposed name UserItem1 is not among the defined names, so it is accepted.
            var free = new UserSettingDialogViewModel("UserItem1", "", defined, false);
            free.OKYesCommand.Execute(null);
            Assert.True(free.IsOK);
        }
    }
}
