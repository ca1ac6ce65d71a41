using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DLL_Common.Protocol.Auth;
using DLL_Common.Protocol.Lobby;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The server's end of a lobby or game-room socket on 127.0.0.1: records the client's frames (int32 1, int32 protocol
    // type, Base64 JSON) and pushes the server's to the client that connected last.
    internal sealed class WireEnd
    {
        public readonly List<KeyValuePair<int, string>> Frames = new List<KeyValuePair<int, string>>();
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        Stream client;

        public WireEnd()
        {
            listener.Start();
            Task.Run(() => { while (true) { var s = listener.AcceptTcpClient().GetStream(); Task.Run(() => Serve(s)); } });
        }

        public string Host { get { return "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port; } }
        public string Url { get { return "ws://" + Host + "/"; } }

        void Serve(Stream s)
        {
            var head = new StringBuilder();
            while (!head.ToString().EndsWith("\r\n\r\n")) head.Append((char)s.ReadByte());
            var key = head.ToString().Split('\n').First(l => l.StartsWith("Sec-WebSocket-Key:")).Substring(18).Trim();
            var accept = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
            var reply = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
            client = s;
            s.Write(reply, 0, reply.Length);
            var r = new BinaryReader(s);
            while (true)
            {
                int opcode = r.ReadByte() & 15;
                int len = r.ReadByte() & 127;
                if (len == 126) len = r.ReadByte() << 8 | r.ReadByte();
                var mask = r.ReadBytes(4);
                var data = r.ReadBytes(len);
                // A ping or pong of the socket's keep-alive carries no request; a close ends the socket.
                if (opcode == 8) return;
                if (opcode != 2) continue;
                for (int i = 0; i < len; i++) data[i] ^= mask[i % 4];
                var json = Encoding.UTF8.GetString(Convert.FromBase64String(Encoding.ASCII.GetString(data, 8, len - 8)));
                lock (Frames) Frames.Add(new KeyValuePair<int, string>(BitConverter.ToInt32(data, 4), json));
            }
        }

        // type: a LobbyProtocolType or GameRoomProtocolType.
        public void Push(object type, object message)
        {
            var body = Encoding.ASCII.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message))));
            int len = body.Length + 8;
            var frame = new List<byte> { 0x82 };
            frame.AddRange(len < 126 ? new[] { (byte)len } : new[] { (byte)126, (byte)(len >> 8), (byte)len });
            frame.AddRange(BitConverter.GetBytes(1));
            frame.AddRange(BitConverter.GetBytes((int)type));
            frame.AddRange(body);
            client.Write(frame.ToArray(), 0, frame.Count);
        }

        // The requests of one type sent since the last Clear.
        public List<T> Sent<T>(object type)
        {
            lock (Frames) return Frames.Where(f => f.Key == (int)type).Select(f => JsonConvert.DeserializeObject<T>(f.Value)).ToList();
        }

        // The same, once count of them have come.
        public List<T> Await<T>(object type, int count = 1)
        {
            Assert.True(PlayerLoop.RunUntil(() => Sent<T>(type).Count >= count, 300), type + " not sent");
            return Sent<T>(type);
        }

        public void Clear() { lock (Frames) Frames.Clear(); }

        // The server loses the client, as when the phone's network goes.
        public void Drop() { client.Close(); }

        public void Stop() { listener.Stop(); }
    }

    // Every client test class is in this collection. Before its first test, MessageManager's auth address (the code's
    // fixed address until a CheckStatus sets it, and where SetRPI posts) is pointed at a closed port of 127.0.0.1.
    [CollectionDefinition("Client")]
    public class ClientCollection : ICollectionFixture<LocalAuthAddress> { }

    public class LocalAuthAddress
    {
        public LocalAuthAddress()
        {
            typeof(MessageManager).GetField("RootURL", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, "http://127.0.0.1:" + Harness.FreePort() + "/");
        }
    }

    // A new PlayerPrefs file in the temp folder while a test runs; Dispose deletes it and points PlayerPrefs back at the
    // file it had, so that no later write makes it again.
    internal sealed class TempPrefs : IDisposable
    {
        readonly string before = PlayerPrefs.File;

        public TempPrefs() { PlayerPrefs.File = Path.GetTempFileName(); }

        public void Dispose()
        {
            File.Delete(PlayerPrefs.File);
            PlayerPrefs.File = before;
        }
    }

    internal static class Harness
    {
        public static readonly string Cdn = InRepo("003_SkillEffectNotifications", "CDN");

        // A path below the repository's root (the folder of Project.sln, above the tests' bin).
        public static string InRepo(params string[] path)
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Project.sln"))) dir = dir.Parent;
            return Path.Combine(dir.FullName, Path.Combine(path));
        }

        public static int FreePort()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return port;
        }

        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        // Player 7, logged in with session key "key7" and checked in; the check-in data is the test's to fill.
        public static Response_CheckIn CheckedIn()
        {
            MonoSingleton<MessageManager>.instance.guestLogInResponse = new LogInResponse { uId = 7, sKey = "key7" };
            var data = new Response_CheckIn();
            data.accPrimeIf.uid = 7;
            MonoSingleton<MyUserData>.instance.srvData = data;
            return data;
        }

        // Player 7 matched into room 99, the room socket open on end and set into the WebSocketGameManager with none of
        // its handlers bound.
        public static BestHTTP.WebSocket.WebSocket OpenRoom(WireEnd end)
        {
            CheckedIn();
            var game = MonoSingleton<WebSocketGameManager>.instance;
            game.gamematch = new Notice_GameMatch { rID = 99 };
            var ws = new BestHTTP.WebSocket.WebSocket(new Uri(end.Url));
            ws.Open();
            Assert.True(SpinWait.SpinUntil(() => ws.IsOpen, 5000));
            Set(game, "webSocket", ws);
            return ws;
        }

        // The tables as the title loads them: the asset bundle from uri (the files come on WWW's own thread: the caller
        // runs the loop in real time), then ConfigData's captions and tables.
        public static void LoadTables(string uri, int version = 1, string name = "datatables")
        {
            AssetBundleManager_PD.Instance.dicAssetBundle.Remove(name);
            var download = AssetBundleManager_PD.Instance.AssetBundleDownload_WWW(uri, version, name, new GameObject().AddComponent<UILabel>(), 1, 1);
            Assert.True(PlayerLoop.RunUntil(() => download.MoveNext() && download.Current, 300));
            ConfigData.InitCaptionSystem();
            ConfigData.InitConfigData();
        }

        // The main scene's InGameManager, with its rule set under Mode/WebSocket.
        public static InGameManager Board()
        {
            foreach (InGameManager old in UnityEngine.Object.FindObjectsOfType(typeof(InGameManager)))
                UnityEngine.Object.DestroyImmediate(old.gameObject);
            var go = new GameObject("InGameManager");
            var rull = new GameObject("WebSocket");
            rull.transform.parent = new GameObject("Mode").transform;
            rull.transform.parent.parent = go.transform;
            rull.AddComponent<ModeWebSocket>();
            return go.AddComponent<InGameManager>();
        }

        // A page as PageManager keeps it, closed under its name: its controller on go, or on a new object whose first
        // child takes the model and plays the page's animations; and NGUI's camera, whose screen the page checks.
        public static GameObject Page<T>(string name, GameObject go = null) where T : PageController
        {
            if (UICamera.mainCamera == null) new GameObject("UI Camera", typeof(Camera), typeof(UICamera));
            if (go == null)
            {
                go = new GameObject(name);
                new GameObject("Anim", typeof(Animator)).transform.parent = go.transform;
            }
            go.AddComponent<T>();
            go.SetActive(false);
            PageManager.Instance.registeredPagesDic[name] = go;
            return go;
        }

        // The common pop-up with the buttons and labels that its Awake looks up.
        public static GameObject CommonPopup()
        {
            var page = new GameObject("Popup_Common0");
            foreach (var path in new[] { "Button_close", "Label_description", "Label_Title/Label_TitleB", "Container_Button1/Button_OK", "Container_Button1/Button_Gold",
                "Container_Button1/Label_OK", "Container_Button2/Button_OK", "Container_Button2/Button_Cancel", "Container_Button2/Label_OK", "Container_Button2/Label_Cancel" })
            {
                var parent = page.transform;
                foreach (var name in path.Split('/'))
                {
                    var child = parent.Find(name) ?? new GameObject(name, name.StartsWith("Button") ? typeof(UIButton) : typeof(UILabel)).transform;
                    child.parent = parent;
                    parent = child;
                }
            }
            return Page<PageController_Lobby_Popup_Common0>("Popup_Common0", page);
        }
    }
}
