// The test project reaches the version list (internal, shown by the version window).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("AssistSELProgram.Tests")]
