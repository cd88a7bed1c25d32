using System.Runtime.CompilerServices;
using System.Text;

namespace AssistSELProgram.Tests
{
    // Registers the code pages (Shift-JIS) that the program's code uses, once for the test assembly.
    internal static class TestSetup
    {
        [ModuleInitializer]
        internal static void Init() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }
}
