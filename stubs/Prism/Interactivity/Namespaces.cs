// Stands in for Prism 6: the namespaces Prism, Prism.Interactivity and Prism.Ioc, which files import without using
// a type of them; each holds a marker so that the imports compile.
namespace Prism.Interactivity { internal static class NamespaceMarker { } }
namespace Prism.Ioc { internal static class NamespaceMarker { } }
