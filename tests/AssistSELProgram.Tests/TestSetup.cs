using System.Runtime.CompilerServices;
using System.Text;
using Xunit;

// The program's parts keep their state in statics (StartupData, FileIO, the pipe client): the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AssistSELProgram.Tests
{
    // Registers the code pages (Shift-JIS) that the program's code uses, once for the test assembly.
    internal static class TestSetup
    {
        /// <summary>
        /// Without this provider, Encoding.GetEncoding for Shift-JIS throws on .NET Core; the
        /// initializer runs before any test.
        /// </summary>
        [ModuleInitializer]
        internal static void Init() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }
}
