using System.Linq;
using ProgramArea.Models;
using ProgramArea.ViewModels;
using SelCommon.Models;
using Xunit;

namespace AssistSELProgram.Tests.ProgramArea
{
    // Symbols merged when a project is opened (or before save/transfer) against the controller's symbols: ProgramAreaViewModel.DisplayMergeSymbol's steps.
    [Collection("NamedPipeClient")]   // StartupData and FileIO are static, as the other program area tests use them
    public class MergeSymbolTests
    {
        [Fact]
        public void ControllerSymbolChosenInTheMergeDialogReplacesTheProjectSymbol()
        {
            var area = Pa.Area(out var projectFile);
            Pa.NewProject(area, projectFile);
            var list = area.ProgramListData.GetData();
            // The controller symbols start as a copy of the project's, so only program 2's "PICK"
            // differs. That single difference is enough for NeedsMergeSymbols.
            StartupData.Symbols = list.Select(p => p.Symbol).ToArray();
            StartupData.Symbols[1] = "PICK";
            // A merge is only considered while connected. The flag is reset below so later tests
            // do not see a connected controller.
            StartupData.IsConnectController = true;

            Assert.True(area.NeedsMergeSymbols());
            using (var vm = new MergeSymbolViewModel(new MergeSymbolModel { SymbolList = area.MergeSymbolCollection }))
            {
                Assert.False(vm.IsEnabledApply);   // a direction must be chosen for every symbol first
                // Choosing controller-to-project for every symbol is what enables Apply.
                vm.ControllerToProjectCommand.Execute(null);
                Assert.True(vm.IsEnabledApply);
                area.ApplyMergeSymbols(vm.GetSymbolCollection());
            }
            area.ClearMergeSymbols();
            StartupData.IsConnectController = false;

            // The applied symbol lands in the program list's row, and the list is marked modified.
            Assert.Equal("PICK", list[1].Symbol);
            Assert.True(area.ProgramListData.IsModify);
            // FileIO keeps the project in statics, so it is closed before the next test.
            FileIO.ClosePrj();
        }
    }
}
