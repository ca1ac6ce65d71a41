// Stand-in for Fabric Answers (Fabric.Answers), which SDKManager imports and never calls: one empty type, since C#
// has no empty namespace.
namespace Fabric.Answers { public static class Answers { } }
