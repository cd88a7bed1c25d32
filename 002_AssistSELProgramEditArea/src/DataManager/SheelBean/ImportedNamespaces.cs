// Namespaces that files of this part import without using a type of them (their types are not in the first
// commit); each holds a marker so that the imports compile.
namespace DataManager.SheelBean { internal static class NamespaceMarker { } }
namespace EditArea.Models.InfomationType { internal static class NamespaceMarker { } }
namespace Fenrorex.Sel.Command { internal static class NamespaceMarker { } }
namespace Fenrorex.Sel.Common.Events { internal static class NamespaceMarker { } }
namespace Fenrorex.Sel.Common.Manager { internal static class NamespaceMarker { } }
namespace Fenrorex.Sel.Common.Utility { internal static class NamespaceMarker { } }
namespace Fenrorex.Sel.Data { internal static class NamespaceMarker { } }
namespace Fenrorex.Sel.Data.Information { internal static class NamespaceMarker { } }
namespace Fenrorex.Sel.DataMgmt { internal static class NamespaceMarker { } }
namespace Infragistics.Collections { internal static class NamespaceMarker { } }
