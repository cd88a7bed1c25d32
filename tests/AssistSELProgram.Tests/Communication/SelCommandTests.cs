/*
 * Drives SelCommand against the PipeServer that StandIn starts, and checks each command two ways:
 * by its out values and by what the server's ControllerState recorded or changed. Each test builds
 * its own StandIn in a using block, so the server is disposed and the static pipe client is reset
 * before the next test starts. The collection attribute keeps these tests from running alongside
 * other tests that share that client. Successful commands return true and put their results in out
 * parameters. Two tests cover the false returns, an error reply and a timeout, and the last test
 * calls NamedPipeControl directly to check the order in which it sends.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ControllerStandIn;
using Fenrorex.Sel.SelFunctionBlock;
using NamedPipeClient;
using SelCommand;
using Xunit;

namespace AssistSELProgram.Tests.Communication
{
    // Jobs of SelCommand (part 012) through NamedPipeControl (part 007) to the controller stand-in.
    [Collection("NamedPipeClient")]
    public class SelCommandTests
    {
        /// <summary>
        /// Connection status is read live from ControllerState, so setting Connected to false
        /// between two calls changes the answer with no reconnect.
        /// </summary>
        [Fact]
        public void ConnectionStatusAndReceivableByteCount()
        {
            using var c = new StandIn();
            c.State.SendableByteNum = 2000;
            Assert.True(c.Command.GetControllerCnctStatus(out bool connected, out _));
            Assert.True(connected);
            Assert.True(c.Command.GetFENROREXProtocolReceivableByteNum(out uint sendable, out uint receivable, out _));
            // Sendable echoes the 2000 just set. Receivable is never set here, so the 1024 comes
            // from the server's own defaults.
            Assert.Equal((2000u, 1024u), (sendable, receivable));
            c.State.Connected = false;
            Assert.True(c.Command.GetControllerCnctStatus(out connected, out _));
            Assert.False(connected);
        }

        [Fact]
        public void TransferredProgramComparesEqualUntilChanged()
        {
            using var c = new StandIn();
            // Twelve ADD steps with operands 200 and 1 to 12 and a quoted comment, plus a step
            // built from one string inserted at index 0, give 13 steps.
            var steps = new Collection<StepData>(Enumerable.Range(1, 12)
                .Select(i => new StepData("", "", "", "ADD", "200", i.ToString(), "", "say \"" + i + "\"")).ToList());
            steps.Insert(0, new StepData("main loop"));
            Assert.True(c.Command.ConvertStepDataToProgram(steps, out List<string> lines));
            Assert.True(c.Command.ProgramTransfer(3, lines, out _));
            // The converted lines reach the server as two requests starting with "1PRG CHG 3 ", so
            // the transfer of this program is split across requests.
            Assert.Equal(2, c.State.Received.Count(r => r.StartsWith("1PRG CHG 3 ")));

            // CompareProgram checks the hash against what the server holds for program 3. Changing
            // Operand2 of step 5 after the transfer changes the hash, so the same call then
            // reports a difference.
            Assert.True(c.Command.ConvertStepDataToHash(steps, out string hash));
            Assert.True(c.Command.CompareProgram(3, hash, out bool same, out _));
            Assert.True(same);
            steps[5].Operand2 = "99";
            Assert.True(c.Command.ConvertStepDataToHash(steps, out hash));
            Assert.True(c.Command.CompareProgram(3, hash, out same, out _));
            Assert.False(same);
        }

        [Fact]
        public void ProgramSymbolsAreWrittenReadAndDeleted()
        {
            using var c = new StandIn();
            Assert.True(c.Command.SetProgramSymbol("MAIN", 1, out _));
            Assert.True(c.Command.SetProgramSymbol("PICK", 20, out _));
            Assert.True(c.Command.GetProgramSymbol(out string[] symbols, out _));
            // Symbols come back as an array indexed by program number minus one: program 1 is at
            // [0] and program 20 is at [19].
            Assert.Equal(("MAIN", "PICK"), (symbols[0], symbols[19]));

            Assert.True(c.Command.DelProgramSymbol("PICK", 20, out _));
            Assert.True(c.Command.GetProgramSymbol(out symbols, out _));
            // Deleting leaves a null slot instead of shifting the later entries.
            Assert.Null(symbols[19]);
            Assert.True(c.Command.GetSymbolRest(out int rest, out _));
            // Only MAIN remains after the delete, so one slot of SymbolCapacity is in use.
            Assert.Equal(c.State.SymbolCapacity - 1, rest);
        }

        [Fact]
        public void VariableSymbolsAreReadAcrossReplyChunks()
        {
            using var c = new StandIn();
            // Forty names are stored under keys (0, 2, number), and a single call for 40 symbols
            // must return all of them in number order as one array.
            for (int no = 1001; no <= 1040; no++) c.State.Symbols[(0, 2, no)] = "V" + no;
            Assert.True(c.Command.GetVariableSymbol(SymbolType.IntegerVariable, 1001, 40, 2, out string[] names, out _));
            Assert.Equal(Enumerable.Range(1001, 40).Select(no => "V" + no), names);
        }

        [Fact]
        public void AxisGroupParametersAreRead()
        {
            using var c = new StandIn();
            c.State.Parameters[(3, 1, 0, 1)] = 0x000201;    // group 1, 1st axis: assigned, unit 2, axis 0
            c.State.Parameters[(3, 1, 0, 2)] = 0x010202;    // 2nd axis: assigned, unit 2, axis 1
            c.State.Parameters[(4, 1, 1, 1)] = 800;         // VLMX of the 2nd axis
            Assert.True(c.Command.GetAxisGroupData(1, out AxisGroupData group, out _));
            // Only the two assigned axes are true in AxisPattern. SlaveUnit[1] and UnitAxis[1]
            // come from the second axis's parameter word.
            Assert.Equal(new[] { true, true, false }, group.AxisPattern.Take(3));
            Assert.Equal((2, 1), (group.SlaveUnit[1], group.UnitAxis[1]));
            // GetVlmxValue fills the same AxisGroupData by ref, so it runs after GetAxisGroupData
            // has filled that group.
            Assert.True(c.Command.GetVlmxValue(1, ref group, out _));
            Assert.Equal(800, group.VlmxValue[1]);
        }

        [Fact]
        public void SlaveControllersAndActuatorsAreRead()
        {
            using var c = new StandIn();
            var unit = new RselUnit { ControllerCode = 0xAA14 };   // SCON
            unit.Axes[0] = new RselAxis { TypeCode = 0x00010005, Std2 = 0xAA14, Serial = "1234567800000001" };
            unit.Axes[7] = new RselAxis { TypeCode = 0x00010006, Std2 = 0xAA14, MultiSliderTotal = 2 };
            c.State.RselUnits[1] = unit;
            // Only the unit under key 1 is set, and the reply has a 1 in that position and 0 in
            // the seven others.
            Assert.True(c.Command.GetSlaveControllerInfo(out string slaves, out _));
            Assert.Equal("01000000", slaves);

            // The command's unit 2 reaches the unit stored under key 1 in the state.
            Assert.True(c.Command.GetActuatorImplementation2(2, out SlaveControllerData info, out List<ActuatorData2> axes, out _));
            Assert.Equal("SCON", info.ControllerType);
            // The axis list has eight entries, with null for each axis the unit does not define.
            Assert.Equal(new[] { true, false, false, false, false, false, false, true }, axes.Select(a => a != null));
            // std1 equals the low 16 bits of the axis's TypeCode, which is 5 for 0x00010005.
            Assert.Equal(("1234567800000001", (ushort)5), (axes[0].ActuatorSerial, axes[0].std1));
            Assert.Equal(2, axes[7].MultiSliderTotal);
        }

        [Fact]
        public void FlashRomWriteAndErrorReset()
        {
            using var c = new StandIn();
            c.State.ErrorCode = 0x0A1;
            // Passing both flags as true is recorded as exactly one ROM write with the value 3.
            Assert.True(c.Command.FlashRomWrite(true, true, out _));
            Assert.Equal(3, c.State.RselRomWrites.Single());
            Assert.True(c.Command.ControllerErrorReset(out _));
            // ControllerErrorReset clears the error code the test set before.
            Assert.Equal(0, c.State.ErrorCode);
        }

        [Fact]
        public void ErrorReplyComesBackAsErrorResponse()
        {
            // The server refuses a second SetProgramSymbol with the same name. The call returns
            // false and fills ErrorData as an error response, with the number and name taken from
            // the reply.
            using var c = new StandIn();
            Assert.True(c.Command.SetProgramSymbol("MAIN", 1, out _));
            Assert.False(c.Command.SetProgramSymbol("MAIN", 2, out ErrorData err));
            Assert.Equal(ErrorType.ErrRsp, err.errType);
            Assert.Equal(("0C03", "SYMBOL DUPLICATED"), (err.errorNo.Trim(), err.errorName));
        }

        [Fact]
        public void TimeoutComesBackAsTimeoutError()
        {
            // With a 1-second fatal timeout and replies held back for 2.5 s, the call gives up and
            // reports TimeoutError. StandIn's Dispose clears the static flag that the timeout
            // latches.
            using var c = new StandIn(fatalTimeoutSec: 1);
            c.State.ReplyDelayMs = 2500;
            Assert.False(c.Command.GetControllerCnctStatus(out _, out ErrorData err));
            Assert.Equal(ErrorType.TimeoutError, err.errType);
        }

        [Fact]
        public void QueuedRequestsAreSentHighestPriorityFirst()
        {
            // The first request holds the pipe for 800 ms. Once the server has it, the delay is
            // dropped and a Low request is queued, then a High one 200 ms later. The expected
            // order shows High overtaking the earlier Low, with each command sent as "1" plus the
            // command plus CRLF.
            using var c = new StandIn();
            var pipe = new NamedPipeControl { PipeName = c.PipeName };
            c.State.ReplyDelayMs = 800;
            Task Send(string cmd, Priority p) => Task.Run(() => pipe.SendAndReceiveData("1", cmd, p, out _, out _, out _));
            var first = Send("SYSTEM IBCM", Priority.Middle);
            SpinWait.SpinUntil(() => c.State.Received.Count == 1, 5000);
            c.State.ReplyDelayMs = 0;
            var low = Send("SYMBOL REST", Priority.Low);
            Thread.Sleep(200);
            var high = Send("CONTROLLER CNCT", Priority.High);
            Task.WaitAll(first, low, high);
            Assert.Equal(new[] { "1SYSTEM IBCM\r\n", "1CONTROLLER CNCT\r\n", "1SYMBOL REST\r\n" }, c.State.Received);
        }
    }
}
