// Namespace SelCommon.BitAccessor, which part 006 imports without using a type of it (its types are not in the first commit).
namespace SelCommon.BitAccessor { internal static class BitAccessorNamespaceMarker { } }
