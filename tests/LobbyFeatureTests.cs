using System;
using System.Collections.Generic;
using System.Linq;
using DLL_Common.Adventure;
using DLL_Common.Attendance;
using DLL_Common.Constraints;
using DLL_Common.Enums;
using DLL_Common.Protocol.Auth;
using DLL_Common.Protocol.Lobby;
using DLL_Common.UserAssets;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The lobby features, through WebSocketStateLobby and its pages, over a lobby socket on 127.0.0.1
    // whose other end records what the client sends and pushes the server's frames.
    [Collection("Client")]
    public class LobbyFeatureTests : IDisposable
    {
        static readonly WireEnd wire = new WireEnd();
        static MyUserData User { get { return MonoSingleton<MyUserData>.instance; } }
        static WebSocketManager Lobby { get { return MonoSingleton<WebSocketManager>.instance; } }
        readonly TempPrefs prefs = new TempPrefs();

        // A checked-in player (uid 7) in the lobby scene, whose lobby socket is open and in the lobby state.
        public LobbyFeatureTests()
        {
            PlayerLoop.RealTime = true;
            // An earlier test may have left another scene active, whose pages differ (the notice is Ingame_notice in main).
            UnityEngine.SceneManagement.SceneManager.LoadScene("lobby");
            var data = Harness.CheckedIn();
            data.accPrimeIf.nick = "seven";
            data.BCC = new BonusChestsCabinet();
            User.srvDicProfile.Clear();
            User.srvAdventure = null;
            User.srvRoadmap = null;
            User.srvLeaderBoard_Bounty = User.srvLeaderBoard_League = User.srvLeaderBoard_KOWins = null;
            User.srvLeaderBoard_StraightWins = User.srvLeaderBoard_BossKill = null;

            Lobby.Disconnect();
            wire.Clear();
            Lobby.Connect(wire.Url);
            wire.Await<Request_CheckIn>(LobbyProtocolType.Request_CheckIn);
            Lobby.state = WebSocketStateLobby.Instance;
            wire.Clear();
        }

        public void Dispose()
        {
            var lobbyManager = UnityEngine.Object.FindObjectOfType<LobbyManager>();
            if (lobbyManager != null) UnityEngine.Object.DestroyImmediate(lobbyManager.gameObject);
            GameManager.GameMode = GameMode.Normal;
            Lobby.Disconnect();
            PlayerLoop.RealTime = false;
            prefs.Dispose();
        }

        // The server pushes a frame; the client's loop hands it to the state until the condition holds.
        static void Receive(LobbyProtocolType type, object message, Func<bool> until)
        {
            wire.Push(type, message);
            Assert.True(PlayerLoop.RunUntil(until, 300));
        }

        // Both ends keep frame order: once a marker sent after them has arrived, so has every request sent before.
        static void SyncSent()
        {
            Lobby.SendBinData((int)LobbyProtocolType.Request_KeepAlive, new Request_KeepAlive { uid = 99 });
            Assert.True(PlayerLoop.RunUntil(() => wire.Sent<Request_KeepAlive>(LobbyProtocolType.Request_KeepAlive).Any(k => k.uid == 99), 300));
        }

        // Likewise for the server's frames: a marker reply (the push setting flipped) is handled after all before it.
        static void SyncReceived()
        {
            int flipped = 1 - User.srvData.accPrimeIf.isRecvPush;
            Receive(LobbyProtocolType.Response_SetRemotePush, new Response_SetRemotePush { isRecv = flipped == 1 },
                () => User.srvData.accPrimeIf.isRecvPush == flipped);
        }

        // A script on a page that keeps what the page is handed by SendMessage("SetPageData" or "Recv_Error", ...).
        class PageData : MonoBehaviour
        {
            public readonly List<object> Got = new List<object>();
            void SetPageData(object data) { Got.Add(data); }
            void Recv_Error(int rt) { Got.Add(rt); }
        }

        static PageData Spy<T>(string name) where T : PageController
        {
            return Harness.Page<T>(name).AddComponent<PageData>();
        }

        // The own profile is asked for once, cached by uid, and shown from the cache while fresh.
        [Fact]
        public void ProfileIsRequestedAndCachedByUid()
        {
            Harness.Page<PageController_Lobby_Popup_Profile>("Popup_Profile");

            LobbyManager.Instance.Profile();

            var req = wire.Await<Request_LeaderBoards_GetPlayerRankGameProfile>(LobbyProtocolType.Request_LeaderBoards_GetPlayerRankGameProfile).Single();
            Assert.Equal(7, req.destuid);
            Assert.Equal("key7", req.sKey);
            var res = new Response_LeaderBoards_GetPlayerRankGameProfile { destuid = 7 };
            res.summary.nick = "seven";
            Receive(LobbyProtocolType.Response_LeaderBoards_GetPlayerRankGameProfile, res, () => User.srvDicProfile.ContainsKey(7));

            wire.Clear();
            WebSocketStateLobby.Instance.Request_LeaderBoards_GetPlayerRankGameProfile(7);
            SyncSent();
            Assert.Empty(wire.Sent<Request_LeaderBoards_GetPlayerRankGameProfile>(LobbyProtocolType.Request_LeaderBoards_GetPlayerRankGameProfile));
        }

        // Each board tab is fetched once and shown from its cache while younger than Profile_Refresh_Time;
        // a nickname change renames the player, uses up the change and drops every board so that they refetch.
        [Fact]
        public void LeaderboardTabsCacheUntilStaleAndNicknameChangeDropsThem()
        {
            Harness.Page<PageController_Lobby_Popup_Leaderboard>("Popup_Leaderboard");
            Harness.Page<PageController_Lobby_Popup_Profile>("Popup_Profile");
            var lobby = WebSocketStateLobby.Instance;

            lobby.Request_LeaderBoards_TopList(LeaderBoardTabType.League);
            Assert.Equal(LeaderBoardTabType.League, wire.Await<Request_LeaderBoards_TopList>(LobbyProtocolType.Request_LeaderBoards_TopList).Single().tab);
            Receive(LobbyProtocolType.Response_LeaderBoards_TopList, new Response_LeaderBoards_TopList { tab = LeaderBoardTabType.League },
                () => User.srvLeaderBoard_League != null);
            Assert.Null(User.srvLeaderBoard_Bounty);

            wire.Clear();
            lobby.Request_LeaderBoards_TopList(LeaderBoardTabType.League);
            lobby.Request_LeaderBoards_TopList(LeaderBoardTabType.BTPT);
            Assert.Equal(LeaderBoardTabType.BTPT, wire.Await<Request_LeaderBoards_TopList>(LobbyProtocolType.Request_LeaderBoards_TopList).Single().tab);

            wire.Clear();
            User.srvLeaderBoard_League.time -= CommonConstraints.Profile_Refresh_Time;
            lobby.Request_LeaderBoards_TopList(LeaderBoardTabType.League);
            Assert.Single(wire.Await<Request_LeaderBoards_TopList>(LobbyProtocolType.Request_LeaderBoards_TopList));

            User.srvData.accPrimeIf.nick_chg = 1;
            User.srvDicProfile[7] = new Profile { destuid = 7 };
            lobby.Request_Nickname_Change("eight");
            Assert.Equal("eight", wire.Await<Request_Nickname_Change>(LobbyProtocolType.Request_Nickname_Change).Single().nickname);
            Receive(LobbyProtocolType.Response_Nickname_Change, new Response_Nickname_Change { nickname = "eight" },
                () => User.srvData.accPrimeIf.nick == "eight");
            Assert.Equal(0, User.srvData.accPrimeIf.nick_chg);
            Assert.Equal("eight", User.srvDicProfile[7].summary.nick);
            Assert.Null(User.srvLeaderBoard_League);
        }

        // Opening the mailbox asks for the list; taking one mail sends its id, and the reply's rewards land in
        // the wallet.
        [Fact]
        public void MailboxListsAndTakesAMail()
        {
            Harness.Page<PageController_Lobby_Popup_Mailbox>("Popup_Mailbox");

            LobbyManager.Instance.Mailbox();
            Assert.Single(wire.Await<Request_MailBox_List>(LobbyProtocolType.Request_MailBox_List));

            WebSocketStateLobby.Instance.Request_MailBox_TakeItems(new List<MailID> { new MailID { ridx = 31 } });
            Assert.Equal(31, wire.Await<Request_MailBox_TakeItems>(LobbyProtocolType.Request_MailBox_TakeItems).Single().takeids.Single().ridx);
            var res = new Response_MailBox_TakeItems();
            res.takeids.Add(new MailID { ridx = 31 });
            res.assetsUpdates.fcPack.GOLD = new FinanceAsset { free_cur = 1500 };
            Receive(LobbyProtocolType.Response_MailBox_TakeItems, res, () => User.srvData.fcPack.GOLD != null);

            Assert.Equal(1500, User.srvData.fcPack.GOLD.Currency);
        }

        // The adventure list is fetched once and then shown from its cache until a time-limited task has run
        // out; a claim sends its category, quest and mail ids.
        [Fact]
        public void AdventureListCachesUntilATimeLimitedTaskRunsOut()
        {
            Harness.Page<PageController_Lobby_Popup_Adventure>("Popup_Adventure");
            var lobby = WebSocketStateLobby.Instance;

            lobby.Request_Adventure_GetList();
            Assert.Single(wire.Await<Request_Adventure_GetList>(LobbyProtocolType.Request_Adventure_GetList));
            var list = new Response_Adventure_GetList();
            list.adventure_list.Add(new PerformAdventureTaskCli { category = AdventureCategory.TIMELIMITED, remainSec = 60 });
            Receive(LobbyProtocolType.Response_Adventure_GetList, list, () => User.srvAdventure != null);

            wire.Clear();
            lobby.Request_Adventure_GetList();
            SyncSent();
            Assert.Empty(wire.Sent<Request_Adventure_GetList>(LobbyProtocolType.Request_Adventure_GetList));
            User.srvAdventure.time -= 120;
            lobby.Request_Adventure_GetList();
            Assert.Single(wire.Await<Request_Adventure_GetList>(LobbyProtocolType.Request_Adventure_GetList));

            lobby.Request_Adventure_TakeReward(AdventureCategory.DAILY, 11, 0);
            var take = wire.Await<Request_Adventure_TakeReward>(LobbyProtocolType.Request_Adventure_TakeReward).Single();
            Assert.Equal(AdventureCategory.DAILY, take.category);
            Assert.Equal(11, take.qidx);
        }

        // A quest found or first done drops the cached list and opens the daily quest's pop-up with the task.
        [Fact]
        public void QuestDoneNoticeDropsTheListAndOpensItsPopup()
        {
            User.srvAdventure = new Adventure();
            var today = Spy<PageController_Lobby_Popup_Adventure_Today>("Popup_Adventure_Today");
            var notice = new Notice_Adventure_FoundAndFirstDone();
            notice.poup_list.Add(new PerformAdventureTaskCli { category = AdventureCategory.DAILY, curqidx = 12 });

            Receive(LobbyProtocolType.Notice_Adventure_FoundAndFirstDone, notice, () => User.srvAdventure == null);

            Assert.True(today.gameObject.activeSelf);
            Assert.Equal(12, ((PerformAdventureTaskCli)today.Got.Single()).curqidx);
        }

        // The road map page asks for the taken rewards on open; a claimed reward is added once to both lists.
        [Fact]
        public void RoadMapListsAndTakesARewardOnce()
        {
            Harness.Page<PageController_Lobby_Popup_Battleboard_Loadmap>("Popup_Battleboard_Loadmap");
            User.srvData.roadmap_list.Add(2);

            PageManager.Instance.OpenPage("Popup_Battleboard_Loadmap", string.Empty);
            Assert.Single(wire.Await<Request_RoadMap_List>(LobbyProtocolType.Request_RoadMap_List));
            var list = new Response_RoadMap_List();
            list.roadmap_list.Add(2);
            Receive(LobbyProtocolType.Response_RoadMap_List, list, () => User.srvRoadmap != null);

            WebSocketStateLobby.Instance.Request_RoadMap_TakeReward(1, 3);
            var take = wire.Await<Request_RoadMap_TakeReward>(LobbyProtocolType.Request_RoadMap_TakeReward).Single();
            Assert.Equal(1, take.bbid);
            Assert.Equal(3, take.roadmapidx);
            foreach (var idx in new[] { 3, 2 })
                wire.Push(LobbyProtocolType.Response_RoadMap_TakeReward, new Response_RoadMap_TakeReward { roadmapidx = idx });
            SyncReceived();

            Assert.Equal(new[] { 2, 3 }, User.srvRoadmap);
            Assert.Equal(new[] { 2, 3 }, User.srvData.roadmap_list);
        }

        // The server's attendance notice opens the daily reward board with it; the lobby's daily button asks
        // for the list and the board opens with the reply.
        [Fact]
        public void AttendanceOpensTheDailyRewardBoard()
        {
            var board = Spy<PageController_Lobby_Popup_DailyReward>("Popup_DailyReward");
            Receive(LobbyProtocolType.Notice_CheckAttendance, new Notice_CheckAttendance { day = 3, list = new List<AttendanceInfo>() },
                () => board.Got.Count > 0);
            Assert.Equal(3, ((Notice_CheckAttendance)board.Got.Single()).day);

            WebSocketStateLobby.Instance.Request_Attendance_GetList();
            Assert.Single(wire.Await<Request_Attendance_GetList>(LobbyProtocolType.Request_Attendance_GetList));
            Receive(LobbyProtocolType.Response_Attendance_GetList, new Response_Attendance_GetList { day = 3, list = new List<AttendanceInfo>() },
                () => board.Got.Count > 1);
            Assert.IsType<Response_Attendance_GetList>(board.Got[1]);
        }

        // An ad reward asked for in the lobby and answered once a game has started is taken by the game state:
        // the wallet and the chests that the update carries are filled, and every ad timer restarts from now.
        [Fact]
        public void AdRewardAnsweredInAGameFillsTheWalletAndRestampsTheAdTimers()
        {
            Harness.Page<PageController_Ingame_GameOver>("Popup_GameOver");

            WebSocketStateLobby.Instance.Request_ViewAd_Take(ViewAdType.FreeGem);
            Assert.Equal(ViewAdType.FreeGem, wire.Await<Request_ViewAd_Take>(LobbyProtocolType.Request_ViewAd_Take).Single().view_type);
            Lobby.state = WebSocketStateGame.Instance;
            var res = new Response_ViewAd_Take { view_type = ViewAdType.FreeGem };
            res.assetsUpdates.fcPack.GEM = new FinanceAsset { free_cur = 25 };
            res.viewad_list.Add(new ViewAdInfo { type = ViewAdType.FreeGem, remaincnt = 2, timesec = -1 });
            var freeChests = User.srvData.BCC.freeBC = new FreeBonusChests();
            res.assetsUpdates.BCC = new BonusChestsCabinet { gpBC = new GamePointBonusChests() };
            Receive(LobbyProtocolType.Response_ViewAd_Take, res, () => User.srvData.viewad_list.Count > 0);

            Assert.Equal(25, User.srvData.fcPack.GEM.Currency);
            Assert.Same(freeChests, User.srvData.BCC.freeBC);
            Assert.NotNull(User.srvData.BCC.gpBC);
            Assert.Equal(2, User.srvData.viewad_list.Single().remaincnt);
            Assert.True(User.srvData.viewad_list.Single().timesec >= 0);
        }

        // The ad gate: on a phone a chest is opened by ad only when the ad reports it was watched; an ad not
        // shown asks for no reward and says so.
        [Fact]
        public void ChestByAdAsksForTheRewardOnlyAfterAWatchedAd()
        {
            Harness.Page<PageController_Lobby_Loading_AD>("Loading_AD");
            var common = Spy<PageController_Lobby_Popup_Common0>("Popup_Common0");
            Harness.Page<PageController_Lobby_Popup_Gacha>("Popup_Gacha");
            try
            {
                MonoSingleton<ADManager>.instance.Init(null);

                LobbyManager.Instance.OnClickADYesNo_OpenChestKo(true);
                Assert.True(PlayerLoop.RunUntil(() => common.gameObject.activeSelf, 300));
                SyncSent();
                Assert.Empty(wire.Sent<Request_ViewAd_Take>(LobbyProtocolType.Request_ViewAd_Take));

                UnityEngine.Advertisements.Advertisement.result = UnityEngine.Advertisements.ShowResult.Finished;
                LobbyManager.Instance.OnClickADYesNo_OpenChestKo(true);
                Assert.Equal(ViewAdType.OpenChestKo, wire.Await<Request_ViewAd_Take>(LobbyProtocolType.Request_ViewAd_Take).Single().view_type);
            }
            finally
            {
                UnityEngine.Advertisements.Advertisement.result = UnityEngine.Advertisements.ShowResult.Failed;
            }
        }

        // The push toggle is set on the server, and the reply's setting is what the player keeps.
        [Fact]
        public void PushToggleIsKeptAsTheServerAnswers()
        {
            Harness.Page<PageController_Lobby_Popup_Option>("Popup_Option");
            User.srvData.accPrimeIf.isRecvPush = 1;

            WebSocketStateLobby.Instance.Request_SetRemotePush(false);
            Assert.False(wire.Await<Request_SetRemotePush>(LobbyProtocolType.Request_SetRemotePush).Single().isRecv);
            Receive(LobbyProtocolType.Response_SetRemotePush, new Response_SetRemotePush { isRecv = false },
                () => User.srvData.accPrimeIf.isRecvPush == 0);
        }

        // Device transfer: each answer reaches its caller once; the entered code is confirmed only on success.
        [Fact]
        public void LinkDeviceAnswersReachTheirCallerOnce()
        {
            var lobby = WebSocketStateLobby.Instance;
            var got = new List<string>();
            lobby.Request_LinkDevice_GetCode((code, sec) => got.Add(code + "/" + sec));
            Assert.Single(wire.Await<Request_LinkDevice_GetCode>(LobbyProtocolType.Request_LinkDevice_GetCode));
            foreach (var code in new[] { "123456789012", "999999999999" })
                wire.Push(LobbyProtocolType.Response_LinkDevice_GetCode, new Response_LinkDevice_GetCode { code = code, remainsec = 300 });
            SyncReceived();
            Assert.Equal(new[] { "123456789012/300" }, got);

            lobby.Request_LinkDevice_CheckCode("123456789012", (nick, rt) => got.Add(nick + "/" + rt));
            Assert.Equal("123456789012", wire.Await<Request_LinkDevice_CheckCode>(LobbyProtocolType.Request_LinkDevice_CheckCode).Single().code);
            Receive(LobbyProtocolType.Response_LinkDevice_CheckCode, new Response_LinkDevice_CheckCode { nickname = "old", rt = 63 }, () => got.Count > 1);
            Assert.Equal("old/63", got[1]);

            lobby.Request_LinkDevice_EnterCode("123456789012", () => got.Add("entered"));
            wire.Push(LobbyProtocolType.Response_LinkDevice_EnterCode, new Response_LinkDevice_EnterCode { rt = 63 });
            SyncReceived();
            Assert.Equal(2, got.Count);
            Receive(LobbyProtocolType.Response_LinkDevice_EnterCode, new Response_LinkDevice_EnterCode { rt = ResultCode.SUCCESS }, () => got.Count > 2);
        }

        // The title tutorial's last page asks for the tutorial match.
        [Fact]
        public void TitleTutorialAsksForTheTutorialMatch()
        {
            Lobby.state = WebSocketStateOpen.Instance;

            WebSocketStateOpen.Instance.AskFindGame();

            Assert.Equal((int)GameMode.TUTORIAL, wire.Await<Request_GameMatch_Find>(LobbyProtocolType.Request_GameMatch_Find).Single().rMD);
            Assert.Equal(GameMode.TUTORIAL, GameManager.GameMode);
        }

        // The guide's reward (claimed when the lobby's reward pop-up closes) and the guide skip both open the
        // chest pop-up for the reward box; the skip sends the first step not yet done, the deck tutorial its own step.
        [Fact]
        public void GuideRewardAndSkipOpenTheChestPopup()
        {
            var chest = Harness.Page<PageController_Lobby_Popup_Gacha_Open>("Popup_Gacha_Open");
            foreach (var step in new[] { 1, 2, 3 })
                User.srvData.guide_list.Add(new GuideModeInfo { guide_step = step, bDone = step == 1 });
            var lobby = WebSocketStateLobby.Instance;

            lobby.Request_GuideMode_TakeReward((int)GuideModeType.guide_mode_recruit_crew_2);
            Assert.Equal(5, wire.Await<Request_GuideMode_TakeReward>(LobbyProtocolType.Request_GuideMode_TakeReward).Single().step);
            Assert.True(chest.activeSelf);
            PageManager.Instance.ClosePage("Popup_Gacha_Open");

            lobby.Request_GuideMode_Skip();
            Assert.Equal(2, wire.Await<Request_GuideMode_Skip>(LobbyProtocolType.Request_GuideMode_Skip).Single().step);
            Assert.True(chest.activeSelf);
            PageManager.Instance.ClosePage("Popup_Gacha_Open");

            lobby.Request_Complete_LB_Tutorial(4);
            Assert.Equal(4, wire.Await<Request_Complete_LB_Tutorial>(LobbyProtocolType.Request_Complete_LB_Tutorial).Single().tuto_step);
            Assert.False(chest.activeSelf);
        }

        // A league or battle board promotion kept from the last game shows its pop-up once.
        [Fact]
        public void PromotionPopupsShowOnce()
        {
            Harness.Page<PageController_Lobby_Popup_League_Up>("Popup_League_Up");
            Harness.Page<PageController_Lobby_Popup_LeagueStart>("Popup_LeagueStart");
            Harness.Page<PageController_Lobby_Popup_Battleboard_Up>("Popup_Battleboard_Up");

            foreach (var page in new[] { "Popup_League_Up", "Popup_LeagueStart" })
            {
                User.clupgrade = 3;
                PageManager.Instance.OpenPage(page, string.Empty);
                Assert.Equal(0, User.clupgrade);
            }
            User.bbupgrade = 2;
            PageManager.Instance.OpenPage("Popup_Battleboard_Up", string.Empty);
            Assert.Equal(0, User.bbupgrade);
        }

        // A helper page gives back on close the slots it took, and calls the close callback it was opened with;
        // a quest button lifted for the tutorial goes back to its own depth.
        [Fact]
        public void HelperPagesAndLiftedButtonsGoBackAsTheyWere()
        {
            Harness.Page<PageController>("PageCharacterInGame");
            int count = PageManager.Instance.pageCount;
            bool closed = false;
            PageManager.Instance.OpenCharacterIngamePage("hello", () => closed = true);
            PageManager.Instance.ClosePage("PageCharacterInGame");
            Assert.Equal(count, PageManager.Instance.pageCount);
            Assert.True(closed);

            var quest = Harness.Page<PageController>("Lobby_Quest");
            var button = new GameObject("Button_Take", typeof(UISprite));
            button.transform.parent = new GameObject("quest_0").transform;
            button.transform.parent.parent = quest.transform;
            quest.SetActive(true);
            button.GetComponent<UISprite>().depth = 5;
            PageManager.Instance.AddQuestListTakeRewardButtonDepth("Button_Take", 2);
            Assert.Equal(205, button.GetComponent<UISprite>().depth);
            PageManager.Instance.BackQuestListTakeRewardButtonDepth("Button_Take", 2);
            Assert.Equal(5, button.GetComponent<UISprite>().depth);
        }

        // The last league season's result opens the league pop-up with it.
        [Fact]
        public void LastLeagueSeasonOpensTheLeaguePopup()
        {
            var league = Spy<PageController_Lobby_Popup_LeagueStartEnd>("Popup_LeagueStartEnd");

            Receive(LobbyProtocolType.Notice_LastLeagueSeasonInfo, new Notice_LastLeagueSeasonInfo { season_cnt = 4, lg_grade = 2 },
                () => league.Got.Count > 0);

            Assert.Equal(4, ((Notice_LastLeagueSeasonInfo)league.Got.Single()).season_cnt);
        }

        // A server announcement is a caption filled with its values, shown as the lobby notice.
        [Fact]
        public void AnnouncementShowsItsCaptionFilledAsTheLobbyNotice()
        {
            var notice = Spy<PageController_Lobby_notice>("Lobby_notice");
            ConfigData.theDicCaption["cc_announce"] = "{0} won {1}";
            var ann = new DLL_Common.Announcement.Notice_Announcement { msg = "cc_announce" };
            ann.values.AddRange(new[] { "Bob", "3" });

            Receive(LobbyProtocolType.Notice_Announcement, ann, () => notice.Got.Count > 0);

            Assert.Equal("Bob won 3", notice.Got.Single());
        }

        // A lobby error reaches the page on top and opens the error pop-up, except the link-device codes
        // 63 and 64, which the page alone answers.
        [Fact]
        public void LobbyErrorsGoToThePageOnTopAndTheErrorPopup()
        {
            var common = Spy<PageController_Lobby_Popup_Common0>("Popup_Common0");
            var top = Spy<PageController_Lobby_Popup_Option_Intergration>("Popup_Option_Intergration");
            PageManager.Instance.OpenPage("Popup_Option_Intergration", string.Empty);
            top.Got.Clear();

            Receive((LobbyProtocolType)1, new CommonErrorResponse { rt = 63 }, () => top.Got.Count > 0);
            Assert.False(common.gameObject.activeSelf);

            Receive((LobbyProtocolType)1, new CommonErrorResponse { rt = 40 }, () => common.gameObject.activeSelf);
            Assert.Equal(new object[] { 63, 40 }, top.Got);
            Assert.Equal(40, ((CommonErrorResponse)common.Got.Single()).rt);
        }

        // The match search is asked with the mode and deck; the server's match takes the client to the game
        // room, where it joins the game it was given, and the lobby socket waits in its game state.
        [Fact]
        public void MatchFoundJoinsTheGameRoom()
        {
            var room = new WireEnd();
            var game = MonoSingleton<GameManager>.instance;
            game.goLoading = new GameObject("Loading");
            game.animLoading = game.goLoading.AddComponent<Animator>();
            User.deckid = 2;
            try
            {
                WebSocketStateLobby.Instance.AskFindGame(GameMode.Normal);
                var find = wire.Await<Request_GameMatch_Find>(LobbyProtocolType.Request_GameMatch_Find).Single();
                Assert.Equal((int)GameMode.Normal, find.rMD);
                Assert.Equal(2, find.deckid);

                var match = new Notice_GameMatch { rID = 99, rCntIf = room.Host };
                Receive(LobbyProtocolType.Notice_GameMatch, match, () => room.Frames.Count > 0);

                var join = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Request_JoinGame>(room.Frames.Single().Value);
                Assert.Equal((int)DLL_Common.Protocol.GameRoom.GameRoomProtocolType.Request_JoinGame, room.Frames.Single().Key);
                Assert.Equal(99, join.grid);
                Assert.Equal(7, join.uid);
                Assert.Same(WebSocketStateGame.Instance, Lobby.state);
                Assert.Equal("main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            }
            finally
            {
                MonoSingleton<WebSocketGameManager>.instance.Disconnect();
            }
        }

        // Closing the search page cancels the search.
        [Fact]
        public void ClosingTheSearchCancelsIt()
        {
            var loading = Harness.Page<PageController_Lobby_Loading>("Loading").GetComponent<PageController_Lobby_Loading>();

            loading.OnClickClose();

            Assert.Single(wire.Await<Request_GameMatch_CancelFind>(LobbyProtocolType.Request_GameMatch_CancelFind));
        }
    }
}
