// Namespaces that files import by a using line but that hold no type of their own. A namespace
// exists only through a type in it, so each holds an empty internal class.
namespace DLL_Common.SkillEffectNotificationObjects { internal static class NamespaceAnchor { } }
namespace DLL_Common.Tile { internal static class NamespaceAnchor { } }
namespace DLL_Common.FlatData { internal static class NamespaceAnchor { } }
namespace DLL_Common.Protocol.GameRoom.CommandRequests { internal static class NamespaceAnchor { } }
namespace DLL_Common.Protocol.GameRoom.Items { internal static class NamespaceAnchor { } }
namespace DLL_Common.Protocol.GameRoom.TileActions { internal static class NamespaceAnchor { } }
namespace DLL_Common.Data { internal static class NamespaceAnchor { } }
namespace DLL_Common.UserData { internal static class NamespaceAnchor { } }
namespace DLL_Common.Rewards { internal static class NamespaceAnchor { } }
namespace DLL_Common.TableDClass { internal static class NamespaceAnchor { } }
namespace DLL_Common.Guides { internal static class NamespaceAnchor { } }
namespace DLL_Common.Corner_BadgeDots { internal static class NamespaceAnchor { } }
namespace DLL_Common.GuideModes { internal static class NamespaceAnchor { } }
namespace DLL_Common.LeaguePass { internal static class NamespaceAnchor { } }
