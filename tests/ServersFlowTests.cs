using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    // The servers' stand-in (stubs/Servers, built with the solution) on a free port of 127.0.0.1.
    public class ServersFixture : IDisposable
    {
        public readonly int Port;
        public readonly string Url;
        readonly Process server;

        public ServersFixture()
        {
            Port = Harness.FreePort();
            Url = "http://127.0.0.1:" + Port + "/";
            var dll = Harness.InRepo("stubs", "Servers", "bin", "Debug", "net10.0", "Servers.dll");
            var start = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + Port)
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

    // Jobs 14, 16, 18-20, 22, 36 and 37 through the client's own classes against the servers' stand-in.
    [Collection("Client")]
    public class ServersFlowTests : IClassFixture<ServersFixture>, IDisposable
    {
        readonly ServersFixture servers;

        public ServersFlowTests(ServersFixture _servers)
        {
            servers = _servers;
            PlayerPrefs.File = Path.GetTempFileName();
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
        public void CheckStatusGivesTheCdnAndLogInTheLobbySocket()
        {
            var status = Messages.CheckStatus(servers.Url);
            Assert.True(status.MoveNext());
            Assert.Equal(0, status.Current);
            Assert.Equal(servers.Url + "cdn/AssetFileList.json", MonoSingleton<GameManager>.instance.CDN_URL);

            MonoSingleton<MyUserData>.instance.SetCredential(Guid.NewGuid().ToString(), CDType.Guest, false);
            Messages.ServerLogin(servers.Url, string.Empty);

            Assert.Equal(MessageManager.Login_State.success, Messages.login_state);
            Assert.Equal("127.0.0.1:" + servers.Port, Messages.lobbyuri);
            Assert.False(string.IsNullOrEmpty(Messages.guestLogInResponse.sKey));
        }

        [Fact]
        public void CdnBundleLoadsTheShippedTables()
        {
            Messages.CheckStatus(servers.Url).MoveNext();
            var list = new WWW(MonoSingleton<GameManager>.instance.CDN_URL);
            Assert.True(PlayerLoop.RunUntil(() => list.isDone, 300));
            var info = Newtonsoft.Json.JsonConvert.DeserializeObject<DLL_Common.VersionControls.AssetFileListContext>(list.text).assetbundles[0];

            Harness.LoadTables(info.uri, info.version, info.assetname);

            Assert.NotNull(ConfigData.theCaptainCardDataTable.card_list.Find(p => p.cidx == 1001));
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

        [Fact]
        public void ShopEnterIsAnsweredIntoTheShop()
        {
            LogInAndEnterLobby();
            MonoSingleton<MyUserData>.instance.srvShop = null;

            WebSocketStateLobby.Instance.Request_Shop_Enter();

            Assert.True(PlayerLoop.RunUntil(() => MonoSingleton<MyUserData>.instance.srvShop != null, 300));
            Assert.Equal(0, MonoSingleton<MyUserData>.instance.srvShop.rt);
        }

        [Fact]
        public void GameMatchFindIsFollowedByTheGameRoomSocket()
        {
            LogInAndEnterLobby();

            WebSocketStateLobby.Instance.AskFindGame(GameMode.Normal);

            Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "main", 300));
            Assert.Equal("127.0.0.1:" + servers.Port, MonoSingleton<WebSocketGameManager>.instance.gamematch.rCntIf);
            Assert.Same(WebSocketStateGame.Instance, Lobby.state);
            MonoSingleton<WebSocketGameManager>.instance.Disconnect();
        }

        // A stale session key gets rt 3, whose popup tells of the expired session; the player's OK on it takes the
        // client back to the title.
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
