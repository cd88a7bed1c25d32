/*
 * Drives ProgramModel's controller commands against a PaStandIn pipe server, and the asserts read
 * the ControllerState that server holds. Each test opens a pipe named after itself and builds
 * program 1 with one complete TIMW through Pa.Program. The "NamedPipeClient" collection keeps
 * these tests from running in parallel with the others that share the static pipe client.
 */
using System.Collections.ObjectModel;
using System.Linq;
using EditArea.Models;
using Fenrorex.Sel.Property;
using Fenrorex.Sel.SelFunctionBlock;
using Xunit;
using static EditArea.Models.ProgramModel;

namespace AssistSELProgram.Tests.ProgramArea
{
    // The program model's controller commands (what the program area's transfer, compare and run commands call),
    // through SelCommand / FENROREXProtocol and the controller stand-in.
    [Collection("NamedPipeClient")]
    public class ControllerTests
    {
        [Fact]
        public void TransferredProgramComparesEqualUntilItsDiagramChanges()
        {
            // The using statement disposes the server and resets the pipe client when the test
            // ends, so the next test connects to a pipe of its own.
            using var c = new PaStandIn(nameof(TransferredProgramComparesEqualUntilItsDiagramChanges));
            var timw = Pa.Program(out var prog);

            // After the transfer, program 1 on the controller holds a step containing TIMW.
            Assert.Equal(TransferProgramResult.SUCCESS, prog.TransferAll(prog.GenerateStepData(), out _));
            Assert.Contains(c.State.Programs[1], step => step.Contains("TIMW"));
            // Comparing the same generated step data right after the transfer reports Succeeded.
            Assert.Equal(CompareProgramResult.Succeeded, prog.CompareProgram(prog.GenerateStepData(), out _));

            // Pa.Program set DirectValue to 2. Setting it to 3 changes the generated step data, so
            // the next compare reports Update.
            timw.ItemInstance.SetPropertyData(new Collection<PropertyData> { new PropertyData("TypeInputData", "0"), new PropertyData("DirectValue", "3") });
            Assert.Equal(CompareProgramResult.Update, prog.CompareProgram(prog.GenerateStepData(), out _));
            // An empty step collection gets NO_STEP_DATA back.
            Assert.Equal(TransferProgramResult.NO_STEP_DATA, prog.ProgramTransfer(new Collection<StepData>()));
        }

        [Fact]
        public void StepRunPauseContinueAndStopFollowTheController()
        {
            using var c = new PaStandIn(nameof(StepRunPauseContinueAndStopFollowTheController));
            Pa.Program(out var prog);

            // The request methods return null on success and the controller's error otherwise.
            Assert.Null(prog.RequestStepContinue(0));              // from a stopped program: paused at its first step
            // Each WaitStepRun call here is passed the step the program was at before the request:
            // -1, then 1, then 2.
            Assert.True(prog.WaitStepRun(-1).Result);
            Assert.Equal(1, prog.RunningStepNo);
            Assert.Null(prog.RequestStepContinue(0));
            Assert.True(prog.WaitStepRun(1).Result);
            Assert.Equal(2, prog.RunningStepNo);
            // A break point on program 1 at step 4 makes continuing from step 2 stop at 4, not at
            // 3.
            Assert.True(new IFRegProtocol.FENROREXProtocol().SetBreakPoint(1, new short[] { 4 }, out _));
            Assert.Null(prog.RequestContinue(0));                  // continued: paused at the next break point
            Assert.True(prog.WaitStepRun(2).Result);
            Assert.Equal(4, prog.RunningStepNo);
            Assert.Null(prog.RequestContinue(0));                  // none after it: runs on
            // The controller's own state shows the program running and not paused.
            Assert.False(c.State.Running[1].Paused);
            Assert.Null(prog.RequestPause(0));
            Assert.True(c.State.Running[1].Paused);
            Assert.Null(prog.RequestStop(0));
            // WaitStop's task returns true once the stop is seen.
            Assert.True(prog.WaitStop().Result);
            Assert.NotNull(prog.RequestContinue(0));               // nothing to continue: the controller's error comes back
        }
    }
}
