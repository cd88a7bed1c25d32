using System.Runtime.CompilerServices;

// the edit area's view models reach the models through internal members; the tests go the same way
[assembly: InternalsVisibleTo("AssistSELProgram.Tests")]
