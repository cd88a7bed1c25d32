/*
 * Drives IoOutputSetting's MainModelClass against a PipeServer whose ControllerState holds the
 * parameter table, so reads, edits and writes can be checked against controller-side values and
 * received commands. The constructor seeds input, output, monitor and field bus parameters before
 * every test, and Start loads them into a new model. Tests read rows through the index helpers,
 * edit them, and check the model's own checks or write with SetParameterForApplication and start
 * again to read the values back. Online and offline runs differ in whether symbols are read and
 * whether ROM write and reset commands are sent.
 */
using System;
using System.Linq;
using ControllerStandIn;
using IoOutputSetting.Common.Enum;
using IoOutputSetting.Models;
using IoOutputSetting.ViewModels;
using Xunit;

namespace AssistSELProgram.Tests.IoOutput
{
    /// <summary>The controller stand-in on IoOutputSetting's pipe (the name must start with SETIOOUTPUT).</summary>
    public sealed class IoOutputPipe : IDisposable
    {
        public const string Name = "SETIOOUTPUT.AssistSELProgram.Tests";
        /// <summary>
        /// Shared with every test of the class through IClassFixture; the tests lock State.Sync
        /// whenever they touch it.
        /// </summary>
        public readonly ControllerState State = new ControllerState();
        private readonly PipeServer server;

        /// <summary>
        /// The server is created with the fixture and disposed when xUnit disposes the fixture
        /// after the class's tests.
        /// </summary>
        public IoOutputPipe() => server = new PipeServer(Name, State);

        public void Dispose() => server.Dispose();
    }

    // 007 and 018 each keep one static pipe client for the process: run with the other pipe tests, alone.
    [Collection("NamedPipeClient")]
    public class IoOutputSettingTests : IClassFixture<IoOutputPipe>, IDisposable
    {
        private readonly ControllerState state;
        private MainModelClass model;

        /// <summary>
        /// xUnit makes a new test class instance for each test, so this seeding runs before every
        /// test and replaces parameters an earlier test wrote; counters such as ParameterTransfers
        /// are not reset.
        /// </summary>
        public IoOutputSettingTests(IoOutputPipe pipe)
        {
            state = pipe.State;
            lock (state.Sync)
            {
                state.Received.Clear();
                state.Parameters.Clear();
                state.RselParameters[(3, 1, 0, 1)] = state.Parameters[(3, 1, 0, 1)] = 1;   // axis group 1: axis 1
                // Entry i is written to parameter 30 + i and its input port to 283 + i, so input
                // 15 uses parameters 45 and 298.
                int[] inputSelect = { 1, 0, 0, 1, 0, 0, 0, 1, 1, 1, 1, 1, 1, 1, 0, 0 };
                for (int i = 0; i < 16; i++)
                {
                    Io(30 + i, inputSelect[i]);
                    Io(283 + i, -1);                                        // input port: default (i)
                }
                Io(46, 1);                                                  // output 300: function 1, port 0 = default 300
                Io(300, 4020);                                              // output 301 on port 4020
                Io(851, 0x21030002);                                        // monitor 1: axis, current position 1 mm, byte swap, 4 bytes
                Io(852, 4000 << 16 | 1 << 8 | 1);                           // port 4000, axis 1 of group 1
                Io(1 + 14, 64); Io(1 + 16, 4000);                           // field bus: 64 outputs from 4000
            }
        }

        /// <summary>
        /// Every value this class seeds or checks uses a key of the form (1, 0, 0, no).
        /// </summary>
        private void Io(int no, int value) => state.Parameters[(1, 0, 0, no)] = value;

        /// <summary>
        /// Ends the model's pipe application after each test; the null-conditional calls let a test
        /// that failed before Start still dispose.
        /// </summary>
        public void Dispose() => model?.PipeApplication?.Termination();

        // What ViewModelMainClass's constructor does, with the rows its function lists put into the model.
        private MainModelClass Start(bool online)
        {
            // A test that starts twice ends the previous model's pipe application first, so only
            // one model is live.
            model?.PipeApplication?.Termination();
            model = new MainModelClass();
            Assert.True(model.Initialize(IoOutputPipe.Name, online));
            model.GetIoFieldBusInfoFromApplication();
            // Adds 32 output rows and 16 input rows with PortNumber -1 before the reads; the index
            // helpers then address rows 0 to 31 and 0 to 15.
            for (int i = 0; i < 32; i++) model.AddOutputFunctionSetting(new OutputFunctionSetting { FunctionNumber = i, PortNumber = -1 });
            for (int i = 0; i < 16; i++) model.AddInputFunctionSetting(new InputFunctionSetting { FunctionNumber = i, PortNumber = -1 });
            Assert.True(model.GetMonitorDataSettingFromApplication());
            Assert.True(model.GetOutputFunctionSettingFromApplication());
            Assert.True(model.GetInputFunctionSettingFromApplication());
            Assert.True(model.GetAdvancedSettingFromApplication());
            // Cleared after loading so that EditData turns true only through the test's own edits,
            // as the edit test asserts.
            model.EditData = false;
            return model;
        }

        /// <summary>
        /// Each helper fills a new setting through the ref parameter, asserts that the lookup by
        /// index succeeded, and returns the filled object.
        /// </summary>
        private OutputFunctionSetting Output(int index) { var s = new OutputFunctionSetting(); Assert.True(model.GetOutputFunctionSettingFromIndex(index, ref s)); return s; }
        private InputFunctionSetting Input(int index) { var s = new InputFunctionSetting(); Assert.True(model.GetInputFunctionSettingFromIndex(index, ref s)); return s; }
        private MonitorDataSetting Monitor(int index) { var s = new MonitorDataSetting(); Assert.True(model.GetMonitorDataSettingFromIndex(index, ref s)); return s; }

        [Fact]
        public void OnlineStartReadsOutputMonitorInputAndSwapSettings()
        {
            Start(online: true);

            Assert.Equal((1, 300), (Output(0).FunctionSelect, Output(0).PortNumber));
            Assert.Equal(4020, Output(1).PortNumber);
            Assert.Equal(-1, Output(16).PortNumber);                          // area 2 without function: no port
            var m = Monitor(0);
            // DataSize 32 is the 4-byte size from the seeded monitor word, counted in bits.
            Assert.Equal(((int)MonitorFunction.CurrentPosition_1mm2w, 4000, 1, 1, 32), (m.FunctionNumber, m.PortNumber, m.AxisGroupNumber, m.AxisNumber, m.DataSize));
            Assert.Single(model.OutputPortList.MonitorList);
            Assert.Equal((1, 0), (Input(0).FunctionSelect, Input(0).PortNumber));
            // Input 15 was seeded with port -1, the default, and reads back as its own index, 15.
            Assert.Equal(15, Input(15).PortNumber);
            Assert.True(model.ByteSwap);
            Assert.False(model.WordSwap);
            // Received holds every command string the server got, so these checks show only that
            // the commands were sent, not in which order.
            Assert.Contains(state.Received, r => r.StartsWith("1SYSTEM IBCM"));
            Assert.Contains(state.Received, r => r.StartsWith("1SYMBOL DSP 6 300 16 0"));   // online: port symbols
        }

        [Fact]
        public void EditsAreKeptAndDuplicatePortAndBrokenProgramNumberInputsAreRefused()
        {
            Start(online: true);
            var output = Output(2);
            output.FunctionSelect = 2;
            // The edited object is written back through SetOutputFunctionSetting, addressed by its
            // ListId, before its port is changed.
            Assert.True(model.SetOutputFunctionSetting(output.ListId, output));
            Assert.True(model.ChangeOutputFunctionPortNumber(output.ListId, 4030));
            // The returned slot is what GetMonitorDataErrorStatusList takes to report this entry's
            // errors.
            int slot = model.AddMonitorDataSetting(new MonitorDataSetting { FunctionNumber = (int)MonitorFunction.AlarmCode_1w, PortNumber = 4040, AxisGroupNumber = 1, AxisNumber = 1, DataSize = 16 });
            Assert.Equal((2, 4030), (Output(2).FunctionSelect, Output(2).PortNumber));
            Assert.Equal(PortStatus.Monitor2, model.GetOutputPortStatus(4041));
            Assert.Empty(model.GetMonitorDataErrorStatusList(slot));
            Assert.True(model.EditData);

            // input 3 on input 2's port; program number input 9 off the row of 7, 8, 10...
            Assert.True(model.ChangeInputFunctionPortNumber(Input(3).ListId, 2));
            Assert.True(model.ChangeInputFunctionPortNumber(Input(9).ListId, 100));

            // the checks of ViewModelMainClass.SendToControllerCommandExecute, into the error list the window shows
            var errors = new ErrorListClass(model);
            for (int i = 0; i < 16; i++)
                foreach (var status in model.GetInputFunctionErrorStatusList(Input(i).ListId))
                    errors.Add(FunctionIndex.InputFunction, status, i);
            // The program start check is separate from the per-row lists and reports the moved
            // input 9.
            Assert.Equal(SettingErrorStatus.InvalidProgramNumberSetting, model.CheckInputFunctionProgramStartSignalSetting());
            Assert.True(errors.GetErrorCount() > 0);
            int first = errors.GetListIndex();
            Assert.Equal((FunctionIndex.InputFunction, SettingErrorStatus.DuplicateSetting, 2),
                (errors.GetFunctionIndex(first), errors.GetErrorStatus(first), errors.GetLineIndex(first)));
        }

        [Fact]
        public void OnlineWriteSendsParametersWritesRomResetsAndIsReadBack()
        {
            Start(online: true);
            var output = Output(5);
            output.FunctionSelect = 3;
            Assert.True(model.SetOutputFunctionSetting(output.ListId, output));
            Assert.True(model.ChangeOutputFunctionPortNumber(output.ListId, 4050));
            Assert.True(model.ChangeInputFunctionPortNumber(Input(4).ListId, 1004));
            Assert.True(model.ChangeInputFunctionPortNumber(Input(15).ListId, -1));
            model.WordSwap = true;

            // One call performs the whole online write; the assertions expect one parameter
            // transfer, with a ROM write and a controller reset as the last two commands received.
            Assert.True(model.SetParameterForApplication());

            Assert.Equal(1, state.ParameterTransfers);
            // Skip keeps only the last two received commands, so the reads done during Start don't
            // affect the comparison.
            Assert.Equal(new[] { "1FROM WRT 8\r\n", "1CONTROLLER RSET\r\n" }, state.Received.Skip(state.Received.Count - 2));
            Assert.Equal(-1, state.Parameters[(1, 0, 0, 283 + 15)]);         // an unset input port is written unset, not as port 0
            // A new Start reads the written parameters back into a new model. Rows the test didn't
            // touch, such as output 0 and monitor 0, must keep their values through the write.
            Start(online: true);
            Assert.Equal((3, 4050), (Output(5).FunctionSelect, Output(5).PortNumber));
            Assert.Equal(1004, Input(4).PortNumber);
            Assert.Equal((1, 300), (Output(0).FunctionSelect, Output(0).PortNumber));
            Assert.Equal(4000, Monitor(0).PortNumber);
            Assert.True(model.ByteSwap && model.WordSwap);
        }

        [Fact]
        public void OfflineStartReadsTheSameScreensWithoutSymbolsAndWritesWithoutRomOrReset()
        {
            // ParameterTransfers is not reset per test, so the count is taken first and compared
            // after the offline write.
            int transfers = state.ParameterTransfers;
            Start(online: false);
            Assert.Equal(4020, Output(1).PortNumber);
            Assert.Equal(4000, Monitor(0).PortNumber);
            Assert.DoesNotContain(state.Received, r => r.StartsWith("1SYMBOL"));

            Assert.True(model.ChangeOutputFunctionPortNumber(Output(1).ListId, 4021));
            Assert.True(model.SetParameterForApplication());
            // The offline write still changes the table: output 1's port is parameter 300, the one
            // seeded with 4020.
            Assert.Equal(4021, state.Parameters[(1, 0, 0, 300)]);
            Assert.Equal(transfers, state.ParameterTransfers);
            Assert.DoesNotContain(state.Received, r => r.StartsWith("1FROM WRT") || r.StartsWith("1CONTROLLER RSET"));
        }

        [Fact]
        public async System.Threading.Tasks.Task MonitorWindowShowsTheControllersMonitorDataAndFollowsChanges()
        {
            Start(online: true);
            // 007's static pipe client may still hold another test's pipe
            var control = new NamedPipeClient.NamedPipeControl();
            control.PipeClient?.Close();
            control.PipeClient = null;
            // The window is made from the model with null as its second argument; the row is added
            // by hand instead of being built by SetMonitorData.
            var monitor = new SubWindowListClass(model, null);
            // the row SubWindowListClass.SetMonitorData makes of monitor 1 (2 words, shown hexadecimal)
            monitor.Data.Add(new SubWindowListItemsClass(model) { PortNumber = "4000", DataSize = IoOutputSetting.Properties.Resources.RES_STR_2WORD, SelectedMonitorRadix = (int)SubWindowRadix.Hexadecimal });

            // The 32-bit value is expected as two lowercase four-digit hexadecimal words separated
            // by a space. The second value changes only the low word, to show that the row follows
            // a new reading.
            state.SetMonitorValue(4000, 32, 0x0001E240);
            Assert.True(await monitor.UpdateListData());
            Assert.Equal("0001 e240", monitor.Data[0].PortStatus);
            state.SetMonitorValue(4000, 32, 0x0001E2A4);
            Assert.True(await monitor.UpdateListData());
            Assert.Equal("0001 e2a4", monitor.Data[0].PortStatus);
        }
    }
}
