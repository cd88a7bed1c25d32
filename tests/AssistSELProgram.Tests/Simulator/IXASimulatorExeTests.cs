using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace AssistSELProgram.Tests.Simulator
{
    public class IXASimulatorExeTests
    {
        // Under Mono with Xvfb: the first start runs; a second start shows the "already running" box (closed here) and
        // quits; a posted WM_CLOSE ends the first one through its exit handler, which saves project.xml.
        [Fact]
        public void Starts_ASecondStartReportsTheRunningOneAndQuits_CloseEndsIt()
        {
            string dir = AppContext.BaseDirectory, home = Path.Combine(Path.GetTempPath(), "ixa-" + Guid.NewGuid().ToString("N"));
            string run = $"mono '{dir}IXASimulator.exe'", post = $"python3 '{dir}post_message.py'";
            // Each step exits with its own code (11 to 16), so a nonzero ExitCode names the failed
            // step; kill -0 only checks that A still runs.
            string script = $"{run} & A=$!; {post} IXA-Simulator 0 || exit 11; {run} & B=$!; "
                + $"{post} 'IXA Simulator Error' 16 || exit 12; wait $B || exit 13; kill -0 $A || exit 14; "
                + $"{post} IXA-Simulator 16 || exit 15; wait $A || exit 16";
            var psi = new ProcessStartInfo("xvfb-run", new[] { "-a", "bash", "-c", script });
            // A fresh data folder per run, so the project.xml checked below can only come from
            // this run.
            psi.Environment["XDG_DATA_HOME"] = home;
            using var p = Process.Start(psi);
            Assert.True(p.WaitForExit(90000));
            Assert.Equal(0, p.ExitCode);
            Assert.True(File.Exists(Path.Combine(home, "FENROREX", "IXSimulator", "project.xml")));
        }
    }
}
