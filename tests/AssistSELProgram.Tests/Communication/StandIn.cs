using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using ControllerStandIn;
using NamedPipeClient;
using SelCommon.Models;
using Xunit;

namespace AssistSELProgram.Tests.Communication
{
    // 007 keeps one static pipe client for the whole process: every test class that talks through it joins this
    // collection, which runs alone.
    [CollectionDefinition("NamedPipeClient", DisableParallelization = true)]
    public class NamedPipeClientCollection { }

    // The controller stand-in on a pipe of the test's own name, and a SelCommand on that pipe (an RSEL controller).
    internal sealed class StandIn : IDisposable
    {
        public readonly ControllerState State = new ControllerState();
        public readonly SelCommand.SelCommand Command;
        public readonly string PipeName;
        private readonly PipeServer server;

        public StandIn(int fatalTimeoutSec = 10, [CallerMemberName] string test = "")
        {
            StartupData.MasterControllerNum = "17";
            // The process id and the calling test's name, cut to 30 characters, keep the pipes of
            // parallel runs and of different tests apart.
            PipeName = "sel" + Environment.ProcessId + test.Substring(0, Math.Min(test.Length, 30));
            server = new PipeServer(PipeName, State);
            // The client is cleared before SelCommand is built, so the command does not start on
            // the previous test's connection.
            ResetPipeClient();
            Command = new SelCommand.SelCommand(PipeName, fatalTimeoutSec);
        }

        // a connection to another test's pipe, or a fatal error latched after a timeout, must not carry over
        internal static void ResetPipeClient()
        {
            new NamedPipeControl().PipeClient = null;
            // The private field is found by its name. If it is renamed, GetField returns null and
            // this line throws NullReferenceException.
            typeof(NamedPipeControl).GetField("isOccurFatalError", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }

        public void Dispose()
        {
            server.Dispose();
            // Cleared again after the server is gone, so no later test gets a client of this pipe.
            ResetPipeClient();
        }
    }
}
