// The test project reaches the models' write and read entry points (internal, called by the view models).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("AssistSELProgram.Tests")]
