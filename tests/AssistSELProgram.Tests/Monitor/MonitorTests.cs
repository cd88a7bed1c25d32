/*
 * Runs the six monitor models against a PipeServer on a per-process pipe, through the
 * FENROREXProtocol that the fixture initializes. The fixture builds the models once in a shared
 * UnityContainer and sets StartupData for an online controller with a 50 ms monitor cycle, so
 * model state carries over between tests. Each test seeds ControllerState under its lock, sets the
 * visible number ranges, and polls with a short-lived MonitorThread until the models show the
 * expected values. Writes are checked by reading ControllerState back, and one test drops the pipe
 * to check the offline path.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Common.DialogWindow.ViewModels;
using ControllerStandIn;
using IFRegProtocol;
using Microsoft.Practices.Unity;
using Monitor.Models;
using Monitor.Models.FlagMonitor;
using Monitor.Models.InputPortMonitor;
using Monitor.Models.IntegerVariableMonitor;
using Monitor.Models.OutputPortMonitor;
using Monitor.Models.RealNumberVariableMonitor;
using Monitor.Models.VirtualInputOutputPortMonitor;
using Monitor.ViewModels.Dialog;
using Monitor.ViewModels.IntegerVariableMonitor;
using Monitor.ViewModels.RealNumberVariableMonitor;
using SelCommon.Constants;
using SelCommon.Models;
using Xunit;

namespace AssistSELProgram.Tests.Monitor
{
    /// <summary>The controller stand-in on the monitor's pipe, and the six monitor models in one container (as the panes make them).</summary>
    public sealed class MonitorStandIn : IDisposable
    {
        public readonly ControllerState State = new ControllerState();
        public readonly UnityContainer Container = new UnityContainer();
        /// <summary>
        /// The process id in the name keeps concurrent test processes from sharing a pipe.
        /// </summary>
        public readonly string PipeName = "selmonitor" + Environment.ProcessId;
        private readonly PipeServer server;
        /// <summary>
        /// Field initializers run before the constructor body, so these are the StartupData values
        /// from before the fixture changed them, restored in Dispose.
        /// </summary>
        private readonly (bool, int) startup = (StartupData.IsConnectController, StartupData.MonitorCycle);

        public MonitorStandIn()
        {
            StartupData.MasterControllerNum = "17";   // RSEL
            server = new PipeServer(PipeName, State);
            // ResetPipeClient runs before Initialize here, and again in Dispose and in the offline
            // test, around each change of pipe.
            Communication.StandIn.ResetPipeClient();
            Assert.True(new FENROREXProtocol { PipeName = PipeName }.Initialize());
            StartupData.IsConnectController = true;
            StartupData.MonitorCycle = 50;
            // Resolves each of the six model types up front, so they exist before any
            // MonitorThread is made over the container.
            foreach (var type in new[] { typeof(InputPortMonitorModel), typeof(OutputPortMonitorModel), typeof(VirtualInputOutputPortMonitorModel),
                typeof(FlagMonitorModel), typeof(IntegerVariableMonitorModel), typeof(RealNumberVariableMonitorModel) })
            {
                Container.Resolve(type);
            }
        }

        public T Model<T>() => Container.Resolve<T>();

        public void Dispose()
        {
            server.Dispose();
            Communication.StandIn.ResetPipeClient();
            (StartupData.IsConnectController, StartupData.MonitorCycle) = startup;
        }
    }

    /// <summary>
    /// Shares the NamedPipeClient collection, so these tests never run at the same time as the
    /// other tests in it.
    /// </summary>
    [Collection("NamedPipeClient")]
    public class MonitorTests : IClassFixture<MonitorStandIn>
    {
        private readonly MonitorStandIn c;

        public MonitorTests(MonitorStandIn standIn) { c = standIn; }

        /// <summary>Polls until the models show what the test waits for (at most 5 s).</summary>
        private void Poll(Func<bool> shown)
        {
            // A new thread is started and stopped within each call, so no monitoring runs between
            // tests. The loop allows 100 waits of 50 ms, which is the 5 s limit, and the final
            // assertion checks again after the stop, so a timeout fails the test.
            var thread = new global::Monitor.MonitorThread.MonitorThread(c.Container);
            Assert.True(thread.StartMonitor());
            for (int i = 0; i < 100 && !shown(); i++) Thread.Sleep(50);
            thread.StopMonitor();
            Assert.True(shown());
        }

        [Fact]
        public void ModelsAreBuiltFromTheControllerRangesWithALocalPartWhereLocalNumbersExist()
        {
            // The expected ranges come from ControllerData, so the assertions hold for whatever
            // limits the selected controller has.
            var data = StaticConstants.ControllerData;
            var flags = c.Model<FlagMonitorModel>();
            var inputs = c.Model<InputPortMonitorModel>();
            var ints = c.Model<IntegerVariableMonitorModel>();

            // global flags in rows of 16 for program 0; local flags for each program 1..MaxNoProgram
            Assert.Equal(data.MinNoGlobalFlag[0], flags.RowModels.First(r => r.ProgramNo == 0).Models[0].No);
            Assert.Equal(data.MaxNoProgram, flags.RowModels.Max(r => r.ProgramNo));
            Assert.True(flags.HasLocalValue);
            Assert.Equal($"{data.MinNoGlobalFlag[0]}～{data.MaxNoGlobalFlag[0]}", flags.GlobalRangeString);
            Assert.False(inputs.HasLocalValue);
            Assert.All(inputs.RowModels, r => Assert.Equal(0, r.ProgramNo));
            // Program 7 must have as many integer variables as all local ranges together, each
            // range counting max - min + 1; for example, a range from 1 to 100 counts 100.
            Assert.Equal(data.MaxNoLocalIntegerVariable.Zip(data.MinNoLocalIntegerVariable, (max, min) => max - min + 1).Sum(),
                ints.VariableModels.Count(m => m.ProgramNo == 7));
        }

        [Fact]
        public void PollingReadsOnlyTheVisibleRangesAndShowsTheControllersValues()
        {
            var outputs = c.Model<OutputPortMonitorModel>();
            var flags = c.Model<FlagMonitorModel>();
            var inputs = c.Model<InputPortMonitorModel>();
            var ints = c.Model<IntegerVariableMonitorModel>();
            var reals = c.Model<RealNumberVariableMonitorModel>();
            var virtuals = c.Model<VirtualInputOutputPortMonitorModel>();
            lock (c.State.Sync)
            {
                // Ports 302, 17 and 7001 are switched on; the assertions read them back by row
                // index.
                c.State.PortsOn.UnionWith(new[] { 302, 17, 7001 });
                c.State.DebugFilters[18] = 1;
                c.State.FlagsOn.Add((3, 905));
                c.State.IntVars[(0, 210)] = -42;
                c.State.RealVars[(2, 150)] = 1.25;
            }
            outputs.VisibleNumberRanges = new() { new MonitorNumberRange(0, 300, 315) };
            flags.VisibleNumberRanges = new() { new MonitorNumberRange(3, 900, 915) };
            inputs.VisibleNumberRanges = new() { new MonitorNumberRange(0, 16, 31) };
            ints.VisibleNumberRanges = new() { new MonitorNumberRange(0, 208, 211) };
            reals.VisibleNumberRanges = new() { new MonitorNumberRange(2, 150, 150) };
            var real = (RealNumberVariableModel)reals.VariableModels.Single(m => m.ProgramNo == 2 && m.No == 150);

            // Only the real value is awaited; the assertions after it expect the other visible
            // ranges to have been read by then.
            Poll(() => real.Value == 1.25);

            // In the row that starts at 300, index 2 is port 302, the one seeded on.
            Assert.Equal(1, outputs.RowModels.Single(r => r.ProgramNo == 0 && r.Models[0].No == 300).Models[2].Value);
            var flagRow = flags.RowModels.Single(r => r.ProgramNo == 3 && r.Models[0].No == 900);
            // In program 3's row from 900, index 5 is flag 905, the only flag seeded, so the first
            // six read 0, 0, 0, 0, 0, 1.
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 1 }, flagRow.Models.Take(6).Select(m => m.Value));
            var inputRow = inputs.RowModels.Single(r => r.Models[0].No == 16);
            // Index 1 is input 17, which is on with no filter, and index 2 is input 18 with filter
            // 1 forced; a filter reads null where none is forced.
            Assert.Equal((1, (int?)null, (int?)1), (inputRow.Models[1].Value, ((InputPortModel)inputRow.Models[1]).DebugFilter, ((InputPortModel)inputRow.Models[2]).DebugFilter));
            Assert.Equal(-42, ((IntegerVariableModel)ints.VariableModels.Single(m => m.ProgramNo == 0 && m.No == 210)).Value);
            // the virtual ports are not visible: not read
            Assert.Equal(0, virtuals.RowModels.Single(r => r.Models[0].No == 7000).Models[1].Value);
        }

        [Fact]
        public void BitRowAndVariableWritesAreReadBackFromTheController()
        {
            var flags = c.Model<FlagMonitorModel>();
            var virtuals = c.Model<VirtualInputOutputPortMonitorModel>();
            var ints = c.Model<IntegerVariableMonitorModel>();
            var reals = c.Model<RealNumberVariableMonitorModel>();
            var flagRow = flags.RowModels.Single(r => r.ProgramNo == 0 && r.Models[0].No == 616);
            var virtualRow = virtuals.RowModels.Single(r => r.Models[0].No == 7016);
            var intVar = (IntegerVariableModel)ints.VariableModels.Single(m => m.ProgramNo == 5 && m.No == 1001);
            var realVar = (RealNumberVariableModel)reals.VariableModels.Single(m => m.ProgramNo == 0 && m.No == 300);
            flags.VisibleNumberRanges = new() { new MonitorNumberRange(0, 616, 631) };
            virtuals.VisibleNumberRanges = new() { new MonitorNumberRange(0, 7016, 7031) };
            ints.VisibleNumberRanges = new() { new MonitorNumberRange(5, 1001, 1001) };
            reals.VisibleNumberRanges = new() { new MonitorNumberRange(0, 300, 300) };

            // Index 3 of the row starting at 616 is flag 619.
            flagRow.Models[3].ExecuteToOne();
            // 0x8005 sets bits 0, 2 and 15, so virtual ports 7016, 7018 and 7031 turn on. The
            // value is above short.MaxValue, which is why the cast needs unchecked.
            virtualRow.ExecuteUpdateValue(unchecked((short)0x8005));
            intVar.ExecuteUpdateValue(123456);
            realVar.ExecuteUpdateValue(-0.5);
            Poll(() => flagRow.Models[3].Value == 1 && virtualRow.Models[15].Value == 1 && intVar.Value == 123456 && realVar.Value == -0.5);
            Assert.Equal(new[] { 1, 0, 1, 0 }, virtualRow.Models.Take(4).Select(m => m.Value));

            // ExecuteToZero clears the same flag, and the next Poll starts a fresh thread to read
            // it back.
            flagRow.Models[3].ExecuteToZero();
            Poll(() => flagRow.Models[3].Value == 0);
        }

        [Fact]
        public void AValueTypedIntoTheRowsInputDialogIsWrittenAndARefusedOneIsNot()
        {
            var variable = new IntegerVariableViewModel(c.Container, 1002);
            variable.SetReceiveModelPropertyChanged(c.Model<IntegerVariableMonitorModel>().VariableModels.Single(m => m.ProgramNo == 4 && m.No == 1002));
            variable.SetIsProgramRunning(true);
            string typed = null, refusal = null;
            var answer = ReturnConfirmation.Error;
            // answered as ValueInputDialog does: the typed text and OK; Cancel after a refusal
            variable.ShowValueInputDialogRequest.Raised += (s, e) =>
            {
                var dialog = (ValueInputDialogViewModel)e.Context.Content;
                dialog.Notification = e.Context;
                // Attached to each new dialog; refusal stays null for an accepted value, so Cancel
                // runs only after an error message was raised.
                dialog.ShowInputErrorDialogWindowRequest.Raised += (s2, error) => refusal = ((DialogWindowViewModel)error.Context.Content).Message;
                dialog.InputValue = typed;
                dialog.OKYesCommand.Execute(null);
                if (refusal != null) dialog.CancelCommand.Execute(null);
                // Read after the buttons have run, so for the refused value answer holds CANCEL.
                answer = ((DialogWindowConfirmation)e.Context).EnumConfirmation;
                e.Callback();
            };
            // Reads the controller's value under the lock; null means the variable was never
            // written.
            int? Written() { lock (c.State.Sync) return c.State.IntVars.TryGetValue((4, 1002), out var v) ? v : null; }

            typed = "-1234567";
            variable.ValueDoubleClickCommand.Execute();
            // The write may reach ControllerState after Execute returns, so this waits up to 100
            // times 50 ms.
            for (int i = 0; i < 100 && Written() != -1234567; i++) Thread.Sleep(50);
            Assert.Equal(-1234567, Written());

            // The minus sign inside the digits is expected to be refused with the input error
            // message.
            typed = "12-3";
            variable.ValueDoubleClickCommand.Execute();
            Assert.Equal(Common.Globalization.ResourceService.GetString("MonitorDataInputVariableErrorMessage"), refusal);
            Assert.Equal(ReturnConfirmation.CANCEL, answer);   // nothing is written
        }

        [Fact]
        public void ARealValueTypedOrShownWithADotIsWrittenAsItReadsUnderACommaCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            // de-DE uses "." as the group separator, so parsing "1.5" by its rules would give 15;
            // the test expects 1.5 to be written.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var variable = new RealNumberVariableViewModel(c.Container, 310);
                variable.SetReceiveModelPropertyChanged(c.Model<RealNumberVariableMonitorModel>().VariableModels.Single(m => m.ProgramNo == 0 && m.No == 310));
                variable.SetIsProgramRunning(true);
                string typed = "1.5";
                variable.ShowValueInputDialogRequest.Raised += (s, e) =>
                {
                    var dialog = (ValueInputDialogViewModel)e.Context.Content;
                    dialog.Notification = e.Context;
                    dialog.InputValue = typed ?? dialog.InputValue;   // null: OK on the value the dialog shows
                    dialog.OKYesCommand.Execute(null);
                    e.Callback();
                };
                double? Written() { lock (c.State.Sync) return c.State.RealVars.TryGetValue((0, 310), out var v) ? v : null; }

                variable.ValueDoubleClickCommand.Execute();
                for (int i = 0; i < 100 && Written() != 1.5; i++) Thread.Sleep(50);
                Assert.Equal(1.5, Written());

                (typed, variable.Value) = (null, 2.25);
                variable.ValueDoubleClickCommand.Execute();
                for (int i = 0; i < 100 && Written() != 2.25; i++) Thread.Sleep(50);
                Assert.Equal(2.25, Written());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void InputDebugFilterIsForcedPerRowAndReleasedForOneAndAll()
        {
            var inputs = c.Model<InputPortMonitorModel>();
            // The row that starts at input 32 holds ports 32 to 47.
            var row = (InputPortRowModel)inputs.RowModels.Single(r => r.Models[0].No == 32);
            int?[] Filters(int n) => row.Models.Take(n).Select(m => ((InputPortModel)m).DebugFilter).ToArray();
            inputs.VisibleNumberRanges = new() { new MonitorNumberRange(0, 32, 47) };

            row.ExecuteUpdateValue(0b0110);   // ports 33 and 34 forced to 1, the others to 0
            // Filters of ports 32 to 35 must read 0, 1, 1, 0, matching the bit pattern 0b0110.
            Poll(() => Filters(4).SequenceEqual(new int?[] { 0, 1, 1, 0 }));

            ((InputPortModel)row.Models[1]).ExecuteRelease();
            Poll(() => Filters(3).SequenceEqual(new int?[] { 0, null, 1 }));

            // ExecuteAllRelease(0) must return true, and every filter of the row then reads null.
            Assert.True(inputs.ExecuteAllRelease(0));
            Poll(() => Filters(16).All(f => f == null));
        }

        [Fact]
        public void VariableSymbolsAreReadInBatchesForTheGivenProgram()
        {
            lock (c.State.Sync)
            {
                c.State.Symbols[(0, 4, 10)] = "COUNT";
                c.State.Symbols[(0, 4, 12)] = "TOTAL";
            }
            var ints = c.Model<IntegerVariableMonitorModel>();
            // asked on a model of another program, as the group does with its first variable
            var symbols = ints.VariableModels.First(m => m.ProgramNo == 1).GetSymbol(10, 3, 4);
            // Empty strings and null both count as a missing symbol.
            Assert.Equal(new[] { "COUNT", null, "TOTAL" }, symbols.Select(s => string.IsNullOrEmpty(s) ? null : s));
        }

        [Fact]
        public void CommunicationErrorSetsOfflineAndStopDoesNotBlock()
        {
            var outputs = c.Model<OutputPortMonitorModel>();
            outputs.VisibleNumberRanges = new() { new MonitorNumberRange(0, 300, 315) };
            Poll(() => true);   // the buffer sizes are known
            var thread = new global::Monitor.MonitorThread.MonitorThread(c.Container);
            Communication.StandIn.ResetPipeClient();   // the pipe is gone
            try
            {
                Assert.True(thread.StartMonitor());
                // Waits up to 5 s for the failed communication to clear IsConnectController; the
                // data manager's ConnectedController is expected false as well.
                for (int i = 0; i < 100 && StartupData.IsConnectController; i++) Thread.Sleep(50);
                Assert.False(StartupData.IsConnectController);
                Assert.False(DataManager.ParameterData.DataManagementInstance.ConnectedController);
                thread.StopMonitor();
                thread.StopMonitor();   // a second stop returns too
            }
            finally
            {
                // The fixture is shared, so the connection flag and a working protocol on its pipe
                // are restored for the tests that run after this one.
                StartupData.IsConnectController = true;
                Communication.StandIn.ResetPipeClient();
                Assert.True(new FENROREXProtocol { PipeName = c.PipeName }.Initialize());
            }
        }
    }
}
