/*
 * Replays two restructuring commands step by step through the model API. The first moves a
 * selection into a subroutine and puts an EXSR call in its place. The second replaces a selection
 * with a user-defined item instance and then expands the instance back into its items. Each step
 * is a separate Ed.Edit transaction, and copies of the selection are taken before it is deleted so
 * they can be pasted elsewhere.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Common.Helper;
using EditArea.Models;
using Fenrorex.Sel.Property;
using Xunit;

namespace AssistSELProgram.Tests.EditAreaModels
{
    public class RestructureTests
    {
        [Fact]
        public void Extract_selection_into_a_subroutine_with_EXSR_in_its_place()
        {
            var ea = Ed.Program();
            var movp = Ed.Item(ea, Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("MOVP", Ed.Into(ea, "EDPD"))));
            var home = Ed.Item(ea, Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("HOME", Ed.Into(ea, "EDPD"))));
            Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("TIMW", Ed.Into(ea, "EDPD")));
            var selected = new ItemModelBase[] { movp, home };

            // EditAreaViewModel.DoMainRoutine: an EXSR to subroutine 2 before the selection, the selection deleted
            var exsr = FactoryHolder.OrdinaryItemFactory.Create(ea.ThisProgram, "EXSR");
            var data = exsr.ItemInstance.GetPropertyData();
            data.First(p => p.PropertyIdentifier == "NoSubRoutine").PropertyValue = 2.0;
            exsr.ItemInstance.SetPropertyData(data);
            exsr.IsItemPropertyCompleted = true;
            // The deep copies must exist before the delete below removes the originals from the
            // program.
            var copies = CopyObject.DeepCopy(new ObservableCollection<ItemModelBase>(ea.BlockItemizeSelection(selected)));
            // Dropping on the connector into MOVP places the EXSR directly before the selection.
            Ed.Edit(ea, () => ea.ExecuteDropAnItemInstance(exsr, ea.ConnectorCollection.First(c => c.toItem == movp)));
            Ed.Edit(ea, () => { ea.ExecuteDelete(ea.BlockItemizeSelection(selected)); return 0; });
            // DoSubRoutine: the copies pasted into subroutine 2's edit area
            var sub = FactoryHolder.SubroutineEditAreaFactory.Create(ea.ThisProgram.Subroutines[1], ea, 1, false);
            Ed.Join(sub);
            // The subroutine's first connector leads into its body, so the copies land there in
            // their original order.
            Ed.Edit(sub, () => sub.ExecuteDropFromBuffer(sub.BlockItemizeSelection(copies, false), sub.ConnectorCollection.First(), false).Count());

            Assert.Equal("EXSR TIMW", Ed.Main(ea));
            Assert.Equal("MOVP HOME", Ed.Main(sub));
            // The subroutine model points back to the program it belongs to.
            Assert.Same(ea.ThisProgram, ((SubroutineModel)sub.Program).parent);
            Assert.True(((SubroutineModel)sub.Program).IsValidAndUsageMain());
        }

        [Fact]
        public void Replace_selection_with_user_defined_item_and_expand_it_back()
        {
            var ea = Ed.Program();
            // Definition index 4 is used with number 5, and its own edit area receives TIMW and
            // HOME before the instance is created.
            var def = EditAreaModel.UserDefinedItemArray[4];
            var udea = FactoryHolder.UserDefinedItemEditAreaModelFactory.Create(def, ea, 5, false);
            Ed.Join(udea);
            Ed.Edit(udea, () => udea.ExecuteDropFromToolbox("TIMW", Ed.Into(udea, "EDUI")));
            Ed.Edit(udea, () => udea.ExecuteDropFromToolbox("HOME", Ed.Into(udea, "EDUI")));
            var movp = Ed.Item(ea, Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("MOVP", Ed.Into(ea, "EDPD"))));
            var outp = Ed.Item(ea, Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("OUTP", Ed.Into(ea, "EDPD"))));
            Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("SVPW", Ed.Into(ea, "EDPD")));

            // EditAreaViewModel.ReplaceSelectedWithUserDefinedItemInstance
            var inst = FactoryHolder.UserDefinedItemInstanceFactory.Create(ea.ThisProgram, 5);
            var selected = new[] { movp, outp };
            // The instance goes before MOVP, and then MOVP and OUTP are deleted, so UDEF is left
            // in their place.
            Ed.Edit(ea, () => ea.ExecuteDropAnItemInstance(inst, ea.ConnectorCollection.First(c => c.toItem == movp)));
            Ed.Edit(ea, () => { ea.ExecuteDelete(ea.BlockItemizeSelection(selected)); return 0; });
            Assert.Equal("UDEF SVPW", Ed.Main(ea));
            // The instance holds its own Definition object instead of the shared array entry.
            Assert.NotSame(def, inst.Definition);

            // ReplaceUserItemWithDefinition: the definition's items pasted before the instance, the instance deleted
            var items = CopyObject.DeepCopy(inst.Definition.ProgramBlock.branch[0]).Where(i => !(i is ItemSequenceEdgeItemModel)).ToList();
            Ed.Edit(ea, () => ea.ExecuteDropFromBuffer(ea.BlockItemizeSelection(items, false), ea.ConnectorCollection.First(c => c.toItem == inst), false).Count());
            Ed.Edit(ea, () => { ea.ExecuteDelete(ea.BlockItemizeSelection(new[] { inst })); return 0; });
            Assert.Equal("TIMW HOME SVPW", Ed.Main(ea));
        }
    }
}
