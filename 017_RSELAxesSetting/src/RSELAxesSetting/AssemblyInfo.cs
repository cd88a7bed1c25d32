using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("AssistSELProgram.Tests")]
