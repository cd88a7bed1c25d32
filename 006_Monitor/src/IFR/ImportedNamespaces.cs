// Namespaces that files of this part import without using a type of them (their types are not in the first commit);
// each holds a marker so that the imports compile. Monitor.Usecases.* are imported by part 008.
namespace IFR { internal static class NamespaceMarker { } }
namespace IFR.Models.DataAccess { internal static class NamespaceMarker { } }
namespace Monitor.Views.BasePortFlag { internal static class NamespaceMarker { } }
namespace Monitor.Views.BaseVariable { internal static class NamespaceMarker { } }
namespace Monitor.Usecases.ChangeModeToRun { internal static class NamespaceMarker { } }
namespace Monitor.Usecases.CheckTask { internal static class NamespaceMarker { } }
namespace Monitor.Usecases.PauseProgram { internal static class NamespaceMarker { } }
namespace Monitor.Usecases.RunProgram { internal static class NamespaceMarker { } }
namespace Monitor.Usecases.StepRunProgram { internal static class NamespaceMarker { } }
namespace Monitor.Usecases.StopProgram { internal static class NamespaceMarker { } }
namespace Monitor.Usecases.SwitchBreakPoint { internal static class NamespaceMarker { } }
namespace Monitor.Usecases.SwitchTraceMode { internal static class NamespaceMarker { } }
namespace Monitor.Usecases.UpdateProgramStatus { internal static class NamespaceMarker { } }
namespace Monitor.Usecases.UploadVariable { internal static class NamespaceMarker { } }
