using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using DLL_Common.Enums;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    // The servers' stand-in (stubs/Servers, built with the solution) on a free port of 127.0.0.1.
    public class ServersFixture : IDisposable
    {
        public readonly string Url;
        readonly Process server;

        public ServersFixture()
        {
            int port = Harness.FreePort();
            Url = "http://127.0.0.1:" + port + "/";
            var dll = Harness.InRepo("stubs", "Servers", "bin", "Debug", "net10.0", "Servers.dll");
            var start = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + port)
            {
                UseShellExecute = false, RedirectStandardOutput = true
            };
            var ready = new ManualResetEvent(false);
            server = new Process { StartInfo = start };
            server.OutputDataReceived += (s, e) => ready.Set();
            server.Start();
            server.BeginOutputReadLine();
            ready.WaitOne(30000);
        }

        public void Dispose()
        {
            server.Kill();
            server.Dispose();
        }
    }

    // Log-in, check-in, the lobby and the expired session through the client's own classes against
    // the servers' stand-in.
    [Collection("Client")]
    public class ServersFlowTests : IClassFixture<ServersFixture>, IDisposable
    {
        readonly ServersFixture servers;
        readonly TempPrefs prefs = new TempPrefs();

        public ServersFlowTests(ServersFixture _servers)
        {
            servers = _servers;
            PlayerLoop.RealTime = true;
            // The GameManager prefab holds the loading screen on its object, kept across scene loads.
            var game = MonoSingleton<GameManager>.instance;
            game.goLoading = new GameObject("Loading");
            game.goLoading.transform.parent = game.transform;
            game.animLoading = game.goLoading.AddComponent<Animator>();
        }

        public void Dispose()
        {
            PlayerLoop.RealTime = false;
            prefs.Dispose();
        }

        static MessageManager Messages { get { return MonoSingleton<MessageManager>.instance; } }
        static WebSocketManager Lobby { get { return MonoSingleton<WebSocketManager>.instance; } }

        // The title's part: a guest credential, LogIn, then the lobby socket until the check-in has moved it to the lobby.
        void LogInAndEnterLobby()
        {
            SceneManager.LoadScene("title");
            MonoSingleton<MyUserData>.instance.SetCredential(Guid.NewGuid().ToString(), CDType.Guest, false);
            Messages.ServerLogin(servers.Url, string.Empty);
            Lobby.Disconnect();
            Lobby.Connect(string.Format("ws://{0}/", Messages.lobbyuri));
            Assert.True(PlayerLoop.RunUntil(() => Lobby.IsLobbyState() && SceneManager.GetActiveScene().name == "lobby", 300));
        }

        [Fact]
        public void NewPlayerChecksInFromTheNewbieTableAndReachesTheLobby()
        {
            LogInAndEnterLobby();

            var data = MonoSingleton<MyUserData>.instance.srvData;
            Assert.Equal(Messages.guestLogInResponse.uId, data.accPrimeIf.uid);
            Assert.Equal(1000, data.fcPack.GOLD.Currency);
            Assert.Equal(3, data.deckList.Count);
            var deck = data.deckList[0].deckdata;
            Assert.Equal(1001, deck.captainSlots[0].card_idx);
            Assert.Equal(data.captainCardList[0].SID, deck.captainSlots[0].card_sid);
            Assert.Equal(4001, deck.mdiceSlots[0].dice_idx);
        }

        // A stale session key gets rt 3, whose popup tells of the expired session; the player's OK on it takes the
        // client back to the title, and the lobby socket stays closed.
        [Fact]
        public void ExpiredSessionSendsTheClientBackToTheTitle()
        {
            MonoSingleton<MyUserData>.instance.language = DLL_Common.Enums.SystemLanguage.English;
            Harness.LoadTables(Path.Combine(Harness.Cdn, "datatables"));
            LogInAndEnterLobby();
            var popup = Popup_Common0();
            Messages.guestLogInResponse.sKey = "stale";

            WebSocketStateLobby.Instance.Request_RefreshLobby();

            Assert.True(PlayerLoop.RunUntil(() => popup.activeSelf, 300));
            Assert.Equal("Your session has expired. Returning to the title.", Util.FindChildRecursive(popup, "Label_description").GetComponent<UILabel>().text);
            Util.FindChildRecursive(Util.FindChildRecursive(popup, "Container_Button1"), "Button_OK").SendMessage("OnClick");
            Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "title", 300));
            Assert.True(Lobby.IsCloseState());
            Assert.Null(MonoSingleton<MyUserData>.instance.srvData);

            // The lobby's keep-alive (every 55 s) ended with the socket: nothing reconnects the old session.
            PlayerLoop.RealTime = false;
            PlayerLoop.RunFrames(60 * 30);
            Assert.True(Lobby.IsNullWebSocket());
        }

        // The lobby scene's UI as far as a popup needs it: the page manager with the dim background, and the common pop-up.
        static GameObject Popup_Common0()
        {
            Resources.Assets["Black_"] = new GameObject("Black_", typeof(UISprite));
            var pages = PageManager.Instance;
            Resources.Assets.Remove("Black_");
            return Harness.CommonPopup();
        }
    }
}
