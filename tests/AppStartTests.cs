using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using DLL_Common.Constraints;
using DLL_Common.Enums;
using DLL_Common.Protocol;
using DLL_Common.Protocol.Auth;
using DLL_Common.VersionControls;
using DLL_DataTables.Shops;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using SystemLanguage = DLL_Common.Enums.SystemLanguage;

namespace Tests
{
    // The auth server as the title reaches it: every POST gets Reply (Base64 JSON) with Status; the last request is kept.
    sealed class AuthReplies : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly string Url;
        public object Reply;
        public int Status = 200;
        public string LastPath, LastBody;

        public AuthReplies()
        {
            Url = "http://127.0.0.1:" + Harness.FreePort() + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            try
            {
                while (true)
                {
                    var c = listener.GetContext();
                    using (var reader = new StreamReader(c.Request.InputStream)) LastBody = Base64Hepler.Decoding(reader.ReadToEnd());
                    LastPath = c.Request.Url.AbsolutePath;
                    var bytes = Encoding.UTF8.GetBytes(Base64Hepler.Encoding(JsonConvert.SerializeObject(Reply)));
                    c.Response.StatusCode = Status;
                    c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    c.Response.Close();
                }
            }
            catch (Exception) { }   // the listener was closed
        }

        public void Dispose() { listener.Close(); }
    }

    // The title's start, from the GameManager to the login, on the stand-ins.
    [Collection("Client")]
    public class AppStartTests : IDisposable
    {
        readonly TempPrefs prefs = new TempPrefs();

        public void Dispose()
        {
            MonoSingleton<GameManager>.instance.RootRedirectURL = string.Empty;
            prefs.Dispose();
        }

        static MessageManager Messages { get { return MonoSingleton<MessageManager>.instance; } }

        static int First(IEnumerator<int> _result)
        {
            Assert.True(_result.MoveNext());
            return _result.Current;
        }

        // The title's TitleManager makes the GameManager, which loads the system captions in the player's
        // language; the rest of Awake needs the title layout (not written) and stops there.
        [Fact]
        public void TitleAwakeBootsTheGameManagerWithCaptionsInThePlayersLanguage()
        {
            PlayerPrefs.SetInt("PD_Language", (int)SystemLanguage.Korean);
            var title = new GameObject("TitleManager");
            try
            {
                title.AddComponent<TitleManager>();

                Assert.NotNull(UnityEngine.Object.FindObjectOfType<GameManager>());
                Assert.Equal("상점", Util.GetCaption("caption_all_101"));
                Assert.Equal("no_such_caption", Util.GetCaption("no_such_caption"));
                Assert.Equal("1분 5초", Util.GetStringTimerUnit(65));
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(title);
                MonoSingleton<MyUserData>.instance.language = SystemLanguage.English;
                MonoSingleton<GameManager>.instance.Init();
            }
        }

        // German is one of Unity's languages whose caption column does not ship.
        [Fact]
        public void UnsupportedLanguageIsForcedToEnglish()
        {
            PlayerPrefs.SetInt("PD_Language", (int)UnityEngine.SystemLanguage.German);

            MonoSingleton<GameManager>.instance.Init();

            Assert.Equal(SystemLanguage.English, MonoSingleton<MyUserData>.instance.language);
            Assert.Equal((int)SystemLanguage.English, PlayerPrefs.GetInt("PD_Language"));
            Assert.Equal("Shop", Util.GetCaption("caption_all_101"));
        }

        // CheckStatus posts the client's os, market and version; rt 0 with a redirect sends the login there.
        [Fact]
        public void CheckStatusSendsTheVersionAndTakesTheRedirect()
        {
            var game = MonoSingleton<GameManager>.instance;
            using (var auth = new AuthReplies())
            {
                auth.Reply = new Response_CheckServiceStatus { redirection_auth_url = "http://127.0.0.1:9/", cdnurlfull = "http://127.0.0.1:9/cdn/" };

                Assert.Equal(0, First(Messages.CheckStatus(auth.Url)));

                var request = JsonConvert.DeserializeObject<Request_CheckServiceStatus>(auth.LastBody);
                Assert.Equal("/CheckStatus", auth.LastPath);
                Assert.Equal(1, request.os);
                Assert.Equal(1, request.mkt);
                Assert.Equal(Application.version, request.ai_ver);
                Assert.Equal("http://127.0.0.1:9/", game.RootRedirectURL);
                Assert.Equal("http://127.0.0.1:9/cdn/AssetFileList.json", game.CDN_URL);
            }
        }

        // Any other rt (15000002 update, 47 maintenance, 2 retry) goes to the title as it came, the CDN left as it was;
        // a failed answer gives 2 (the retry popup), a server that can't be reached 1 (the error popup).
        [Fact]
        public void CheckStatusHandsOnTheServersRtAndItsFailures()
        {
            var game = MonoSingleton<GameManager>.instance;
            game.CDN_URL = "kept";
            var auth = new AuthReplies();
            using (auth)
            {
                auth.Reply = new Response_CheckServiceStatus { rt = 47, mt_remainsec = 600, cdnurlfull = "http://127.0.0.1:9/" };
                Assert.Equal(47, First(Messages.CheckStatus(auth.Url)));
                Assert.Equal(600, Messages.mt_remainsec);
                Assert.Equal("kept", game.CDN_URL);

                auth.Status = 500;
                Assert.Equal((int)ErrorCode.HttpException, First(Messages.CheckStatus(auth.Url)));
            }
            Assert.Equal((int)ErrorCode.Unknown, First(Messages.CheckStatus(auth.Url)));
        }

        // A first start on a phone asks Google Play, which answers not signed in, so a guest credential is
        // made and kept as Base64 JSON under pd_guid; the next start keeps it.
        [Fact]
        public void FirstStartFallsBackToAGuestCredential()
        {
            var guid = SDKManager.Instance.CreateGUID();
            Assert.True(PlayerLoop.RunUntil(() => !guid.MoveNext(), 30));

            var stored = Encoding.UTF8.GetString(Convert.FromBase64String(PlayerPrefs.GetString("pd_guid")));
            var credential = JsonConvert.DeserializeObject<Credential>(stored);
            Assert.Equal(CDType.Guest, credential.cdtype);
            Assert.False(credential.connected);
            Guid.Parse(credential.guid);

            guid = SDKManager.Instance.CreateGUID();
            Assert.True(PlayerLoop.RunUntil(() => !guid.MoveNext(), 30));
            Assert.Equal(credential.guid, MonoSingleton<MyUserData>.instance.GetGUID());
        }

        // A pd_guid that doesn't decode (an old format) clears the saved data and reloads the title.
        [Fact]
        public void UndecodableCredentialClearsThePrefsAndReloadsTheTitle()
        {
            PlayerPrefs.SetString("pd_guid", "not base64");
            PlayerPrefs.SetInt("DeckID", 3);
            string loaded = null;
            UnityEngine.Events.UnityAction<Scene, LoadSceneMode> onLoaded = (s, m) => loaded = s.name;
            SceneManager.sceneLoaded += onLoaded;
            try
            {
                Assert.Null(MonoSingleton<MyUserData>.instance.GetGUID());

                Assert.Equal(string.Empty, PlayerPrefs.GetString("pd_guid"));
                Assert.Equal(1, PlayerPrefs.GetInt("DeckID"));
                Assert.True(PlayerLoop.RunUntil(() => loaded == "title", 30));
            }
            finally
            {
                SceneManager.sceneLoaded -= onLoaded;
            }
        }

        // The shipped CDN folder through the stand-in's WWW and AssetBundle, as the title downloads
        // it; every table loads, and a caption and a constraint come out as the files say.
        [Fact]
        public void ConfigDataLoadsEveryTableFromTheShippedCdn()
        {
            var constraints = typeof(CommonConstraints).GetFields().Concat(typeof(GameRoomConstraints).GetFields()).ToArray();
            var before = constraints.Select(f => f.GetValue(null)).ToArray();
            PlayerLoop.RealTime = true;   // the files come on WWW's own thread
            try
            {
                var list = new WWW(Path.Combine(Harness.Cdn, "AssetFileList.json"));
                Assert.True(PlayerLoop.RunUntil(() => list.isDone, 150));
                var info = JsonConvert.DeserializeObject<AssetFileListContext>(list.text).assetbundles[0];

                Harness.LoadTables(Path.Combine(Harness.Cdn, info.uri), info.version, info.assetname);

                foreach (var table in typeof(ConfigData).GetFields().Where(f => f.Name.StartsWith("the")))
                    Assert.True(table.GetValue(null) != null, table.Name);
                Assert.Equal("Calm Sea", ConfigData.theDicCaption["bb_n_01"]);
                Assert.Equal(500, typeof(CommonConstraints).GetField("BaseValue_InGameGold").GetValue(null));
            }
            finally
            {
                PlayerLoop.RealTime = false;
                for (int i = 0; i < constraints.Length; i++) constraints[i].SetValue(null, before[i]);
            }
        }

        // On a phone the store connects and lists the shop's products without a price (billing answers
        // nothing paid), and the title goes on once CompleteBillingInfo comes.
        [Fact]
        public void InAppBillingSetupCompletesWithoutPrices()
        {
            ConfigData.theShop_StableProductsDataTable = new Shop_StableProductsDataTable();
            ConfigData.theShop_StableProductsDataTable.iapcode_list.Add(new StableIAPCode { ProductId_google = "gem_pack_1" });
            var sdk = SDKManager.Instance;
            sdk.localizedPrice.Clear();

            sdk.Set_IAP_Info();

            Assert.True(PlayerLoop.RunUntil(() => sdk.CompleteBillingInfo, 10));
            Assert.True(SDKManager.SuccessShopInfo);
            Assert.Equal(string.Empty, sdk.GetLocalizedPrice(ConfigData.theShop_StableProductsDataTable.iapcode_list[0]));
        }

        // The guest's LogIn request as the auth server gets it, and the lobby address taken from lb_cntif.
        [Fact]
        public void GuestLogInSendsTheCredentialAndTakesTheLobbyAddress()
        {
            var guid = Guid.NewGuid().ToString();
            MonoSingleton<MyUserData>.instance.SetCredential(guid, CDType.Guest, false);
            MonoSingleton<MyUserData>.instance.language = SystemLanguage.English;
            MonoSingleton<GameManager>.instance.CountryCode = "none";
            Messages.lobbyuri = string.Empty;
            using (var auth = new AuthReplies())
            {
                auth.Reply = new LogInResponse { uId = 7, sKey = "key", lb_cntif = "HOSTPORT\uFF20127.0.0.1:9100" };

                Messages.ServerLogin(auth.Url, string.Empty);

                var request = JsonConvert.DeserializeObject<LogInRequest>(auth.LastBody);
                Assert.Equal("/LogIn", auth.LastPath);
                Assert.Equal((int)CDType.Guest, request.CD_Type);
                Assert.Equal(guid, JsonConvert.DeserializeObject<Credential_Guest>(request.CD_Data).acut);
                Assert.Equal("English", request.lang);
                Assert.Equal((int)MarketType.AiStore_PRE, request.mkt);
                Assert.Equal("none", request.cont);
                Assert.Equal(MessageManager.Login_State.success, Messages.login_state);
                Assert.Equal("127.0.0.1:9100", Messages.lobbyuri);
                Assert.Equal("key", Messages.guestLogInResponse.sKey);
            }
        }

        // A refused login (rt != 0) blocks the title; an auth server that can't be reached fails (the retry popup).
        [Fact]
        public void RefusedLogInIsBlockedAndAnUnreachableOneFails()
        {
            MonoSingleton<MyUserData>.instance.SetCredential(Guid.NewGuid().ToString(), CDType.Guest, false);
            var auth = new AuthReplies();
            using (auth)
            {
                auth.Reply = new LogInResponse { rt = 5 };
                Messages.ServerLogin(auth.Url, string.Empty);
                Assert.Equal(MessageManager.Login_State.blocked, Messages.login_state);
            }
            Messages.ServerLogin(auth.Url, string.Empty);
            Assert.Equal(MessageManager.Login_State.fail, Messages.login_state);
        }
    }
}
