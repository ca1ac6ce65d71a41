// Stand-in for the lobby and game-room WebSocket servers: one session a socket. A frame is int32 1, int32 protocol
// type, then the Base64 of the message's JSON. Lobby types (LobbyProtocolType) and game-room types
// (GameRoomProtocolType) are told apart by their numbers, so both sockets may share the port.
using System;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DLL_Common.Protocol;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.Protocol.Lobby;
using Newtonsoft.Json;

namespace Servers
{
    public class SocketSession
    {
        static long nextRoom = 1;
        readonly WebSocket socket;

        public SocketSession(WebSocket socket) { this.socket = socket; }

        public async Task Run()
        {
            var buffer = new byte[64 * 1024];
            while (socket.State == WebSocketState.Open)
            {
                var frame = new MemoryStream();
                WebSocketReceiveResult result;
                do
                {
                    result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "bye", CancellationToken.None);
                        return;
                    }
                    frame.Write(buffer, 0, result.Count);
                } while (!result.EndOfMessage);
                if (result.MessageType != WebSocketMessageType.Binary || frame.Length < 8) continue;
                var data = frame.ToArray();
                int type = BitConverter.ToInt32(data, 4);
                string json = Base64Hepler.Decoding(Encoding.ASCII.GetString(data, 8, data.Length - 8));
                Console.WriteLine("socket {0}: {1}", type, json);
                if (type >= 100000) await Lobby(type, json);
                else await GameRoom(type, json);
            }
        }

        async Task Lobby(int type, string json)
        {
            var request = JsonConvert.DeserializeObject<DLL_Common.Protocol.Lobby.ClientRequestHeader>(json);
            if (!Program.SessionMatches(request.uid, request.sKey))
            {
                await Send((int)LobbyProtocolType.ErrorResponse, new DLL_Common.Protocol.Lobby.CommonErrorResponse { rt = 3, reqn = type, emsg = "session expired" });
                return;
            }
            var response = Reply(typeof(LobbyProtocolType), type, json);
            if (response == null) return;
            var checkIn = response.Item2 as Response_CheckIn;
            if (checkIn != null) NewPlayer.Fill(checkIn, request.uid);
            await Send(response.Item1, response.Item2);
            var find = response.Item2 as Response_GameMatch_Find;
            if (find != null)
                await Send((int)LobbyProtocolType.Notice_GameMatch, new Notice_GameMatch
                {
                    rMD = find.rMD,
                    rID = Interlocked.Increment(ref nextRoom),
                    rCntIf = string.Format("127.0.0.1:{0}", Program.Port)
                });
        }

        async Task GameRoom(int type, string json)
        {
            var response = Reply(typeof(GameRoomProtocolType), type, json);
            if (response != null) await Send(response.Item1, response.Item2);
        }

        // Request_X is answered with Response_X of the same namespace, rt 0, carrying the request's like-named fields;
        // its times (srvTime, server_cur ...) are the server's clock.
        static Tuple<int, object> Reply(Type protocol, int type, string json)
        {
            var name = Enum.GetNames(protocol).FirstOrDefault(n => n.StartsWith("Request_") && (int)Enum.Parse(protocol, n) == type);
            if (name == null) return null;
            var suffix = name.Substring("Request_".Length);
            var ns = protocol.Namespace + ".";
            var assembly = protocol.Assembly;
            var requestType = assembly.GetType(ns + name);
            var responseType = assembly.GetType(ns + "Response_" + suffix);
            if (responseType == null || !Enum.IsDefined(protocol, "Response_" + suffix)) return null;
            var response = Activator.CreateInstance(responseType);
            var request = requestType != null ? JsonConvert.DeserializeObject(json, requestType) : null;
            foreach (var field in responseType.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.FieldType == typeof(DateTime)) field.SetValue(response, DateTime.Now);
                var from = request != null ? requestType.GetField(field.Name, BindingFlags.Public | BindingFlags.Instance) : null;
                if (from != null && field.FieldType.IsAssignableFrom(from.FieldType) && field.Name != "rt")
                    field.SetValue(response, from.GetValue(request));
            }
            return Tuple.Create((int)Enum.Parse(protocol, "Response_" + suffix), response);
        }

        Task Send(int type, object message)
        {
            var body = Encoding.ASCII.GetBytes(Base64Hepler.Encoding(JsonConvert.SerializeObject(message)));
            var data = new byte[8 + body.Length];
            BitConverter.GetBytes(1).CopyTo(data, 0);
            BitConverter.GetBytes(type).CopyTo(data, 4);
            body.CopyTo(data, 8);
            return socket.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Binary, true, CancellationToken.None);
        }
    }
}
