// Stand-in for the game's servers: the auth HTTP server (CheckStatus, LogIn, RegiPushToken), the CDN (the client's
// shipped CDN folder) and the lobby and game-room WebSockets, all on one port of 127.0.0.1. It plays no game: each
// request gets the reply type that the client expects, rt 0, built from the request and the shipped tables.
// Usage: dotnet Servers.dll <port>
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DLL_Common.Protocol;
using DLL_Common.Protocol.Auth;
using Newtonsoft.Json;

namespace Servers
{
    /// <summary>
    /// Main must set Port and CdnRoot before the first request, because CdnUrl, Cdn and the LogIn
    /// reply read them; it then hands each request to Serve on its own task. Serve sends WebSocket
    /// upgrades to a SocketSession and paths under /cdn/ to Cdn. Every other path, trimmed of
    /// slashes, goes to Auth, with its Base64 request and reply bodies passed through Base64Hepler.
    /// Each LogIn takes the next uid, counting up from 1001, and a fresh session key, stored in
    /// sessions for SessionMatches to check. A missing CDN file answers 404; other exceptions are
    /// logged and answer 500.
    /// </summary>
    public static class Program
    {
        public static int Port;
        public static string CdnRoot;
        static long nextUid = 1000;
        static readonly ConcurrentDictionary<long, string> sessions = new ConcurrentDictionary<long, string>();

        public static void Main(string[] args)
        {
            Port = int.Parse(args[0]);
            CdnRoot = Path.Combine(FindClientFolder(), "CDN");
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", Port));
            listener.Start();
            Console.WriteLine("servers stand-in listening on 127.0.0.1:{0}", Port);
            while (true)
            {
                var context = listener.GetContext();
                Task.Run(() => Serve(context));
            }
        }

        static string FindClientFolder()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var client = Path.Combine(dir.FullName, "003_SkillEffectNotifications");
                if (Directory.Exists(client)) return client;
            }
            throw new DirectoryNotFoundException("003_SkillEffectNotifications");
        }

        static async Task Serve(HttpListenerContext context)
        {
            try
            {
                if (context.Request.IsWebSocketRequest)
                {
                    var ws = (await context.AcceptWebSocketAsync(null)).WebSocket;
                    await new SocketSession(ws).Run();
                    return;
                }
                var path = context.Request.Url.AbsolutePath;
                byte[] body;
                if (path.StartsWith("/cdn/")) body = Cdn(path.Substring(5));
                else body = Encoding.UTF8.GetBytes(Base64Hepler.Encoding(Auth(path.Trim('/'), ReadBody(context.Request))));
                if (body == null) context.Response.StatusCode = 404;
                else context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (WebSocketException)
            {
                // The client went away without closing its socket.
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                try { context.Response.StatusCode = 500; context.Response.Close(); } catch { }
            }
        }

        static string ReadBody(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream))
                return Base64Hepler.Decoding(reader.ReadToEnd());
        }

        static string Auth(string endpoint, string json)
        {
            Console.WriteLine("auth {0}: {1}", endpoint, json);
            switch (endpoint)
            {
                case "CheckStatus":
                    return JsonConvert.SerializeObject(new Response_CheckServiceStatus { cdnurlfull = CdnUrl });
                case "LogIn":
                    var uid = Interlocked.Increment(ref nextUid);
                    var sKey = Guid.NewGuid().ToString("N");
                    sessions[uid] = sKey;
                    var login = JsonConvert.DeserializeObject<LogInRequest>(json);
                    return JsonConvert.SerializeObject(new LogInResponse
                    {
                        rt = 0, CD_Type = login.CD_Type, uId = uid, sKey = sKey,
                        lb_cntif = string.Format("HOSTPORT\uFF20127.0.0.1:{0}", Port)
                    });
                case "RegiPushToken":
                    return JsonConvert.SerializeObject(new RegiPushToken_RS { rt = 0 });
            }
            return JsonConvert.SerializeObject(new Response_Header { rt = 2, rt_if = "unknown endpoint " + endpoint });
        }

        public static string CdnUrl { get { return string.Format("http://127.0.0.1:{0}/cdn/", Port); } }

        // A folder is served as a bundle: its file names, one a line. AssetFileList.json's relative uris are made
        // absolute against this CDN.
        static byte[] Cdn(string relative)
        {
            var path = Path.GetFullPath(Path.Combine(CdnRoot, Uri.UnescapeDataString(relative)));
            if (Directory.Exists(path))
                return Encoding.UTF8.GetBytes(string.Join("\n", Directory.GetFiles(path).Select(Path.GetFileName).OrderBy(n => n)));
            if (!File.Exists(path)) return null;
            if (Path.GetFileName(path) == "AssetFileList.json")
            {
                var list = JsonConvert.DeserializeObject<DLL_Common.VersionControls.AssetFileListContext>(File.ReadAllText(path));
                foreach (var info in list.assetbundles)
                    if (!Uri.IsWellFormedUriString(info.uri, UriKind.Absolute)) info.uri = CdnUrl + info.uri;
                return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(list));
            }
            return File.ReadAllBytes(path);
        }

        public static bool SessionMatches(long uid, string sKey)
        {
            string known;
            return sessions.TryGetValue(uid, out known) && known == sKey;
        }
    }
}
