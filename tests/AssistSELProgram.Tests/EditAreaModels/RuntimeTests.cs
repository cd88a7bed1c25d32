/*
 * Checks how the steps from GenerateStepData map back to edit-area items: which item and routine a
 * step belongs to, which steps can run next, and which steps carry break points. It uses the
 * sample program from StepDataTests. Steps are located by their 1-based position among all
 * generated steps, comment lines included.
 */
using System.Linq;
using EditArea.Models;
using SelCommon.Constants;
using Xunit;

namespace AssistSELProgram.Tests.EditAreaModels
{
    public class RuntimeTests
    {
        [Fact]
        public void Steps_map_to_items_and_back()
        {
            var (ea, it) = StepDataTests.Program();
            var prog = ea.ThisProgram;
            var all = ea.GenerateStepData().ToList();
            // Step returns the 1-based number of the first non-comment step whose command and
            // first operand match. Of builds a break-point key from an item's id and GUID.
            int Step(string line) => all.FindIndex(s => !s.IsLineComment && $"{s.Command} {s.Operand1}".Trim() == line) + 1;
            RoutineAndItem Of(string key, int routine = 0) => new RoutineAndItem(routine, it[key].Id, it[key].ItemGUID);

            Assert.Equal(it["TIMW 2"].Id, ea.GetRoutineAndItem(Step("TIMW 2")).ItemId);
            Assert.Equal(3, ea.GetRoutineAndItem(Step("TIMW 3")).Routine);
            Assert.Equal(Step("TIMW 1.5"), ea.GetLastStepOfItem(Of("TIMW 1.5")));
            // ELSE has no item of its own, so it maps to the IF item.
            Assert.Equal(it["IFLE"].Id, ea.GetRoutineAndItem(Step("ELSE")).ItemId);   // the IF owns its ELSE line

            StepDataGenerator sdg = null;
            Assert.True(ea.IsThisEndOfSubroutine(Step("EDSR"), ref sdg));
            Assert.False(ea.IsThisEndOfSubroutine(Step("TIMW 3"), ref sdg));
            // next steps: after a command its follower; an IF goes into the branch or to the else; EXSR also into the subroutine
            Assert.Equal(new short[] { (short)Step("IFLE 1") }, ea.GetNextStepNumbers(Step("TIMW 1.5"), ref sdg, out var _));
            // The IF's two ways on are TIMW 2 inside the branch and EDIF, because the else side is
            // empty.
            Assert.Equal(new[] { Step("TIMW 2"), Step("EDIF") }, ea.GetNextStepNumbers(Step("IFLE 1"), ref sdg, out _).Select(s => (int)s));
            Assert.Equal(new[] { Step("EDIF") }, ea.GetNextStepNumbers(Step("ELSE"), ref sdg, out _).Select(s => (int)s));
            // The step into the subroutine comes back in the out list, separate from the ordinary
            // next steps.
            ea.GetNextStepNumbers(Step("EXSR 3"), ref sdg, out var intoSubroutine);
            Assert.Equal(new[] { Step("BGSR 3") }, intoSubroutine.Select(s => (int)s));

            Assert.True(prog.BreakPoints.Add(Of("TIMW 2")));
            Assert.True(prog.BreakPoints.Add(Of("TIMW 3", 3)));
            Assert.Equal(new[] { Step("TIMW 2"), Step("TIMW 3") }, ea.GetBreakPointStepNumbers().Select(s => (int)s));
            // Made-up item ids from 100 upward fill the program's break points up to
            // MaxBreakPointsPerProgram. After that, the next Add is refused until one break point
            // is removed.
            for (int i = 100; prog.BreakPoints.BP.Count < StaticConstants.MaxBreakPointsPerProgram; i++) prog.BreakPoints.Add(new RoutineAndItem(0, i));
            Assert.False(prog.BreakPoints.Add(Of("TIMW 1.5")));   // per-program limit
            Assert.True(prog.BreakPoints.Remove(Of("TIMW 2")));
            Assert.True(prog.BreakPoints.Add(Of("TIMW 1.5")));
        }

        [Fact]
        public void Step_run_from_the_start_breaks_at_the_first_step_of_the_program()
        {
            var (ea, _) = StepDataTests.Program();
            var all = ea.GenerateStepData().ToList();
            // ATSTART asks for the first step that a run from the beginning reaches, and the
            // expected value is the first TIMW step.
            var next = ea.ThisProgram.GetNextStepNumbers((int)EditArea.Constants.StaticConstants.SPECIALNEXTSTEP.ATSTART);
            Assert.Equal(new[] { all.FindIndex(s => s.Command == "TIMW") + 1 }, next.Select(s => (int)s));   // past the header comment
        }
    }
}
