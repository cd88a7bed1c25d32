using Xunit;
namespace AssistSELProgram.Tests.Monitor
{
    [Collection("NamedPipeClient")]
    public class ScratchTests : IClassFixture<MonitorStandIn>
    {
        private readonly MonitorStandIn c;
        public ScratchTests(MonitorStandIn s) { c = s; }
        [Fact]
        public void Scratch()
        {
            var g = new global::Monitor.ViewModels.FlagMonitor.FlagGroupViewModel(c.Container, c.Model<global::Monitor.Models.FlagMonitor.FlagMonitorModel>(), 0);
            Assert.NotNull(g);
        }
    }
}
