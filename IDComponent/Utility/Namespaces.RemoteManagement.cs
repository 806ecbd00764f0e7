// Namespaces of IDComponent that the service's remote management (007 RemoteManage) imports with no identifiable use.
namespace IDComponent.Key { internal static class NamespaceMarker { } }
