using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using DLL_Common.Protocol.Auth;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.Protocol.Lobby;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ActorTests
    {
        // One-connection WebSocket endpoint on 127.0.0.1 that records the game-room frames the client
        // sends: int32 1, int32 protocol type, Base64 JSON.
        class FrameSink
        {
            public readonly List<KeyValuePair<int, string>> Frames = new List<KeyValuePair<int, string>>();
            readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

            public FrameSink()
            {
                listener.Start();
                Task.Run(() => Serve());
            }

            public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

            void Serve()
            {
                var s = listener.AcceptTcpClient().GetStream();
                var head = new StringBuilder();
                while (!head.ToString().EndsWith("\r\n\r\n")) head.Append((char)s.ReadByte());
                var key = head.ToString().Split('\n').First(l => l.StartsWith("Sec-WebSocket-Key:")).Substring(18).Trim();
                var accept = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
                var reply = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
                s.Write(reply, 0, reply.Length);
                while (true)
                {
                    s.ReadByte();
                    long len = s.ReadByte() & 127;
                    if (len == 126) len = (s.ReadByte() << 8) | s.ReadByte();
                    var mask = new byte[4];
                    s.Read(mask, 0, 4);
                    var data = new byte[len];
                    for (int n = 0; n < len; ) n += s.Read(data, n, (int)len - n);
                    for (int i = 0; i < len; i++) data[i] ^= mask[i % 4];
                    var json = Encoding.UTF8.GetString(Convert.FromBase64String(Encoding.ASCII.GetString(data, 8, data.Length - 8)));
                    lock (Frames) Frames.Add(new KeyValuePair<int, string>(BitConverter.ToInt32(data, 4), json));
                }
            }
        }

        static FrameSink ConnectGameRoom()
        {
            var sink = new FrameSink();
            MonoSingleton<MessageManager>.instance.guestLogInResponse = new LogInResponse { uId = 7 };
            var game = MonoSingleton<WebSocketGameManager>.instance;
            game.gamematch = new Notice_GameMatch { rID = 99 };
            var ws = new BestHTTP.WebSocket.WebSocket(new Uri("ws://127.0.0.1:" + sink.Port + "/"));
            ws.Open();
            PlayerLoop.RealTime = true;
            Assert.True(PlayerLoop.RunUntil(() => ws.IsOpen, 300));
            typeof(WebSocketGameManager).GetField("webSocket", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(game, ws);
            return sink;
        }

        static string Sub(int type)
        {
            return "{\"t_idx\":" + type + ",\"jsondata\":\"{}\"}";
        }

        // Job 42/44: a turn-state notice plays as its actor; its sub-notices run group by group in
        // order, and only the notice that asks for it is acknowledged, with its own nSeq.
        [Fact]
        public void TurnNoticePlaysItsActorInOrderAndAcksOnlyWhenAsked()
        {
            bool realTime = PlayerLoop.RealTime;
            var sink = ConnectGameRoom();
            var played = new List<string>();
            Application.LogCallback log = (text, trace, type) => { foreach (var t in new[] { "900001", "900002", "900003" }) if (text.Contains(t)) played.Add(t); };
            Application.logMessageReceived += log;
            try
            {
                var state = WebSocketGameStateTurnMy.Instance;
                state.BinaryReceived(GameRoomProtocolType.Notice_AvoidCaptainBattle,
                    "{\"bNeedAck\":false,\"nSeq\":41,\"notilist\":[[" + Sub(900001) + "]]}");
                state.BinaryReceived(GameRoomProtocolType.Notice_AvoidCaptainBattle,
                    "{\"bNeedAck\":true,\"nSeq\":42,\"notilist\":[[" + Sub(900002) + "],[" + Sub(900003) + "]]}");

                var actors = ActorManager.Instance.lsActiveActor;
                Assert.Equal(2, actors.Count);
                Assert.True(ActorManager.Instance.IsActiveActor("Notice_AvoidCaptainBattle"));
                Assert.NotNull(actors[0].GetComponent<Actor_Notice_AvoidCaptainBattle>());

                Assert.True(PlayerLoop.RunUntil(() => actors.Count == 0 && sink.Frames.Count > 0, 300));
                PlayerLoop.RunFrames(10);

                Assert.Equal(new[] { "900001", "900002", "900003" }, played);
                var ack = sink.Frames.Single();
                Assert.Equal((int)GameRoomProtocolType.Ack_NoticeRead, ack.Key);
                var read = JsonConvert.DeserializeObject<Ack_NoticeRead>(ack.Value);
                Assert.Equal(42, read.nSeq);
                Assert.Equal(99, read.grid);
                Assert.Equal(7, read.uid);
            }
            finally
            {
                Application.logMessageReceived -= log;
                PlayerLoop.RealTime = realTime;
            }
        }

        // The board roll shows the numbers the server sent and calls back only once it has played.
        [Fact]
        public void BoardRollShowsServerNumbersThenCallsBack()
        {
            var dice = DiceManager.Instance;
            bool done = false;
            dice.RollDice_Me(3, 5, false, () => done = true);
            Assert.False(done);

            Assert.True(PlayerLoop.RunUntil(() => done, 300));
            Assert.Equal(new[] { 3, 5 }, dice.number);
        }
    }
}
