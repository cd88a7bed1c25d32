/*
 * Checks that the data manager's per-program usage counts for variables, output ports and variable
 * comments follow the edit area. In the first test, each item's dialog settings are recorded and
 * its usage updated; deleting the items clears the counts and undo brings them back. The second
 * test puts a CALC item inside user item 0 and expects its variable to be counted for the program
 * the user item is dropped into, then uncounted on undo and counted again on redo.
 * DataManagementInstance is one shared instance, so each test uses its own program number, 7 or 8,
 * to keep its counts apart.
 */
using System.Linq;
using EditArea.Models;
using Xunit;

namespace AssistSELProgram.Tests.EditAreaModels
{
    public class UsageTests
    {
        [Fact]
        public void Variables_ports_and_comments_counted_on_edit_delete_and_undo()
        {
            var ea = Ed.Program(7);
            var dm = DataManager.ParameterData.DataManagementInstance;
            var calc = Ed.Item(ea, Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("CALC", Ed.Into(ea, "EDPD"))));
            var oute = Ed.Item(ea, Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("OUTE", Ed.Into(ea, "EDPD"))));
            // the property window around its dialog: status before, properties set, usage updated
            foreach (var (item, values) in new[] { (calc, "Formula1=1+2 NoVariable1=20 NameVariable1=count"), (oute, "NoAxis002=1 TypeOutData=0 StartNoOutPort=300 UseSignal=4") })
            {
                var helper = new ItemModelBaseHelper();
                // SaveCurrentStatus runs before Fill changes the item and UpdateUsageInfo after
                // it; a new helper is made for each item so no status carries over from the
                // previous one.
                helper.SaveCurrentStatus(item);
                Ed.Fill(item, values);
                helper.UpdateUsageInfo(item, ea);
            }
            Assert.Equal(1, dm.GetStateUseVariable(7, 20));
            Assert.Equal(new[] { "count" }, dm.GetCommentCheckStateUseVariable(7, 20));
            // For StartNoOutPort=300 with UseSignal=4 the assertions expect port 303 in use and
            // port 304 free.
            Assert.Equal(1, dm.GetStateUseOutPort(7, 303));
            Assert.Equal(0, dm.GetStateUseOutPort(7, 304));

            Ed.Edit(ea, () => { ea.ExecuteDelete(ea.BlockItemizeSelection(new[] { calc, oute })); return 0; });
            Assert.Equal(0, dm.GetStateUseVariable(7, 20));
            Assert.Empty(dm.GetCommentCheckStateUseVariable(7, 20));
            Assert.Equal(0, dm.GetStateUseOutPort(7, 300));
            ea.Undo();
            Assert.Equal(1, dm.GetStateUseVariable(7, 20));
            Assert.Equal(1, dm.GetStateUseOutPort(7, 300));
        }

        [Fact]
        public void Variables_of_a_user_item_counted_on_its_drop_undo_and_redo()
        {
            var ea = Ed.Program(8);   // fills the user function slots
            var dm = DataManager.ParameterData.DataManagementInstance;
            var ud = new UserDefinedItemEditAreaModel(EditAreaModel.UserDefinedItemArray[0], 1);
            Ed.Join(ud);
            // The variable 21 set here is inside the user item only; the assertions expect it to
            // count for program 8 once UDEF0 is dropped into the program.
            Ed.Fill(Ed.Item(ud, ud.ExecuteDropFromToolbox("CALC", ud.ConnectorCollection.Last())), "Formula1=1+2 NoVariable1=21 NameVariable1=n");

            Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("UDEF0", Ed.Into(ea, "EDPD")));
            Assert.Equal(1, dm.GetStateUseVariable(8, 21));
            ea.Undo();
            Assert.Equal(0, dm.GetStateUseVariable(8, 21));
            ea.Redo();
            Assert.Equal(1, dm.GetStateUseVariable(8, 21));
        }
    }
}
