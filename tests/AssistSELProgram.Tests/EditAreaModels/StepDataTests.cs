/*
 * Builds the shared sample program that the runtime and save/load tests use, and checks the step
 * data generated from it. Program drops items from the toolbox into the main edit area and into
 * subroutine 3's edit area, and keys each item by the text of its generated line. It fills their
 * properties unless told not to, so a test can also see items that are still incomplete.
 */
using System.Collections.Generic;
using System.Linq;
using EditArea.Models;
using Xunit;

namespace AssistSELProgram.Tests.EditAreaModels
{
    public class StepDataTests
    {
        // main: TIMW 1.5, IF (TIMW 2 | -), EXSR 3; subroutine 3: TIMW 3
        internal static (EditAreaModel ea, Dictionary<string, ItemModelBase> items) Program(bool fill = true)
        {
            var ea = Ed.Program();
            var it = new Dictionary<string, ItemModelBase>();
            it["TIMW 1.5"] = Ed.Item(ea, Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("TIMW", Ed.Into(ea, "EDPD"))));
            it["IFLE"] = Ed.Item(ea, Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("IFXX", Ed.Into(ea, "EDPD"))));
            it["TIMW 2"] = Ed.Item(ea, Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("TIMW", Ed.Into(ea, "EDIF"))));
            it["EXSR 3"] = Ed.Item(ea, Ed.Edit(ea, () => ea.ExecuteDropFromToolbox("EXSR", Ed.Into(ea, "EDPD"))));
            // Subroutines[2] is subroutine 3, the target of the EXSR, and its edit area is joined
            // before any items are dropped into it.
            var sub = FactoryHolder.SubroutineEditAreaFactory.Create(ea.ThisProgram.Subroutines[2], ea, 2, false);
            Ed.Join(sub);
            it["TIMW 3"] = Ed.Item(sub, Ed.Edit(sub, () => sub.ExecuteDropFromToolbox("TIMW", Ed.Into(sub, "EDSR"))));
            // EDSR is the subroutine's block end, not a dropped item, so it is taken from
            // ProgramBlock.
            it["EDSR"] = sub.Program.ProgramBlock.blockEndItem;
            if (fill)
            {
                Ed.Fill(it["TIMW 1.5"], "TypeInputData=0 DirectValue=1.5");
                // These values make the IF generate as IFLE on variable 1.
                Ed.Fill(it["IFLE"], "TypeData=0 NoVariable=1 SelectTypeOperand=2 TypeRightValue=1 DirectData=5");
                Ed.Fill(it["TIMW 2"], "TypeInputData=0 DirectValue=2");
                Ed.Fill(it["EXSR 3"], "NoSubRoutine=3");
                Ed.Fill(it["TIMW 3"], "TypeInputData=0 DirectValue=3");
            }
            return (ea, it);
        }

        [Fact]
        public void Step_data_of_a_completed_program_and_its_first_incomplete_item()
        {
            var (ea, it) = Program(false);
            // With nothing filled, the first incomplete item is the first one in the main
            // sequence. After two items are filled, it moves to TIMW 2 inside the IF.
            Assert.False(ea.IsAllItemPropertyCompleted);
            Assert.Same(it["TIMW 1.5"], ea.PropertyUncompletedItem);
            Ed.Fill(it["TIMW 1.5"], "TypeInputData=0 DirectValue=1.5");
            Ed.Fill(it["IFLE"], "TypeData=0 NoVariable=1 SelectTypeOperand=2 TypeRightValue=1 DirectData=5");
            Assert.Same(it["TIMW 2"], ea.PropertyUncompletedItem);

            (ea, it) = Program();
            Assert.True(ea.IsAllItemPropertyCompleted);
            var lines = ea.GenerateStepData().Where(s => !s.IsLineComment).Select(s => $"{s.Command} {s.Operand1}".Trim());
            // The steps cover the main routine first, with ELSE and EDIF from the IF block, and
            // then subroutine 3 from BGSR to EDSR.
            Assert.Equal("TIMW 1.5 | IFLE 1 | TIMW 2 | ELSE | EDIF | EXSR 3 | BGSR 3 | TIMW 3 | EDSR", string.Join(" | ", lines));
        }
    }
}
