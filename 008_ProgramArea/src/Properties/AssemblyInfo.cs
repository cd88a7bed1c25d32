// The test project reaches the project data the program area keeps internal (program list, loaded programs).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("AssistSELProgram.Tests")]
