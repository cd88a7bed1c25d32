// Namespaces the files of part 008 import (using) whose types they do not use; none of them exists elsewhere.
namespace EditArea.Define { internal static class NamespaceMarker { } }
