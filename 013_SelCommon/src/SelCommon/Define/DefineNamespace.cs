// Namespace SelCommon.Define, which part 006 imports without using a type of it (its types are not in the first commit).
namespace SelCommon.Define { internal static class DefineNamespaceMarker { } }
