using System.Linq;
using Ribbon.Models;
using Xunit;

namespace AssistSELProgram.Tests.ProgramArea
{
    // The ribbon (part 011): RibbonViewModel needs WPF at run time (FrameworkElement, Dispatcher); its version list does not.
    public class RibbonTests
    {
        [Fact]
        public void VersionListNamesTheProgramAndTheLibrariesFoundBesideIt()
        {
            var info = new AppInfoItem();
            var names = info.AssemblyCollection.Select(a => a.AssemblyName).ToList();
            // Every version string starts with "V.", and SelFunctionBlock.dll must sit beside the
            // test assembly.
            Assert.All(info.AssemblyCollection, a => Assert.StartsWith("V.", a.AssemblyVersion));
            Assert.Contains("SelFunctionBlock.dll", names);
        }
    }
}
