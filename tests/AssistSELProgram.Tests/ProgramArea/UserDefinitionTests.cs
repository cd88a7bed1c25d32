using System.Linq;
using EditArea.Models;
using Xunit;

namespace AssistSELProgram.Tests.ProgramArea
{
    // Deleting a user definition expands (or deletes) its instances in the programs whose edit area is not open:
    // ProgramModel.ReplaceUserItemWithDefinition as the program area's DeleteInstanceUserItemDefinition calls it.
    [Collection("NamedPipeClient")]   // EditAreaModel.UserDefinedItemArray is static, as ProjectFileTests use it
    public class UserDefinitionTests
    {
        [Fact]
        public void InstancesOfADeletedUserDefinitionAreExpandedIntoItsItems()
        {
            Pa.Program(out var prog, out var ea);
            Pa.UserItem("Wait2");
            // The instance of user function 1 sits beside the program's own TIMW.
            int id = ea.ExecuteDropFromToolbox("UDEF0", ea.ConnectorCollection.First(k => k.toItem.ItemType == "EDPD"));
            var instance = (UserDefinedItemInstanceModel)prog.IdDictionary[id];

            prog.ReplaceUserItemWithDefinition(new[] { instance }, false);

            Assert.DoesNotContain(prog.IdDictionary.Values, item => item is UserDefinedItemInstanceModel);
            // After expansion, the instance's TIMW joins the program's own: two in all.
            Assert.Equal(2, prog.IdDictionary.Values.Count(item => item.ItemType == "TIMW"));
        }

        // An edited definition is applied to its instances in every program: UserDefinedItemModelHelper.ApplyChanges as EditUserDefined calls it.
        [Fact]
        public void EditedUserDefinitionIsAppliedToItsInstances()
        {
            Pa.Program(out var prog, out var ea);
            var udef = Pa.UserItem("Wait2");
            int id = ea.ExecuteDropFromToolbox("UDEF0", ea.ConnectorCollection.First(k => k.toItem.ItemType == "EDPD"));
            // old keeps the definition before the edit. edited is a separate copy, so the two
            // blocks ApplyChanges compares differ.
            var old = Common.Helper.CopyObject.DeepCopy(udef);
            var edited = Common.Helper.CopyObject.DeepCopy(udef);
            edited.RebuildReferences();
            var ud = new UserDefinedItemEditAreaModel(edited, 1);
            ud.BuildNodeCollectionFromModel();
            ud.BuildConnectorCollectionFromModel();
            // The edit adds a second TIMW to the definition.
            ud.ExecuteDropFromToolbox("TIMW", ud.ConnectorCollection.Last());

            // The edit also renames the definition to Wait4. Every instance in prog must then show
            // the new name and both TIMWs.
            UserDefinedItemModelHelper.ApplyChanges(new[] { prog }, old.ProgramBlock, edited.ProgramBlock, udef.DefinitionID, ea, "Wait4", true, new Prism.Events.EventAggregator());

            var definition = ((UserDefinedItemInstanceModel)prog.IdDictionary[id]).Definition;
            Assert.Equal("Wait4", definition.UserItemName);
            Assert.Equal(2, definition.ProgramBlock.ContainingItems.Count(item => item.ItemType == "TIMW"));
            Assert.True(prog.IsModified);
        }
    }
}
