// Namespaces that files of this part import without using a type of them (their types are not in the first commit);
// each holds a marker so that the imports compile.
namespace IFR { internal static class NamespaceMarker { } }
namespace IFR.Models.DataAccess { internal static class NamespaceMarker { } }
namespace Monitor.Views.BasePortFlag { internal static class NamespaceMarker { } }
namespace Monitor.Views.BaseVariable { internal static class NamespaceMarker { } }
