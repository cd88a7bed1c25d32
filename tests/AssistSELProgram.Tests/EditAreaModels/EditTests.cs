/*
 * Checks the edit operations a user triggers on an EditAreaModel: moving a selection, pasting deep
 * copies of one, and deleting items. Each operation is wrapped by Ed.Edit as one undo transaction
 * and is then undone and redone. BlockItemizeSelection turns a plain selection into the form that
 * ExecuteDropFromBuffer and ExecuteDelete take.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Common.Helper;
using EditArea.Models;
using Xunit;

namespace AssistSELProgram.Tests.EditAreaModels
{
    public class EditTests
    {
        [Fact]
        public void Move_selected_item_and_undo_redo()
        {
            var ea = Ed.Program();
            int movp = Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("MOVP", Ed.Into(ea, "EDPD")));
            Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("HOME", Ed.Into(ea, "EDPD")));
            // Passing true makes ExecuteDropFromBuffer move MOVP to the EDPD connector, so MOVP
            // now follows HOME. One undo puts it back because the move ran in a single
            // transaction.
            Ed.Edit(ea, () => { ea.ExecuteDropFromBuffer(ea.BlockItemizeSelection(new[] { Ed.Item(ea, movp) }), Ed.Into(ea, "EDPD"), true); return 0; });
            Assert.Equal("HOME MOVP", Ed.Main(ea));
            ea.Undo();
            Assert.Equal("MOVP HOME", Ed.Main(ea));
            ea.Redo();
            Assert.Equal("HOME MOVP", Ed.Main(ea));
        }

        [Fact]
        public void Paste_copies_of_a_selection_then_undo_redo()
        {
            var ea = Ed.Program();
            int movp = Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("MOVP", Ed.Into(ea, "EDPD")));
            int ifxx = Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("IFXX", Ed.Into(ea, "EDPD")));
            Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("TIMW", Ed.Into(ea, "EDIF")));
            // copy: PasteService keeps deep copies of the block-itemized selection (an IF start selects the whole block)
            var ifStart = Ed.Item(ea, ifxx);   // a block drop answers its start item
            // The copies are taken before pasting, so the paste inserts new items instead of the
            // ones already in the program.
            var copies = CopyObject.DeepCopy(new ObservableCollection<ItemModelBase>(ea.BlockItemizeSelection(new[] { Ed.Item(ea, movp), ifStart })));
            // Passing false pastes the copies instead of moving them. Count() turns the result
            // into the int that Ed.Edit expects.
            var ids = Ed.Edit(ea, () => ea.ExecuteDropFromBuffer(ea.BlockItemizeSelection(copies, false), Ed.Into(ea, "EDPD"), false).Count());
            Assert.Equal("MOVP IFXX MOVP IFXX", Ed.Main(ea));
            var pasted = (BlockItemModel)ea.Program.ProgramBlock.branch[0][4];
            // The pasted IF block gets a new id and carries its own copy of TIMW inside it.
            Assert.NotEqual(ifStart.Id, pasted.blockStartItem.Id);
            Assert.Equal("TIMW", pasted.ContainingItems.Single(i => i.ItemType == "TIMW").ItemType);
            ea.Undo();
            Assert.Equal("MOVP IFXX", Ed.Main(ea));
            ea.Redo();
            Assert.Equal("MOVP IFXX MOVP IFXX", Ed.Main(ea));
        }

        [Fact]
        public void Delete_items_and_delete_all_keep_start_and_end()
        {
            var ea = Ed.Program();
            int movp = Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("MOVP", Ed.Into(ea, "EDPD")));
            Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("DWXX", Ed.Into(ea, "EDPD")));
            Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("HOME", Ed.Into(ea, "EDDO")));
            // Deleting MOVP also removes its id from IdDictionary, and undo has to bring both
            // back.
            Ed.Edit(ea, () => { ea.ExecuteDelete(ea.BlockItemizeSelection(new[] { Ed.Item(ea, movp) })); return 0; });
            Assert.Equal("DWXX", Ed.Main(ea));
            Assert.False(ea.Program.IdDictionary.ContainsKey(movp));
            ea.Undo();
            Assert.Equal("MOVP DWXX", Ed.Main(ea));
            ea.Redo();
            Assert.Equal("DWXX", Ed.Main(ea));

            // BaseEditAreaViewModel.DeleteAllItems: every item but the dummies and ids 1, 2 (BGPD, EDPD)
            var all = ea.NodeCollection.Where(i => !(i is DummyItemModel) && i.Id != 1 && i.Id != 2).ToList();
            // Everything except the begin and end items and the dummies is deleted, so the DO
            // block and its HOME go together.
            Ed.Edit(ea, () => { ea.ExecuteDelete(ea.BlockItemizeSelection(all)); return 0; });
            Assert.Equal("", Ed.Main(ea));
            Assert.Equal(new[] { "BGPD", "EDPD" }, ea.NodeCollection.Where(i => !(i is DummyItemModel)).Select(i => i.ItemType));
            ea.Undo();
            // One undo restores the whole delete-all, returning to the state after the MOVP
            // delete.
            Assert.Equal("DWXX", Ed.Main(ea));
        }
    }
}
