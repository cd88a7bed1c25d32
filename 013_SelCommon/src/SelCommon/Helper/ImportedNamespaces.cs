// Namespaces of the AssistSELProgram.SelCommon assembly that some files import without using a type of them
// (their types are not in the first commit); each holds a marker so that the imports compile.
namespace SelCommon.Helper { internal static class NamespaceMarker { } }
namespace SelCommon.Service { internal static class NamespaceMarker { } }
namespace SelCommon.Utility { internal static class NamespaceMarker { } }
namespace SelCommon.ViewModels { internal static class NamespaceMarker { } }
