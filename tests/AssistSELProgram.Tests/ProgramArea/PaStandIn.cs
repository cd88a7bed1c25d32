using System;
using System.Reflection;
using ControllerStandIn;
using NamedPipeClient;
using SelCommon.Models;

namespace AssistSELProgram.Tests.ProgramArea
{
    /// <summary>The controller stand-in on a pipe of the test's own name, connected as the start connects its SelCommand.</summary>
    internal sealed class PaStandIn : IDisposable
    {
        public readonly ControllerState State = new ControllerState();
        private readonly PipeServer server;

        public PaStandIn(string name)
        {
            StartupData.MasterControllerNum = "17";   // RSEL
            var pipe = "selpa" + Environment.ProcessId + name;
            server = new PipeServer(pipe, State);
            ResetPipeClient();
            if (!new SelCommand.SelCommand(pipe, 10).Initialize()) throw new InvalidOperationException("pipe");
            StartupData.IsConnectController = true;
        }

        /// <summary>007 keeps one static pipe client: another test's connection (or a latched fatal error) must not carry over.</summary>
        private static void ResetPipeClient()
        {
            new NamedPipeControl().PipeClient = null;
            typeof(NamedPipeControl).GetField("isOccurFatalError", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }

        public void Dispose()
        {
            server.Dispose();
            ResetPipeClient();
        }
    }
}
