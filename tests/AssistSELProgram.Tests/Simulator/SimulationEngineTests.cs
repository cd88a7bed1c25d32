using System;
using System.IO;
using System.Linq;
using System.Threading;
using BriGiDLib;
using IXASimulator;
using XSELRASimulator;
using Xunit;

namespace AssistSELProgram.Tests.Simulator
{
    // IXASimulator as LaunchClass joins it: virtual controller stand-in -> SimulationEngine -> Virfit stand-in.
    public class SimulationEngineTests
    {
        // An RAXD project: robot 1 a 3-axis model (its 4th joint is derived), robot 2 a 4-axis model.
        private static LaunchClass Launch()
        {
            // A new GUID folder per launch keeps one test's project.xml apart from the next.
            string folder = Path.Combine(Path.GetTempPath(), "ixa-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "project.xml"), "<ProjectClass><ControllerType>2</ControllerType>"
                + "<RobotModel1>IXA-3NNN1805</RobotModel1><RobotModel2>IXA-4NNN1805</RobotModel2></ProjectClass>");
            var launch = new LaunchClass(IntPtr.Zero, folder);
            Assert.True(launch.LaunchResult);
            return launch;
        }

        /// <summary>
        /// Reactivation creates another viewer, so the newest one is the live one.
        /// </summary>
        private static VirfitServiceInterface Viewer => VirfitServiceInterface.Created.Last();

        private static void WaitFor(VirfitServiceInterface v, Func<bool> shown)
        {
            // Polls up to 500 times with 20 ms pauses, about ten seconds, then asserts once more
            // so a timeout fails.
            for (int i = 0; i < 500 && !Shown(v, shown); i++) Thread.Sleep(20);
            Assert.True(Shown(v, shown));
        }

        /// <summary>
        /// The check runs while holding the viewer object's monitor.
        /// </summary>
        private static bool Shown(VirfitServiceInterface v, Func<bool> shown) { lock (v) return shown(); }

        [Fact]
        public void JointsAndToolOffsets_OfBothRobots_ReachTheViewerConverted()
        {
            VrcInterfaceClass.MoveTo(0, 100000, 20000, 50000, -30000);
            VrcInterfaceClass.MoveTo(1, 80000, -10000, 30000, 45000);
            VrcInterfaceClass.SetToolOffset(0, 1000, 2000, 3000, 45000);
            VrcInterfaceClass.SetToolOffset(1, -4000, 5000, -6000, -90000);
            var launch = Launch();
            var v = Viewer;
            try
            {
                // 1/1000 -> units; 3-axis robot: J4 = -90 - (J1 + J2 - 90); tool z negated, rotZ in the Z-rotation slot
                WaitFor(v, () => v.Robots.Count == 2 && v.Robots[0].Joints.SequenceEqual(new[] { 100.0, 20, 50, -120 })
                                 && v.Robots[1].Joints.SequenceEqual(new[] { 80.0, -10, 30, 45 }));
                // Tool 1000, 2000, 3000, 45000 become 1, 2, -3, 45; robot 1's J4 is -90 - (100 +
                // 20 - 90) = -120.
                Assert.Equal(new[] { 1.0, 2, -3, 45 }, v.Robots[0].ToolOffset);
                // Robot 2's z of -6000 becomes 6 after the sign flip.
                Assert.Equal(new[] { -4.0, 5, 6, -90 }, v.Robots[1].ToolOffset);
            }
            finally { launch.StopSimulation(); }
        }

        [Fact]
        public void Reset_EndsAndRestartsTheSimulationWithANewControllerTimer()
        {
            var launch = Launch();
            var v = Viewer;
            try
            {
                // Waiting past 1000 makes a restarted timer show as a smaller value than before.
                WaitFor(v, () => v.Robots[0].SimTime > 1000);
                uint before = v.Robots[0].SimTime;
                LaunchClass.GetLaunchClass.ResetSimulation();   // what 0x8000 asks
                WaitFor(v, () => v.Robots[0].SimTime > 80 && v.Robots[0].SimTime < before);
                // The first two log entries are skipped; the rest must be exactly start, end,
                // start.
                Assert.Equal(new[] { "StartSimulation", "EndSimulation", "StartSimulation" }, v.Log.Skip(2));
            }
            finally { launch.StopSimulation(); }
        }

        [Fact]
        public void Reactivation_ReconnectsTheViewer_ReloadsBothRobots_AndAnimatesThem()
        {
            var launch = Launch();
            var old = Viewer;
            try
            {
                LaunchClass.GetLaunchClass.VirfitActivation();   // what 0x8001 asks
                var v = Viewer;
                // Reactivation yields a new viewer and disconnects the old one; both robots are
                // loaded again from their model libraries.
                Assert.NotSame(old, v);
                Assert.False(old.Connected);
                WaitFor(v, () => v.Robots.Count == 2 && v.Robots[1].SimTime > 80 && v.Simulating);
                Assert.EndsWith("IXA-3NNN1805.xml", v.Robots[0].Library);
                Assert.EndsWith("IXA-4NNN1805.xml", v.Robots[1].Library);
            }
            finally { launch.StopSimulation(); }
        }
    }
}
