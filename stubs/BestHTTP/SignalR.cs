// Stand-in for the BestHTTP SignalR namespaces that WebSocketManager imports and never uses: one empty type each,
// since C# has no empty namespace.
namespace BestHTTP.SignalR { public interface IConnection { } }
namespace BestHTTP.SignalR.Authentication { public interface IAuthenticationProvider { } }
namespace BestHTTP.SignalR.Hubs { public interface IHub { } }
namespace BestHTTP.SignalR.Messages { public interface IServerMessage { } }
