/*
 * Tests ProgramListViewModel over a ProgramListItem that is fed the way a project read fills it.
 * List builds a fresh item, event aggregator and view model for each test, with one row per
 * symbol, numbered Prg1, Prg2 and so on. Symbol edits go through EditModeEndingCommand.CanExecute.
 * That call both checks and stores the symbol, and takes one from StartupData.CurrentSymbolRest,
 * starting from DefaultSymbolRest. Status changes on the item reach the view model's rows.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using EventAggregator;
using Prism.Events;
using ProgramList.Models;
using ProgramList.ViewModels;
using ProgramList.Views;
using SelCommon.Models;
using Xunit;
using static IFRegProtocol.FENROREXProtocol;

namespace AssistSELProgram.Tests.ProgramListAndPropertyWindow
{
    public class ProgramListTests
    {
        /// <summary>
        /// A null symbol gives a row without a symbol, and the position gives the number: ("MAIN",
        /// null) makes Prg1 with MAIN and Prg2 with no symbol.
        /// </summary>
        private static (ProgramListItem item, ProgramListViewModel vm, IEventAggregator ea) List(params string[] symbols)
        {
            // "17" is set only when no controller number has been set yet; a value another test
            // left in place is kept.
            StartupData.MasterControllerNum ??= "17";
            var item = new ProgramListItem();
            var ea = new Prism.Events.EventAggregator();
            // The view model is built before SetData, and its Items still show the rows that
            // SetData adds.
            var vm = new ProgramListViewModel(ea, item);
            // 008 FileIO reads a project this way: (PrgNo, ItemData, IsRead, Symbol, ...)
            item.SetData(new ObservableCollection<ProgramData>(
                symbols.Select((s, i) => new ProgramData("Prg" + (i + 1), "", false, s, false, false))));
            return (item, vm, ea);
        }

        [Fact]
        public void Program_data_fills_the_list_rows()
        {
            var (_, vm, _) = List("MAIN", null);
            Assert.Equal(new[] { "Prg1", "Prg2" }, vm.Items.Select(i => i.ProgNo));
            Assert.Equal("MAIN", vm.Items[0].Symbol);
        }

        [Fact]
        public void Program_numbers_sort_by_number()
        {
            // ProgNoComparer orders by the number after "Prg". A plain string sort would give
            // Prg1, Prg10, Prg2.
            var sorted = new[] { "Prg10", "Prg2", "Prg1" }.OrderBy(s => s, Comparer<object>.Create(new ProgNoComparer().Compare));
            Assert.Equal(new[] { "Prg1", "Prg2", "Prg10" }, sorted);
        }

        [Fact]
        public void Opening_a_program_publishes_it_and_marks_it_read()
        {
            var (item, vm, ea) = List("A", "B");
            string opened = null;
            // The handler keeps the Name of the published event payload.
            ea.GetEvent<OpenProgramEvent>().Subscribe(v => opened = v.Name);
            vm.SelectParam = vm.Items[1];
            vm.ProgramOpenCommand.Execute(null);
            Assert.Equal("Prg2", opened);
            // Opening also sets IsRead on row 2 of the item's data.
            Assert.True(item.GetData()[1].IsRead);
        }

        [Fact]
        public void A_valid_new_symbol_is_stored_and_the_symbol_rest_goes_down()
        {
            var (item, vm, _) = List("A", null);
            StartupData.DefaultSymbolRest = 5;
            // " B_2 " is stored trimmed as "B_2", and the new symbol uses one of the rest: 5
            // becomes 4.
            Assert.True(vm.EditModeEndingCommand.CanExecute(new object[] { vm.Items[1], " B_2 " }));
            Assert.Equal("B_2", item.GetData()[1].Symbol);
            Assert.Equal(4, StartupData.CurrentSymbolRest);
            Assert.True(item.IsModify);
        }

        [Fact]
        public void Leaving_an_empty_symbol_empty_keeps_the_symbol_rest()
        {
            var (_, vm, _) = List("A", null);
            StartupData.DefaultSymbolRest = 5;
            // Going from empty to empty uses no symbol, so the rest stays at 5.
            Assert.True(vm.EditModeEndingCommand.CanExecute(new object[] { vm.Items[1], "" }));
            Assert.Equal(5, StartupData.CurrentSymbolRest);
        }

        [Theory]
        [InlineData("C", 0)]                  // no symbol left
        [InlineData("A", null)]               // used by Prg1
        [InlineData("B 2", null)]             // whitespace
        [InlineData("1B", null)]              // controller pattern
        [InlineData("ABCDEFGHIJABCDEFGHIJABCDEFGHIJABCDEFGHIJX", null)] // too many bytes
        public void A_bad_symbol_is_refused_whatever_the_dialog_answers(string symbol, int? rest)
        {
            var (item, vm, _) = List("A", null);
            StartupData.DefaultSymbolRest = rest;
            // Every case is refused, whatever the rest is: 0 in the first case, null in the
            // others.
            Assert.False(vm.EditModeEndingCommand.CanExecute(new object[] { vm.Items[1], symbol }));
            // Row 2's symbol stays null, so a refused symbol is never stored.
            Assert.Null(item.GetData()[1].Symbol);
        }

        [Fact]
        public void Save_and_task_status_reach_the_rows()
        {
            var (item, vm, _) = List("A", "B");
            // Only Prg2 is listed as saved, so row 1 keeps IsSave false.
            item.ChangeSaveStatus(new ObservableCollection<SavedProgramData> { new SavedProgramData("Prg2", true) });
            item.ChangeTaskStatus("Prg2", TaskStatusType.Run);
            item.ChangeIsPrgModified("Prg2", true);
            Assert.True(vm.Items[1].IsSave);
            Assert.Equal(TaskStatusType.Run, vm.Items[1].TaskStatus);
            // A modified program shows "*" after its number in the header: "Prg2*".
            Assert.Equal("Prg2*", vm.Items[1].Header);
            Assert.False(vm.Items[0].IsSave);
        }
    }
}
