// Namespaces of IDComponent that 010 imports with no identifiable use; a namespace reaches another assembly only with a type in it.
namespace IDComponent.Utility.Msg_Window { internal static class NamespaceMarker { } }
namespace IDComponent.Logging { internal static class NamespaceMarker { } }
