/*
 * Runs RunMonitorThread against PaStandIn's ControllerState. A run entry for program 1 at the
 * TIMW's first step makes the monitor mark that item EXECUTING, and clearing the entries sets it
 * back to NONE. The program has to be in FileIO.InternalProgCollection and be passed to
 * MonitorProjectOpen, which is called after the monitor has already started. Wait polls because
 * the monitor updates the items on its own thread.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using ControllerStandIn;
using EditArea.Models;
using IFRegProtocol;
using ProgramArea.Models;
using ProgramArea.RunMonitor;
using SelCommon.Models;
using Xunit;

namespace AssistSELProgram.Tests.ProgramArea
{
    [Collection("NamedPipeClient")]
    public class RunMonitorTests
    {
        [Fact]
        public void RunMonitorFollowsTheTaskAndMarksTheRunningItemUntilTheProgramStops()
        {
            using var c = new PaStandIn(nameof(RunMonitorFollowsTheTaskAndMarksTheRunningItemUntilTheProgramStops));
            var area = Pa.Area(out _);
            var timw = Pa.Program(out var prog);
            var programs = new ObservableCollection<ItemArrayInfo> { new ItemArrayInfo("Prg1", prog) };
            FileIO.InternalProgCollection.Add(programs[0]);
            // The TIMW in routine 0 yields the step the controller reports as running, so the
            // monitor can map that step back to this item.
            int step = prog.GetFirstStepOfItem(new RoutineAndItem(0, timw.Id)).Value;
            c.State.Running[1] = new ControllerState.ProgramRun { Task = 1, Step = step };
            // A short monitor cycle lets several cycles pass within Wait's limit.
            StartupData.MonitorCycle = 50;

            var monitor = new RunMonitorThread(area);
            Assert.True(monitor.StartMonitor());
            Thread.Sleep(300);   // the monitor runs from the start; a project is opened later
            RunMonitorThread.MonitorProjectOpen(programs);
            // The second lambda only builds the failure message: task status, running step,
            // expected step and the monitor flags.
            Wait(() => timw.ItemRunState == ItemModelBase.RuntimeState.EXECUTING, () => $"{prog.TaskStatus} {prog.RunningStepNo} {step} {monitor.ExistRunningProgram} {area.IsMonitorItem} {StartupData.IsConnectController}");
            Assert.Equal((FENROREXProtocol.TaskStatusType?)FENROREXProtocol.TaskStatusType.Run, prog.TaskStatus);
            Assert.Equal(step, prog.RunningStepNo);
            Assert.True(monitor.ExistRunningProgram);

            // With no run entries, the controller reports that nothing is running.
            c.State.Running.Clear();
            Wait(() => timw.ItemRunState == ItemModelBase.RuntimeState.NONE);
            monitor.StopMonitor();
            RunMonitorThread.MonitorProjectClose();
            FileIO.ClosePrj();
            // Once the run ends, the task status goes back to Ready.
            Assert.Equal((FENROREXProtocol.TaskStatusType?)FENROREXProtocol.TaskStatusType.Ready, prog.TaskStatus);
        }

        /// <summary>
        /// Polls up to 200 times at 50 ms each, about 10 s in all. It then asserts once more, so a
        /// condition met on the last check still passes, and a timeout shows dbg's text.
        /// </summary>
        private static void Wait(Func<bool> shown, Func<string> dbg = null)
        {
            for (int i = 0; i < 200 && !shown(); i++) Thread.Sleep(50);
            Assert.True(shown(), dbg?.Invoke());
        }
    }
}
