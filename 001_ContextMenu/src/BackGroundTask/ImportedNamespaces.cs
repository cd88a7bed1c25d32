// Namespaces of the Common assembly that some files import without using a type of them
// (their types are not in the first commit); each holds a marker so that the imports compile.
namespace Common.BackGroundTask { internal static class NamespaceMarker { } }
namespace Common.BaseModel { internal static class NamespaceMarker { } }
namespace Common.Configuration { internal static class NamespaceMarker { } }
namespace Common.Container { internal static class NamespaceMarker { } }
namespace Common.Contracts { internal static class NamespaceMarker { } }
namespace Common.DialogWindow.DialogIcon { internal static class NamespaceMarker { } }
namespace Common.Events { internal static class NamespaceMarker { } }
namespace Common.Exceptions { internal static class NamespaceMarker { } }
namespace Common.Extensions { internal static class NamespaceMarker { } }
namespace Common.FileIOClasses { internal static class NamespaceMarker { } }
namespace Common.Helper.Controls { internal static class NamespaceMarker { } }
namespace Common.Interface { internal static class NamespaceMarker { } }
namespace Common.Interfaces.EditArea { internal static class NamespaceMarker { } }
namespace Common.Interfaces.Help { internal static class NamespaceMarker { } }
namespace Common.Interfaces.ToolBox { internal static class NamespaceMarker { } }
namespace Common.MessageDialog { internal static class NamespaceMarker { } }
namespace Common.Mvvm { internal static class NamespaceMarker { } }
namespace Common.Security { internal static class NamespaceMarker { } }
namespace Common.Tasks { internal static class NamespaceMarker { } }
namespace Common.Undo { internal static class NamespaceMarker { } }
