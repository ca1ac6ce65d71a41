// Namespaces that client files import by a using line but that hold no type of their own. A
// namespace exists only through a type in it, so each holds an empty internal class.
namespace utility { internal static class NamespaceAnchor { } }
namespace TNSystem { internal static class NamespaceAnchor { } }
