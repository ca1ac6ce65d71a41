using System.Collections.Generic;
using DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;
using DLL_Common.UserAssets;
using DLL_DataTables.UserAssets;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    // The client's statics (MyUserData, ConfigData, the socket state) are shared: one test at a time.
    [Collection("Client")]
    public class ClientCoreTests
    {
        [Fact]
        public void FindChildRecursive_FindsDeepChildAsGameObjectOrTransform()
        {
            var root = new GameObject("root");
            var a = new GameObject("a");
            var b = new GameObject("b");
            var target = new GameObject("target");
            a.transform.parent = root.transform;
            b.transform.parent = a.transform;
            target.transform.parent = b.transform;
            new GameObject("c").transform.parent = root.transform;

            Assert.Same(target, Util.FindChildRecursive(root, "target"));
            Assert.Same(target.transform, Util.FindChildRecursive(root.transform, "target"));
            Assert.Null(Util.FindChildRecursive(root, "missing"));
            Assert.Null(Util.FindChildRecursive(root, "root"));
        }

        [Fact]
        public void GetCaption_ReadsCaptionTableAndFallsBackToKey()
        {
            ConfigData.theDicCaption["cc_test_caption"] = "Captain";

            Assert.Equal("Captain", Util.GetCaption("cc_test_caption"));
            Assert.Equal("cc_no_such_caption", Util.GetCaption("cc_no_such_caption"));
        }

        [Fact]
        public void TimerUnit_ShowsTheTwoLargestUnits()
        {
            ConfigData.theDicCaption["caption_time_day"] = "{0}d";
            ConfigData.theDicCaption["caption_time_hour"] = "{0}h";
            ConfigData.theDicCaption["caption_time_minute"] = "{0}m";
            ConfigData.theDicCaption["caption_time_second"] = "{0}s";
            Util.SetTimeUnit();

            Assert.Equal("1h 2m", Util.GetStringTimerUnit(3725));
            Assert.Equal("1m 5s", Util.GetStringTimerUnit(65));
            Assert.Equal("9s", Util.GetStringTimerUnit(9));
            Assert.Equal("1d 1h", Util.GetStringTimerUnit_Day(90000));
            Assert.Equal("1h 2m", Util.GetStringTimerUnit_Day(3725));
        }

        // Captain 1001 has levels 1 to 3; the player holds it at level 2 with 5 cards, serial 77,
        // in deck 1. Captain 1002 is not held.
        static void SetCards()
        {
            ConfigData.theCaptainCardDataTable = new CaptainCardDataTable();
            ConfigData.theShipCardDataTable = new ShipCardDataTable();
            ConfigData.theCrewCardDataTable = new CrewCardDataTable();
            ConfigData.theDiceDataTable = new DiceDataTable();
            foreach (int cidx in new[] { 1001, 1002 })
            {
                ConfigData.theCaptainCardDataTable.card_list.Add(new CaptainCardDesc { cidx = cidx, icon = "icon_" + cidx, grade = 2 });
                for (int lv = 1; lv <= 3; lv++)
                    ConfigData.theCaptainCardDataTable.card_lvlist.Add(new CaptainCardLevelStatDesc { cidx = cidx, clv = lv, maxhp = 100 * lv, u_cnt = 10 * lv, u_gold = 1000 * lv, as_id = 50 + lv });
            }

            PlayerPrefs.File = System.IO.Path.GetTempFileName();
            MonoSingleton<MyUserData>.instance.deckid = 1;
            var data = new Response_CheckIn();
            data.captainCardList.Add(new CaptainCardItem { ID = 1001, Lv = 2, Cnt = 5, SID = 77 });
            var deck = new Deck();
            deck.deckdata.captainSlots.Add(new DeckData.CardSlot { idx = 1, card_idx = 1001, card_lv = 2, card_sid = 77 });
            data.deckList.Add(deck);
            MonoSingleton<MyUserData>.instance.srvData = data;
        }

        [Fact]
        public void CardLookups_ReadTheOwnedLevelFromTablesAndMyUserData()
        {
            SetCards();

            Assert.True(Util.IsMyCard_ID(1001));
            Assert.True(Util.IsMyDeckCard_ID(1001));
            Assert.Equal(1001, Util.GetCardID_SID(RewardType.CARD_CAPTAIN, 77));
            Assert.Equal("icon_1001", Util.GetCardIcon_SID(RewardType.CARD_CAPTAIN, 77));
            Assert.Equal(2, Util.GetCardLevel_ID(1001));
            Assert.Equal(200, Util.GetCardHPGOLD_ID(1001));
            Assert.Equal(52, Util.GetCardCurSkill_ID(1001));
            Assert.Equal(20, Util.GetCardMaxCount_ID(1001));
            Assert.Equal(3000, Util.GetCardUpgradePrice_ID(1001));
            Assert.Equal(20 - 5, Util.GetRemainCardCount(1001));

            // Not held: no level, no stats, nothing to upgrade.
            Assert.False(Util.IsMyCard_ID(1002));
            Assert.Equal(-1, Util.GetCardLevel_ID(1002));
            Assert.Equal(-1, Util.GetCardCurSkill_ID(1002));
            Assert.Equal(51, Util.GetCardLv1Skill_ID(1002));
            Assert.Equal(0, Util.GetCardMaxCount_ID(1002));
            Assert.Equal(-1, Util.GetCardID_SID(RewardType.CARD_CAPTAIN, 78));

            // At the top level there is no next upgrade.
            MonoSingleton<MyUserData>.instance.srvData.captainCardList[0].Lv = 3;
            Assert.Equal(-1, Util.GetCardMaxCount_ID(1001));
            Assert.Equal(-1, Util.GetCardUpgradePrice_ID(1001));
        }

        [Fact]
        public void UpdateCard_SID_ReplacesBySerialAndAddsNewCardsAsNew()
        {
            SetCards();

            Util.UpdateCard_SID(new CaptainCardItem { ID = 1001, Lv = 3, Cnt = 0, SID = 77 });
            Util.UpdateCard_SID(new CaptainCardItem { ID = 1002, Lv = 1, Cnt = 1, SID = 78 });

            var cards = MonoSingleton<MyUserData>.instance.srvData.captainCardList;
            Assert.Equal(2, cards.Count);
            Assert.Equal(3, Util.GetCardLevel_ID(1001));
            Assert.Equal(1, Util.GetCardLevel_ID(1002));
            Assert.Equal(new List<int> { 1002 }, MonoSingleton<MyUserData>.instance.GetNewCardList());
        }

        static string CheckIn(bool _tutorialDone)
        {
            var res = new Response_CheckIn();
            res.accPrimeIf.uid = 4242;
            res.tuto_list.Add(new TutorialInfo { tuto_step = 1, bDone = _tutorialDone });
            return JsonConvert.SerializeObject(res);
        }

        [Fact]
        public void CheckIn_KeepsUserDataAndMovesToLobby()
        {
            var socket = MonoSingleton<WebSocketManager>.instance;
            socket.state = WebSocketStateOpen.Instance;

            WebSocketStateOpen.Instance.BinaryReceived(LobbyProtocolType.Response_CheckIn, CheckIn(true));

            Assert.Equal(4242, MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid);
            Assert.True(socket.IsLobbyState());
            Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "lobby", 30));
        }

        [Fact]
        public void CheckIn_WithTitleTutorialLeftStaysOpenForTheTutorial()
        {
            // The title scene's UI, without the tutorial's own pages.
            var ui = new GameObject("UI Root");
            ui.AddComponent<UIRoot>();
            new GameObject("Title").transform.parent = ui.transform;
            var socket = MonoSingleton<WebSocketManager>.instance;
            socket.state = WebSocketStateOpen.Instance;

            WebSocketStateOpen.Instance.BinaryReceived(LobbyProtocolType.Response_CheckIn, CheckIn(false));

            Assert.Equal(4242, MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid);
            Assert.True(socket.IsOpenState());
        }
    }
}
