// Namespaces that client files import by a using line. A namespace reaches another assembly only
// through a type in it, so each holds an empty internal class.
namespace DLL_DataTables._Manager { internal static class NamespaceAnchor { } }
namespace DLL_DataTables.Shop { internal static class NamespaceAnchor { } }
namespace DLL_DataTables.Stage { internal static class NamespaceAnchor { } }
namespace DLL_DataTables.RankGame { internal static class NamespaceAnchor { } }
namespace DLL_DataTables.Package { internal static class NamespaceAnchor { } }
namespace DLL_DataTables.EquipItem { internal static class NamespaceAnchor { } }
namespace DataTables { internal static class NamespaceAnchor { } }
