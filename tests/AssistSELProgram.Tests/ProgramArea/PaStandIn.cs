using System;
using ControllerStandIn;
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
            // The process id and test name keep the pipe apart from other tests and other test
            // runs.
            var pipe = "selpa" + Environment.ProcessId + name;
            server = new PipeServer(pipe, State);
            // The reset comes before connecting, so SelCommand does not reuse a client from an
            // earlier test's pipe.
            Communication.StandIn.ResetPipeClient();
            // A failed Initialize means no connection; throwing fails the test at setup.
            if (!new SelCommand.SelCommand(pipe, 10).Initialize()) throw new InvalidOperationException("pipe");
            StartupData.IsConnectController = true;
        }

        public void Dispose()
        {
            // The server is closed first, then the client is reset, so no client is left pointing
            // at a closed pipe.
            server.Dispose();
            Communication.StandIn.ResetPipeClient();
        }
    }
}
