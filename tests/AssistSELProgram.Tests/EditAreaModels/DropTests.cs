/*
 * Builds programs in an EditAreaModel through the Ed helper and checks toolbox drops onto
 * connectors. It covers where each item lands, how the loop-only jumps are placed, how undo and
 * redo replay a drop, and how nest depth is measured against the limits Ed sets. Each drop runs
 * inside Ed.Edit, so each one is a single undo transaction.
 */
using System.Linq;
using EditArea.Constants;
using EditArea.Models;
using Xunit;

namespace AssistSELProgram.Tests.EditAreaModels
{
    public class DropTests
    {
        [Fact]
        public void Drop_command_blocks_and_jumps_onto_connectors()
        {
            var ea = Ed.Program();
            // Each drop on the connector into EDPD goes just before the program end, so MOVP, DWXX
            // and SLCT end up in the order they were dropped.
            Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("MOVP", Ed.Into(ea, "EDPD")));
            Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("DWXX", Ed.Into(ea, "EDPD")));
            Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("SLCT", Ed.Into(ea, "EDPD")));
            // The connector into EDDO lies inside the DO loop, which is why LEAV may be dropped
            // there.
            var inLoop = Ed.Into(ea, "EDDO");
            Assert.True(ea.IsConnectorAtLoopTopLevel(inLoop.fromItem.Id, inLoop.toItem.Id));
            int leav = Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("LEAV", inLoop));
            int iter = Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("ITER", Ed.Into(ea, "EDDO")));
            Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("IFXX", Ed.Into(ea, "EDDO")));

            Assert.Equal("MOVP DWXX SLCT", Ed.Main(ea));
            // Index 0 of the main branch is the start item, so index 1 is MOVP and index 2 is the
            // DO block.
            var loop = (BlockItemModel)ea.Program.ProgramBlock.branch[0][2];
            Assert.Equal(new[] { "LEAV", "IFXX", "ITER" }, loop.branch[0].Skip(1).Take(3).Select(i => i is BlockItemModel b ? b.blockStartItem.ItemType : i.ItemType));
            Assert.Equal(ConditionalJumpItemModel.JumpItemTypes.Leave, ((ConditionalJumpItemModel)Ed.Item(ea, leav)).JumpType);
            Assert.Equal(ConditionalJumpItemModel.JumpItemTypes.Iterate, ((ConditionalJumpItemModel)Ed.Item(ea, iter)).JumpType);
            // A dropped SELECT starts with StaticConstants.SelectDefaultBranchNumber branches.
            Assert.Equal(StaticConstants.SelectDefaultBranchNumber, ((BlockItemModel)ea.Program.ProgramBlock.branch[0][3]).branch.Count);
            Assert.Contains(ea.ConnectorCollection, c => c.ConnectorType == ConnectorModel.ConnectorTypes.LeavJump);
            Assert.Contains(ea.ConnectorCollection, c => c.ConnectorType == ConnectorModel.ConnectorTypes.IterJump);
            ea.Undo();   // the IF drop
            // After the IF is undone, only LEAV and ITER remain between the loop's start and end.
            Assert.Equal("LEAV ITER", string.Join(" ", loop.branch[0].Skip(1).Take(loop.branch[0].Count - 2).Select(i => i.ItemType)));
            ea.Redo();
            // Redo brings the IF back: start, LEAV, IFXX, ITER and end make five entries.
            Assert.Equal(5, loop.branch[0].Count);
        }

        [Fact]
        public void Nest_limits_refuse_a_drop_too_deep()
        {
            // the view model's CanDropFuncChanged / IsNestLevelAcceptableCommon: connector level + dropped depth within RuntimeConstants
            var ea = Ed.Program();
            // Ed sets this limit. Nesting DO blocks that many times, each inside the one before,
            // reaches it exactly.
            int limit = RuntimeConstants.GetInstance().IfAndLoopNest;
            var inner = Ed.Into(ea, "EDPD");
            for (int i = 0; i < limit; i++)
            {
                var start = Ed.Item(ea, Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("DWXX", inner)));
                // The connector leaving the new DO start leads inside that loop, so the next drop
                // nests one level deeper.
                inner = ea.ConnectorCollection.First(c => c.fromItem == start);
            }
            Assert.Equal(limit, ea.IfAndLoopNestLevel(inner));
            // This is the acceptance check the view model applies. One more level would exceed the
            // limit, so a further IF or loop drop here must be refused.
            Assert.False(ea.IfAndLoopNestLevel(inner) + 1 <= limit);
            Assert.True(ea.IsConnectorAtLoopTopLevel(inner.fromItem.Id, inner.toItem.Id));
            var main = Ed.Into(ea, "EDPD");
            Assert.False(ea.IsConnectorAtLoopTopLevel(main.fromItem.Id, main.toItem.Id));   // LEAV/ITER only inside a loop

            // moving or pasting a selection (BlockStatus): its own depth is added to the connector's
            var ifStart = Ed.Item(ea, Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("IFXX", main)));
            main = Ed.Into(ea, "EDPD");
            // For the IF block's items, CalculateNestLevel reports no SELECT depth, one IF/loop
            // level and no LEAV/ITER. Adding that one level fits at the main sequence but not at
            // the deepest connector.
            ea.CalculateNestLevel(((BlockStartModel)ifStart).ParentNode.ContainingItems, BaseEditAreaModel.DropCheckTypes.BlockStatus, out int select, out int ifLoop, out bool leavIter);
            Assert.Equal((0, 1, false), (select, ifLoop, leavIter));
            Assert.False(ea.IfAndLoopNestLevel(inner) + ifLoop <= limit);
            Assert.True(ea.IfAndLoopNestLevel(main) + ifLoop <= limit);
        }
    }
}
