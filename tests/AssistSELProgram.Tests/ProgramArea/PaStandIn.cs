using System;
using System.Reflection;
using ControllerStandIn;
using Microsoft.Practices.Unity;
using NamedPipeClient;
using Prism.Events;
using Prism.Regions;
using SelCommon.Models;

namespace AssistSELProgram.Tests.ProgramArea
{
    /// <summary>The controller stand-in on a pipe of the test's own name, and a container as the start fills it.</summary>
    internal sealed class PaStandIn : IDisposable
    {
        public readonly ControllerState State = new ControllerState();
        public readonly UnityContainer Container = new UnityContainer();
        public readonly Prism.Events.EventAggregator Ea = new Prism.Events.EventAggregator();
        private readonly PipeServer server;

        public PaStandIn(string name)
        {
            StartupData.MasterControllerNum = "17";   // RSEL
            var pipe = "selpa" + Environment.ProcessId + name;
            server = new PipeServer(pipe, State);
            ResetPipeClient();
            Container.RegisterInstance(new SelCommand.SelCommand(pipe, 10));
            Container.RegisterInstance<IEventAggregator>(Ea);
            Container.RegisterInstance<IRegionManager>(null);   // the regions are WPF; the ribbon finds no program area
            Container.RegisterInstance(new ExecuteProgramInfo(Ea));
            Container.RegisterInstance<BusyIndicatorManager>(null);   // WPF; callers use it as bim?.Start()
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
