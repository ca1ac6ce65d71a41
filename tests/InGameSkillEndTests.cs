using System;
using System.Collections.Generic;
using System.Linq;
using DLL_Common.Enums;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;
using DLL_Common.Protocol.Lobby;
using DLL_Common.RankGames;
using DLL_Common.UserAssets;
using DLL_DataTables.InGames;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Skills, sub-notifications, game end, reconnect and cheat dice, over a game socket to 127.0.0.1.
    [Collection("Client")]
    public class InGameSkillEndTests : IDisposable
    {
        const long Me = 7, Other = 8;
        readonly WireEnd room = new WireEnd();
        readonly TempPrefs prefs = new TempPrefs();

        static WebSocketGameManager Game { get { return MonoSingleton<WebSocketGameManager>.instance; } }

        // Matched into room 99 as uid 7, with the game socket open on the sink; the state is left to each test.
        public InGameSkillEndTests()
        {
            PlayerLoop.RealTime = true;
            Game.Disconnect();
            Harness.OpenRoom(room);
            // The open event passes unheard: the match's Ready state is not this test's. So does its start of the
            // network poll (as on a phone): the reachability now is its baseline, and no earlier game's poll runs on.
            PlayerLoop.RunUntil(() => false, 3);
            Harness.Set(Game, "m_netreachstat", Application.internetReachability);
            Game.StopCoroutine("CheckIPAddress");
            // On an open socket Connect only binds the manager's handlers.
            Game.Connect(room.Host);
            foreach (var manager in new[] { typeof(ActorManager), typeof(TileManager), typeof(GameNotificationManager) })
                foreach (Component old in UnityEngine.Object.FindObjectsOfType(manager))
                    UnityEngine.Object.DestroyImmediate(old.gameObject);
        }

        public void Dispose()
        {
            Game.Disconnect();
            room.Stop();
            PlayerLoop.RealTime = false;
            prefs.Dispose();
        }

        // A new PageManager, holding only the pages a test gives it.
        static void Pages()
        {
            foreach (PageManager old in UnityEngine.Object.FindObjectsOfType(typeof(PageManager)))
                UnityEngine.Object.DestroyImmediate(old.gameObject);
        }

        // The HUD's captain, ship and crew buttons ask the room for their skill; a ship skill
        // with a target tile is used at once.
        [Fact]
        public void SkillButtonsAskTheRoomForTheirSkill()
        {
            var board = Harness.Board();
            board.UsingSkill_Captain(11);
            board.UsingSkill_Ship(12);
            board.UsingSkill_Crew(13);
            board.UsingSkill_ShipTarget(14, 5);

            var skills = room.Await<Request_UsingSkill>(GameRoomProtocolType.Request_UsingSkill, 3);
            Assert.Equal(new[] { RewardType.CARD_CAPTAIN, RewardType.CARD_SHIP, RewardType.CARD_CREW }, skills.Select(s => s.category).ToArray());
            Assert.Equal(new long[] { 11, 12, 13 }, skills.Select(s => s.sidx).ToArray());
            Assert.All(skills, s => { Assert.Equal(99, s.grid); Assert.Equal(Me, s.uid); });
            var atOnce = room.Await<Request_UsingShipSkillAtOnce>(GameRoomProtocolType.Request_UsingShipSkillAtOnce).Single();
            Assert.Equal(14, atOnce.sidx);
            Assert.Equal(5, atOnce.dest);
        }

        // A warp tile asks only the player standing on it where to go; the picked tile goes
        // back as Reply_WarpAsk and the ask is over, so a later ship skill does not reopen it.
        [Fact]
        public void WarpAskSendsThePickedTileAndEnds()
        {
            Harness.Board();
            Pages();
            var freemove = Harness.Page<PageController>("Popup_freemove");
            Game.ChangeState(WebSocketGameStateTurnMy.Instance);
            room.Push(GameRoomProtocolType.Notice_WarpAsk, new Notice_WarpAsk { who = Other, canwarptileidxlist = { 2, 4 } });
            room.Push(GameRoomProtocolType.Notice_WarpAsk, new Notice_WarpAsk { who = Me, canwarptileidxlist = { 3, 6 } });

            Assert.True(PlayerLoop.RunUntil(() => freemove.activeSelf, 100));
            Assert.Single(ActorManager.Instance.lsActiveActor, a => a.name == "Notice_WarpAsk");
            var choice = TileManager.Instance.stTileCommand.Peek();
            Assert.Equal(new List<int> { 3, 6 }, choice.lsLandSeq);

            choice.dele(6);

            Assert.Equal(6, room.Await<Reply_WarpAsk>(GameRoomProtocolType.Reply_WarpAsk).Single().dest);
            Assert.False(freemove.activeSelf);
            Assert.False(ActorManager.Instance.IsActiveActor("Notice_WarpAsk"));
        }

        // A room that no longer exists answers with an error: the player is told, and OK takes
        // them out of the room to the lobby.
        [Fact]
        public void ErrorOfAGoneRoomTellsThePlayerAndLeavesForTheLobby()
        {
            Pages();
            var popup = Harness.CommonPopup();
            Game.state = WebSocketGameStateTurnMy.Instance;

            room.Push(GameRoomProtocolType.ErrorResponse, new DLL_Common.Protocol.GameRoom.CommonErrorResponse { rt = (int)DLL_Common.Protocol.ReturnType.NotFoundGameRoom });

            Assert.True(PlayerLoop.RunUntil(() => popup.activeSelf, 100));
            Assert.True(Game.IsMyTurn());
            Util.FindChildRecursive(popup, "Container_Button1").transform.GetChild(0).SendMessage("OnClick");
            Assert.Same(WebSocketGameStateClose.Instance, Game.state);
            Assert.False(Game.IsOpen());
            Assert.True(PlayerLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "lobby", 100));
        }

        // After the end notice the room sends the result. The account takes the new board and
        // league, the medals with this game's bonus, the gold and the chests; the played guide step is
        // done; the result page opens and the room is closed, so that it is not reconnected.
        [Fact]
        public void GameResultUpdatesTheAccountShowsTheResultAndClosesTheRoom()
        {
            Pages();
            var page = Harness.Page<PageController>("Popup_GameOver");
            var user = MonoSingleton<MyUserData>.instance;
            user.srvData.rankGameSummary.bbid = 1;
            user.srvData.fcPack = new FinanceAssetWallets(5);
            user.srvData.BCC = new BonusChestsCabinet();
            user.srvData.guide_list.Add(new GuideModeInfo { guide_step = 1 });
            user.srvData.guide_list.Add(new GuideModeInfo { guide_step = 2 });
            user.srvShop = new Response_Shop_Enter();
            Game.ChangeState(WebSocketGameStateEndGame.Instance);

            var result = new Notice_GameResult
            {
                chgGrade = 1, league_upgrade = 1,
                rankGameSummary = new PlayerRankGameSummaryDesc { bbid = 2 },
                leagueSummary = new LeagueSummaryDesc { lg_grade = 3 },
                medalinfo = new GameEndCondition { takenBossMedals = 1, combo = 2, ko = 3 },
                mdice_bonus = new MoveDiceBonus(),
                synch_fcPack = new FinanceAssetWallets { GOLD = new FinanceAsset { free_cur = 900 } },
                BCC = new BonusChestsCabinet { freeBC = new FreeBonusChests() },
                guidemode = new Notice_GameResult.GuideMode { cur_step = 2 }
            };
            result.mdice_bonus.list.Add(new MoveDiceBonus.BonusNode { type = RewardType.MEDAL_BOSS, value = 10 });
            result.mdice_bonus.list.Add(new MoveDiceBonus.BonusNode { type = RewardType.MEDAL_KO, value = 20 });
            room.Push(GameRoomProtocolType.Notice_GameResult, result);

            Assert.True(PlayerLoop.RunUntil(() => Game.state == WebSocketGameStateClose.Instance, 100));
            Assert.True(page.activeSelf);
            Assert.Equal(2, user.bbupgrade);
            Assert.Equal(3, user.clupgrade);
            Assert.Equal(new[] { 11, 2, 23 }, new[] { user.srvMedal.takenBossMedals, user.srvMedal.combo, user.srvMedal.ko });
            Assert.Null(user.srvShop);
            Assert.Equal(3, user.srvData.leagueSummary.lg_grade);
            Assert.Equal(900, user.srvData.fcPack.GOLD.Currency);
            Assert.Equal(5, user.srvData.fcPack.GEM.Currency);
            Assert.NotNull(user.srvData.BCC.freeBC);
            Assert.Equal(new[] { false, true }, user.srvData.guide_list.Select(g => g.bDone).ToArray());
        }

        // A guide-mode result for a player without a guide list still shows the result, on
        // whichever turn it comes.
        [Fact]
        public void GuideResultWithoutAGuideListStillShowsTheResult()
        {
            foreach (var state in new WebSocketGameState[] { WebSocketGameStateEndGame.Instance, WebSocketGameStateTurnMy.Instance, WebSocketGameStateTurnOther.Instance })
            {
                Pages();
                var page = Harness.Page<PageController>("Popup_GameOver");
                MonoSingleton<MyUserData>.instance.srvData.guide_list = null;
                Game.state = state;

                room.Push(GameRoomProtocolType.Notice_GameResult, new Notice_GameResult { guidemode = new Notice_GameResult.GuideMode { cur_step = 1 } });

                Assert.True(PlayerLoop.RunUntil(() => page.activeSelf, 100), state.ToString());
            }
        }

        static SubNotificationDesc Sub(SkillEffectNotification notice)
        {
            return new SubNotificationDesc { t_idx = (GameRoomProtocolType)notice.pID, jsondata = JsonConvert.SerializeObject(notice) };
        }

        // Sub-notices play group by group. Removing an equipped skill plays a finish effect on
        // each of its targets; the next group waits until all of them have ended, and the end marker
        // calls back last.
        [Fact]
        public void SubNotificationGroupsWaitForTheirEffectsThenCallBack()
        {
            Harness.LoadTables(System.IO.Path.Combine(Harness.Cdn, "datatables"));
            PlayerLoop.RealTime = false;
            var board = Harness.Board();
            ConfigData.theRules_SkillEffects_DataTable.effectlist.Add(new SkillEffectRuleDesc { efidx = 50, eft_script_finish = "FX_skill_finish" });
            foreach (long efseqid in new long[] { 1, 2, 3 }) board.dicEffect[efseqid] = new GameObject("effect");
            var groups = new List<List<SubNotificationDesc>>
            {
                new List<SubNotificationDesc> { Sub(new SNotice_SEN_Remove_EquipSkill { efidx = 50, targets = { 1, 2 } }) },
                new List<SubNotificationDesc> { Sub(new SNotice_SEN_Remove { efseqid = 3 }) }
            };
            bool done = false;

            GameNotificationManager.Instance.SubNotification(groups, () => done = true);

            PlayerLoop.RunFrames(15);
            Assert.True(board.dicEffect.ContainsKey(3));
            Assert.True(PlayerLoop.RunUntil(() => !board.dicEffect.ContainsKey(3), 60));
            Assert.False(done);
            PlayerLoop.RunFrames(2);
            Assert.True(done);
        }

        // A sub-notice with nothing to play (an effect already gone, a tutorial pop-up with no
        // table row) is passed over, so that the chain still calls back.
        [Fact]
        public void SubNoticesWithNothingToPlayStillCallBack()
        {
            Harness.LoadTables(System.IO.Path.Combine(Harness.Cdn, "datatables"));
            PlayerLoop.RealTime = false;
            Harness.Board();
            var popup = new DLL_Common.Protocol.GameRoom.Tutorial.SNotice_Tutorial_PopUp { tuto_step = 99 };
            var group = new List<SubNotificationDesc> { Sub(new SNotice_SEN_Finish { efseqid = 99 }), Sub(new SNotice_SEN_Defend_StatDN { efseqid = 99 }) };
            group.Add(new SubNotificationDesc { t_idx = (GameRoomProtocolType)popup.pID, jsondata = JsonConvert.SerializeObject(popup) });
            bool done = false;

            GameNotificationManager.Instance.SubNotification(new List<List<SubNotificationDesc>> { group }, () => done = true);

            Assert.True(PlayerLoop.RunUntil(() => done, 60));
        }

        // The main scene's GameGUIManager as far as its network warning: the map root, and the in-game
        // UI whose first child holds the warning as its tenth child, beside its animator and the round
        // banners that Awake reads.
        static GameObject NetworkWarning()
        {
            foreach (GameGUIManager old in UnityEngine.Object.FindObjectsOfType(typeof(GameGUIManager)))
                UnityEngine.Object.DestroyImmediate(old.gameObject);
            var gui = new GameObject("GameGUIManager");
            var map = new GameObject("MapRoot");
            map.transform.parent = gui.transform;
            new GameObject("Map").transform.parent = map.transform;
            var panel = new GameObject("Panel");
            var player = new GameObject("Ingame_Player");
            panel.transform.parent = player.transform;
            new GameObject("Ingame_Player", typeof(Animator)).transform.parent = player.transform;
            var round = new GameObject("Round", typeof(Animator));
            round.transform.parent = player.transform;
            new GameObject("Label_RoundNum", typeof(UILabel)).transform.parent = round.transform;
            var roundWarning = new GameObject("RoundWarning", typeof(Animator));
            roundWarning.transform.parent = player.transform;
            foreach (var label in new[] { "Label_RoundNum_warning", "Label_RoundNum_warning_W" })
                new GameObject(label, typeof(UILabel)).transform.parent = roundWarning.transform;
            GameObject warning = null;
            for (int i = 0; i < 10; i++)
            {
                warning = new GameObject("Network");
                warning.transform.parent = panel.transform;
            }
            gui.AddComponent<GameGUIManager>();
            return warning;
        }

        // When the game socket is lost the client reconnects at once, warns of the network and
        // asks to rejoin its room. A rejoin on its own turn resumes it; a refused rejoin ends the game
        // and takes the player back to the lobby.
        [Fact]
        public void LostGameSocketRejoinsTheRoomOrReturnsToTheLobby()
        {
            var warning = NetworkWarning();
            Game.state = WebSocketGameStateTurnOther.Instance;

            room.Drop();

            Assert.True(PlayerLoop.RunUntil(() => Game.IsReconnect() && warning.activeSelf, 100));
            var rejoin = room.Await<Request_ReJoinGame>(GameRoomProtocolType.Request_ReJoinGame).Single();
            Assert.Equal(99, rejoin.grid);
            Assert.Equal(Me, rejoin.uid);
            room.Push(GameRoomProtocolType.Response_ReJoinGame, new Response_ReJoinGame { curTurnOwner = Me });
            Assert.True(PlayerLoop.RunUntil(() => Game.IsMyTurn(), 100));

            room.Drop();
            room.Await<Request_ReJoinGame>(GameRoomProtocolType.Request_ReJoinGame, 2);
            room.Push(GameRoomProtocolType.Response_ReJoinGame, new Response_ReJoinGame { rt = 2 });

            Assert.True(PlayerLoop.RunUntil(() => !warning.activeSelf, 100));
            Assert.Same(WebSocketGameStateClose.Instance, Game.state);
            Assert.False(Game.IsOpen());
            Assert.True(PlayerLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "lobby", 100));
        }

        // The cheat panel's buttons fix the faces of the next moving roll; the room is asked to
        // use them only while both dice are fixed.
        [Fact]
        public void CheatPanelFixesTheFacesOfTheNextRoll()
        {
            var board = Harness.Board();
            var panel = new GameObject("Cheat");
            foreach (var side in new[] { "CheatLeft", "CheatRight" })
            {
                var buttons = new GameObject(side);
                buttons.transform.parent = panel.transform;
                for (int i = 0; i <= 6; i++) new GameObject("Button" + i, typeof(UIButton)).transform.parent = buttons.transform;
            }
            foreach (var label in new[] { "Cheat0", "Cheat1" }) new GameObject(label, typeof(UILabel)).transform.parent = panel.transform;
            panel.AddComponent<CheatController>();
            Action<string, int> click = (side, face) => Util.FindChildRecursive(panel, side).transform.GetChild(face).SendMessage("OnClick");
            var rull = board.rootMode.GetChild(0);
            Game.ChangeState(WebSocketGameStateTurnMy.Instance);

            click("CheatLeft", 3);
            click("CheatRight", 5);
            rull.SendMessage("OnClickRollDiceMy", 40);
            click("CheatRight", 0);
            rull.SendMessage("OnClickRollDiceMy", 60);

            var rolls = room.Await<Request_RollMovingDice>(GameRoomProtocolType.Request_RollMovingDice, 2);
            Assert.True(rolls[0].bUseC);
            Assert.Equal(new[] { 3, 5, 40 }, new[] { rolls[0].c_1, rolls[0].c_2, rolls[0].gagebar });
            Assert.False(rolls[1].bUseC);
            Assert.Equal(60, rolls[1].gagebar);
        }

        // While the phone has no network, the game socket is kept alive with a KeepAlive at
        // most every 5 seconds.
        [Fact]
        public void WithoutNetworkTheRoomIsKeptAliveEveryFiveSeconds()
        {
            var reachability = Application.internetReachability;
            Func<int> keepAlives = () => { lock (room.Frames) return room.Frames.Count(f => f.Key == (int)GameRoomProtocolType.Request_KeepAlive); };
            Game.ChangeState(WebSocketGameStateTurnMy.Instance);
            PlayerLoop.RealTime = false;
            try
            {
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                PlayerLoop.RunFrames(30);
                System.Threading.Thread.Sleep(200);
                Assert.Equal(0, keepAlives());

                Application.internetReachability = NetworkReachability.NotReachable;
                PlayerLoop.RunFrames(4 * 30);
                Assert.True(System.Threading.SpinWait.SpinUntil(() => keepAlives() == 1, 2000));
                PlayerLoop.RunFrames(2 * 30);
                Assert.True(System.Threading.SpinWait.SpinUntil(() => keepAlives() == 2, 2000));
                var alive = room.Await<DLL_Common.Protocol.GameRoom.Request_KeepAlive>(GameRoomProtocolType.Request_KeepAlive, 2)[0];
                Assert.Equal(99, alive.grid);
                Assert.Equal(Me, alive.uid);
            }
            finally
            {
                Application.internetReachability = reachability;
            }
        }
    }
}
