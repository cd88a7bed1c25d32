/*
 * The FENROREXProtocol client is exercised against a ControllerState served by PipeServer over a
 * named pipe owned by the ProtocolPipe fixture. The fixture starts the server, drops any client
 * pipe left by another test, and checks the buffer-size query. It then stores the sizes in
 * FENROREXProtocol's static fields, which every protocol instance shares. The tests write ports,
 * filters, flags, variables and break points and read them back as packed bits. They also drive
 * program states and check the error data returned for error replies and for a missing server. The
 * pipe client is static, so these tests belong to the "NamedPipeClient" collection, which xUnit
 * runs one test at a time.
 */
using System;
using System.Linq;
using ControllerStandIn;
using IFRegProtocol;
using Xunit;

namespace AssistSELProgram.Tests.Protocol
{
    /// <summary>A controller stand-in on this class's own pipe, reached through FENROREXProtocol and the IFRegLib stand-in.</summary>
    public sealed class ProtocolPipe : IDisposable
    {
        public const string Name = "AssistSELProgram.Tests.Protocol";
        public readonly ControllerState State = new ControllerState();
        private readonly PipeServer server;

        public ProtocolPipe()
        {
            // the controller type the start-up sets (task count etc. come from its data): RSEL unless set
            SelCommon.Models.StartupData.MasterControllerNum ??= "17";
            server = new PipeServer(Name, State);
            ClosePipeClient();  // 007's one static client: not another test's pipe
            // The connection must answer the buffer-size query before any test runs. The sizes go
            // into static fields, so they hold for every FENROREXProtocol created afterwards.
            Assert.True(Connect().GetSCIFBufSize(out uint sendable, out uint receivable, out _));
            FENROREXProtocol.SendableByteSize = sendable;
            FENROREXProtocol.ReceivableByteSize = receivable;
        }

        public static FENROREXProtocol Connect() => new FENROREXProtocol { PipeName = Name };

        public static void ClosePipeClient()
        {
            // A new NamedPipeControl is used only to reach the shared PipeClient. Disposing it and
            // setting it to null makes the next call open a fresh connection.
            var pipe = new NamedPipeClient.NamedPipeControl();
            pipe.PipeClient?.Dispose();
            pipe.PipeClient = null;
        }

        public void Dispose()
        {
            // The server is stopped first, and then the client left connected to it is dropped.
            server.Dispose();
            ClosePipeClient();
        }
    }

    // The pipe client (007) is one static stream: pipe tests run in one collection (defined in Communication).
    [Collection("NamedPipeClient")]
    public class FENROREXProtocolTests : IClassFixture<ProtocolPipe>
    {
        private readonly FENROREXProtocol protocol = ProtocolPipe.Connect();

        [Fact]
        public void PortsSetOneAndByConditionAreReadBackOverSeveralFrames()
        {
            Assert.True(protocol.SetPortOne(305, 1, out _));
            // Four ports from 7001 take the pattern 1010, so ports 7002 and 7004 are on.
            // CommandPortChange then applies the prepared change.
            Assert.True(protocol.SetPortChangeConditiion(7001, 4, 0b1010, out _));
            Assert.True(protocol.CommandPortChange(out _));

            // 7100 ports need more than one reply of 416 bytes
            Assert.True(protocol.GetPortData(0, 7100, out int top, out int qnt, out ushort[] bits, out _));
            Assert.Equal((0, 7100), (top, qnt));
            // Port 305 is in word 305 / 16 = 19, at bit 305 % 16 = 1.
            Assert.Equal(0b10, bits[305 / 16]);
            Assert.Equal(0b1010 << 9, bits[7001 / 16]);  // port 7001 is bit 9
            uint monitor = 0;
            Assert.Equal(0, protocol.GetMonitorData(7000, 32, ref monitor));
            // A read of 32 ports from 7000 puts port 7001 at bit 1, so the pattern 1010 shifted by
            // one gives 10100. The return value 0 means success.
            Assert.Equal(0b10100u, monitor);
        }

        [Fact]
        public void InputDebugFiltersAreSetPerPortAndReleasedAll()
        {
            Assert.True(protocol.SetPortDebugFilterChangeConditiion(16, 16, new uint[] { 0b0100 }, out _));
            Assert.True(protocol.CommandPortDebugFilterChange(out _));
            Assert.True(protocol.SetPortDebugFilterOne(3, 1, out _));
            Assert.True(protocol.GetInPortDebugFilter(0, 32, out _, out int qnt, out uint[] filters, out _));
            Assert.Equal(32, qnt);
            // Each port uses two filter bits, so port 3 occupies bits 6-7 of word 0.
            Assert.Equal(1u, filters[0] >> 6 & 3);
            // Word 1 holds ports 16-31, and 0b0100 gives port 17 the value 1.
            Assert.Equal(0b0100u, filters[1]);

            Assert.True(protocol.SetPortDebugFilterAll(0x02, out _));
            Assert.True(protocol.GetInPortDebugFilter(0, 32, out _, out _, out filters, out _));
            // Setting every port to 0b10 repeats that pair sixteen times in each word, which gives
            // 0xAAAAAAAA.
            Assert.Equal(0xAAAAAAAAu, filters[1]);
        }

        [Fact]
        public void FlagsAreSetByConditionAndOneAndReadBack()
        {
            Assert.True(protocol.SetFlagChangeConditiion(2, 600, 8, 0b1001, out _));
            Assert.True(protocol.CommandFlagChange(2, out _));
            Assert.True(protocol.SetFlagOne(2, 610, 1, out _));
            Assert.True(protocol.GetFlagData(2, 600, 16, out int top, out int qnt, out ushort[] bits, out _));
            Assert.Equal((600, 16), (top, qnt));
            // The pattern 1001 over eight flags from 600 turns on flags 600 and 603, and
            // SetFlagOne turns on 610 (bit 10).
            Assert.Equal(0b0000_0100_0000_1001, bits[0]);
        }

        [Fact]
        public void IntegerAndRealVariablesAreWrittenAndRead()
        {
            Assert.True(protocol.SetIntVarData(1, 201, -7, out _));
            Assert.True(protocol.SetRealVarData(1, 301, 2.5, out _));
            Assert.True(protocol.GetIntVarData(1, 200, 3, out int top, out int qnt, out uint[] ints, out _));
            // Reading three variables from 200 places 201 at index 1. Casting the unsigned word
            // back to int gives -7.
            Assert.Equal((200, 3, -7), (top, qnt, (int)ints[1]));
            Assert.True(protocol.GetRealVarData(1, 301, 1, out _, out _, out uint[] real, out _));
            // A real variable arrives as two words, high word first, which are joined into the
            // 64-bit pattern of a double.
            Assert.Equal(2.5, BitConverter.Int64BitsToDouble((long)real[0] << 32 | real[1]));
        }

        [Fact]
        public void BreakPointsAreSetAndCleared()
        {
            Assert.True(protocol.SetBreakPoint(7, new short[] { 5, 12 }, out _));
            Assert.True(protocol.GetBreakPoint(7, out short[] steps, out _));
            // The reply always has ten slots, and the unused ones are 0.
            Assert.Equal(new short[] { 5, 12, 0, 0, 0, 0, 0, 0, 0, 0 }, steps);
            // Writing ten zeros clears every break point of program 7.
            Assert.True(protocol.SetBreakPoint(7, new short[10], out _));
            Assert.True(protocol.GetBreakPoint(7, out steps, out _));
            Assert.All(steps, s => Assert.Equal(0, s));
        }

        [Fact]
        public void ProgramsRunStepPauseRestartAndStopAsTaskAndProgramStatusShow()
        {
            Assert.True(protocol.ExecuteProgram(4, out _));
            Assert.True(protocol.PauseProgram(4, out _));
            Assert.True(protocol.ExecuteStepProgram(4, out _));
            Assert.True(protocol.GetTaskStatus(out var tasks, out _));
            var task = Assert.Single(tasks, t => t.PrgNo == 4);
            // Program 4 is paused and then stepped once, so it shows as paused at step 2.
            Assert.Equal((FENROREXProtocol.TaskStatusType.Pause, 2), (task.Status, task.StepNo));

            Assert.True(protocol.RestartProgram(4, out _));
            Assert.True(protocol.GetTaskStatus(out tasks, out _));
            Assert.Equal(FENROREXProtocol.TaskStatusType.Run, tasks.Single(t => t.PrgNo == 4).Status);
            Assert.True(protocol.StopProgram(4, out _));
            Assert.True(protocol.GetProgramStatus(4, out var status, out _));
            Assert.Equal(FENROREXProtocol.ProgramStatusType.Inactive, status.Status);

            // The && stops the second call when the first fails, so program 6 is stepped only if
            // program 5 started.
            Assert.True(protocol.ExecuteProgram(5, out _) && protocol.ExecuteStepProgram(6, out _));
            Assert.True(protocol.GetProgramStatus(6, out status, out _));
            Assert.Equal(FENROREXProtocol.ProgramStatusType.Active, status.Status);
            Assert.True(protocol.StopAllProgram(out _));
            Assert.True(protocol.GetTaskStatus(out tasks, out _));
            // After StopAllProgram, no task is left in the status list.
            Assert.Empty(tasks);
        }

        [Fact]
        public void AProtocolMadeAfterTerminationTalksAgain()
        {
            // A Termination on one instance ends the session, so the new instance must Initialize
            // before it can read flags.
            Assert.True(ProtocolPipe.Connect().Termination());
            var again = ProtocolPipe.Connect();
            Assert.True(again.Initialize());
            Assert.True(again.GetFlagData(1, 600, 16, out _, out _, out _, out _));
        }

        [Fact]
        public void ErrorReplyAndMissingServerComeBackAsTheErrorsCallersTest()
        {
            // pausing a program that does not run: the controller's error response
            Assert.False(protocol.PauseProgram(9, out ErrorData err));
            // The controller's error reply reports the error type, the command it answers and the
            // controller's error number.
            Assert.Equal((ErrorType.ErrRsp, CommandType.PausePrg, ControllerState.ErrProgramState), (err.errType, err.command, err.errorNo));

            // no server on the pipe: a communication error, shown with its text
            ProtocolPipe.ClosePipeClient();
            Assert.False(new FENROREXProtocol { PipeName = ProtocolPipe.Name + ".none" }.GetFlagData(1, 600, 16, out _, out _, out _, out err));
            Assert.Equal((ErrorType.Communication, CommandType.InqFlg), (err.errType, err.command));
            // GetCommandTypeStr returns the localized text for the error type, here the
            // communication error text.
            Assert.Equal(Common.Globalization.ResourceService.GetString("CommErrCommErr"), FENROREXProtocol.GetCommandTypeStr(err.errType));
            Assert.NotEmpty(FENROREXProtocol.GetCommandTypeStr(err.errType));
            Assert.True(protocol.GetFlagData(1, 600, 16, out _, out _, out _, out _));  // the next call connects again
        }
    }
}
