using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DLL_Common.Enums;
using DLL_Common.Protocol.Auth;
using DLL_Common.Protocol.Lobby;
using DLL_Common.Shops;
using DLL_Common.UserAssets;
using DLL_DataTables.DropContainers;
using DLL_DataTables.Rewards;
using DLL_DataTables.Shops;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    // Lobby entry and refresh, the shop and its purchases, chests, the deck and the card page, through
    // WebSocketStateLobby and its callers over a lobby socket on 127.0.0.1. The lobby's layout is not written, so
    // each reply is followed up to the first view it updates.
    [Collection("Client")]
    public class LobbyShopDeckTests : IDisposable
    {
        static readonly WireEnd lobby = new WireEnd();
        static MyUserData User { get { return MonoSingleton<MyUserData>.instance; } }
        static WebSocketManager Lobby { get { return MonoSingleton<WebSocketManager>.instance; } }
        readonly TempPrefs prefs = new TempPrefs();

        // A checked-in player (uid 7, 1000 gold and gems, three decks with captain 77 and a dice in slot 1) whose lobby
        // socket is open and in the lobby state, with no shop request in flight.
        public LobbyShopDeckTests()
        {
            PlayerLoop.RealTime = true;
            var data = Harness.CheckedIn();
            data.srvTime = new DateTime(2024, 3, 7, 12, 0, 0);
            data.fcPack = new FinanceAssetWallets(1000);
            data.accPrimeIf.nick = "seven";
            data.BCC = new BonusChestsCabinet { freeBC = new FreeBonusChests(), gpBC = new GamePointBonusChests() };
            for (int i = 0; i < 3; i++)
            {
                var deck = new Deck();
                deck.deckdata.captainSlots.Add(new DeckData.CardSlot { idx = 1, card_idx = 1001, card_sid = 77 });
                deck.deckdata.mdiceSlots.Add(new DeckData.DiceSlot { idx = 1, dice_idx = 4001, dice_sid = 80 });
                data.deckList.Add(deck);
            }
            User.srvShop = null;
            Harness.Set(WebSocketStateLobby.Instance, "shop_wait_res", false);
            LobbyGUIManager.Instance.lobby_state = LobbyGUIManager.LobbyState.normal;
            PageManager.Instance.registeredPagesDic.Clear();

            Lobby.Disconnect();
            Lobby.Connect(lobby.Url);
            Await<Request_CheckIn>(LobbyProtocolType.Request_CheckIn);
            Sent();
            Lobby.state = WebSocketStateLobby.Instance;
        }

        public void Dispose()
        {
            Lobby.Disconnect();
            PlayerLoop.RealTime = false;
            prefs.Dispose();
        }

        // Waits for a request of this type and takes it.
        static T Await<T>(LobbyProtocolType type)
        {
            lobby.Await<T>(type);
            lock (lobby.Frames)
            {
                var f = lobby.Frames.Last(p => p.Key == (int)type);
                lobby.Frames.Remove(f);
                return JsonConvert.DeserializeObject<T>(f.Value);
            }
        }

        // The requests sent and not yet taken, keep-alives left out: a keep-alive marked now comes in after them all.
        static long marks;
        static List<LobbyProtocolType> Sent()
        {
            var mark = JsonConvert.SerializeObject(new Request_KeepAlive { uid = --marks });
            Lobby.SendBinData((int)LobbyProtocolType.Request_KeepAlive, new Request_KeepAlive { uid = marks });
            Assert.True(PlayerLoop.RunUntil(() => { lock (lobby.Frames) return lobby.Frames.Any(f => f.Value == mark); }, 300));
            lock (lobby.Frames)
            {
                int end = lobby.Frames.FindIndex(f => f.Value == mark);
                var sent = lobby.Frames.Take(end).Select(f => (LobbyProtocolType)f.Key).Where(k => k != LobbyProtocolType.Request_KeepAlive).ToList();
                lobby.Frames.RemoveRange(0, end + 1);
                return sent;
            }
        }

        // A shop item as in the shop's list: the item's button is its first child.
        static ShopItemController ShopItem()
        {
            var item = new GameObject("ShopItem");
            new GameObject("Button", typeof(UIButton)).transform.parent = item.transform;
            return item.AddComponent<ShopItemController>();
        }

        // The lobby, once built, tells the server it is active (the server's notices follow); a guide lobby doesn't.
        [Fact]
        public void ActivatedLobbyIsSentFromTheNormalLobbyOnly()
        {
            User.language = DLL_Common.Enums.SystemLanguage.English;

            LobbyGUIManager.Instance.ActivateedLobby();

            var req = Await<Request_ActivatedLobby>(LobbyProtocolType.Request_ActivatedLobby);
            Assert.Equal("7 key7 English", req.uid + " " + req.sKey + " " + req.lang);

            LobbyGUIManager.Instance.lobby_state = LobbyGUIManager.LobbyState.guide;
            LobbyGUIManager.Instance.ActivateedLobby();
            Assert.Empty(Sent());
        }

        // Back from a game the socket returns to the lobby state, the lobby scene loads and the lobby is
        // refreshed; the reply's chests replace the player's. While tutorial step 3 is open there is no refresh.
        [Fact]
        public void ReturnFromAGameRefreshesTheLobbyOutsideTutorialStep3()
        {
            User.srvData.tuto_list.Add(new TutorialInfo { tuto_step = 3, bDone = true });
            Lobby.state = WebSocketStateGame.Instance;

            MonoSingleton<GameManager>.instance.LoadLobbyFromIngame();

            Assert.Equal(7, Await<Request_RefreshLobby>(LobbyProtocolType.Request_RefreshLobby).uid);
            Assert.Equal("lobby", SceneManager.GetActiveScene().name);
            Assert.True(Lobby.IsLobbyState());
            var res = new Response_RefreshLobby { BCC = new BonusChestsCabinet { freeBC = new FreeBonusChests(), gpBC = new GamePointBonusChests() } };
            res.BCC.freeBC.list.Add(new FreeBonusChests.ChestNode { chidx = 1, RemainTime = 60 });
            lobby.Push(LobbyProtocolType.Response_RefreshLobby, res);
            Assert.True(PlayerLoop.RunUntil(() => User.srvData.BCC.freeBC.list.Count == 1, 300));

            User.srvData.tuto_list[0].bDone = false;
            User.srvAdventure = new Adventure();
            MonoSingleton<GameManager>.instance.LoadLobbyFromIngame();
            Assert.True(PlayerLoop.RunUntil(() => User.srvAdventure == null, 300));
            Assert.Empty(Sent());
        }

        // Today's shop (the plain round trip is in ServersFlowTests) is kept until an expiring package has run
        // out; one request at a time; the reply's packages are stamped with the local clock.
        [Fact]
        public void ShopEnterKeepsTodaysShopUntilAPackageExpires()
        {
            var shop = new Response_Shop_Enter();
            shop.thePackageList.Add(new PackageProduct { bExpire = true, remainSec = 600, timesec = GameManager.GametimeSinceStartup });
            User.srvShop = shop;
            User.EnterShopDate = 307;

            WebSocketStateLobby.Instance.Request_Shop_Enter();
            Assert.Empty(Sent());

            shop.thePackageList[0].timesec -= 601;
            WebSocketStateLobby.Instance.Request_Shop_Enter();
            WebSocketStateLobby.Instance.Request_Shop_Enter();
            Assert.Equal((int)MarketType.GooglePlay, Await<Request_Shop_Enter>(LobbyProtocolType.Request_Shop_Enter).mkt);
            Assert.Empty(Sent());

            var res = new Response_Shop_Enter { server_cur = new DateTime(2024, 3, 7) };
            res.thePackageList.Add(new PackageProduct { SICODE = 5, bExpire = true, remainSec = 600 });
            lobby.Push(LobbyProtocolType.Response_Shop_Enter, res);
            Assert.True(PlayerLoop.RunUntil(() => User.srvShop != shop, 300));
            Assert.InRange(GameManager.GametimeSinceStartup - User.srvShop.thePackageList[0].timesec, 0f, 1f);
        }

        // A gold product is asked for only when the player confirmed and the wallet covers the price; the wallet
        // then takes the server's figures.
        [Fact]
        public void GoldIsBoughtOnlyWhenConfirmedAndCovered()
        {
            var item = ShopItem();
            item.conner = ShopCorner.Gold;
            item.gold = new CommonProductDesc { SICODE = 11, price_type = RewardType.GEM, price_v1 = 1001 };

            item.SendMessage("ResultBuy", 1);
            item.gold.price_v1 = 300;
            item.SendMessage("ResultBuy", (object)0);
            Assert.Empty(Sent());

            item.SendMessage("ResultBuy", 1);
            Assert.Equal(11, Await<Request_Shop_CommonProduct_Buy>(LobbyProtocolType.Request_Shop_CommonProduct_Buy).SICODE);
            Assert.Equal(1000, User.srvData.fcPack.GEM.Currency);

            var res = new Response_Shop_CommonProduct_Buy();
            res.updateinfo.fcPack.GOLD = new FinanceAsset { free_cur = 6000 };
            lobby.Push(LobbyProtocolType.Response_Shop_CommonProduct_Buy, res);
            Assert.True(PlayerLoop.RunUntil(() => User.srvData.fcPack.GOLD.Currency == 6000, 300));
        }

        // Gems for money on a phone. The date check passes; the billing stand-in answers not paid, so nothing is
        // prepared. When the store does report it paid (the test's call), the consume still answers not paid: the
        // purchase the server prepared is cancelled with its sequence, no receipt is sent and nothing is granted.
        [Fact]
        public void UnpaidGemPurchaseEndsInCancelAndGrantsNothing()
        {
            var purchased = AndroidInAppPurchaseManager.ActionProductPurchased;
            var consumed = AndroidInAppPurchaseManager.ActionProductConsumed;
            var sdk = new GameObject("SDKManager", typeof(SDKManager));
            try
            {
                var loading = Harness.Page<PageController_Lobby_Loading_AD>("Loading_AD");
                var item = ShopItem();
                item.conner = ShopCorner.GEM;
                item.sicode = 301;
                item.mktProductId = "gem_301";

                item.transform.GetChild(0).SendMessage("OnClick");

                Assert.True(loading.activeSelf);
                Assert.Equal(301, Await<Request_Shop_CheckDate>(LobbyProtocolType.Request_Shop_CheckDate).SICODE);
                lobby.Push(LobbyProtocolType.Response_Shop_CheckDate, new Response_Shop_CheckDate { isValid = true });
                Assert.True(PlayerLoop.RunUntil(() => !loading.activeSelf, 300));
                Assert.Empty(Sent());

                PlayerLoop.Post(() => AndroidInAppPurchaseManager.ActionProductPurchased(new BillingResult(0, "OK", new GooglePurchaseTemplate { SKU = "gem_301" })));
                var prepare = Await<Request_Purchase_Prepare>(LobbyProtocolType.Request_Purchase_Prepare);
                Assert.Equal((int)ShopCorner.GEM + " 301", prepare.corner + " " + prepare.SICODE);
                lobby.Push(LobbyProtocolType.Response_Purchase_Prepare, new Response_Purchase_Prepare { sequence = 9001 });

                Assert.Equal(9001, Await<Request_Purchase_Cancel>(LobbyProtocolType.Request_Purchase_Cancel).sequence);
                Assert.Empty(Sent());
                Assert.Equal(1000, User.srvData.fcPack.GEM.Currency);
            }
            finally
            {
                AndroidInAppPurchaseManager.ActionProductPurchased = purchased;
                AndroidInAppPurchaseManager.ActionProductConsumed = consumed;
                UnityEngine.Object.Destroy(sdk);
            }
        }

        // A medal chest not yet full opens by gem, a full one by its medals; the chest index sent is the chest
        // type's (1 KO, as the lobby's chest buttons and the gacha page count). The reply replaces that chest. The free
        // chest is asked for by the free chest's chidx in the chest table.
        [Fact]
        public void ChestsOpenByTheirChidx_MedalOnesByMedalsWhenFullElseByGem()
        {
            // The shipped chest tables, read as ConfigData reads them (its InitConfigData would also set the constraints).
            var tables = Path.Combine(Harness.Cdn, "datatables");
            ConfigData.theBonusChestsDataTable = JsonConvert.DeserializeObject<BonusChestsDataTable>(File.ReadAllText(Path.Combine(tables, "DT_BonusChests.xlsx")));
            ConfigData.theBonusChestsDataTable.Optimize();
            if (ConfigData.theTCBoxDataTable == null)
                ConfigData.theTCBoxDataTable = JsonConvert.DeserializeObject<TCBox_DataTable>(File.ReadAllText(Path.Combine(tables, "DT_TCBox.xlsx")));
            var chests = User.srvData.BCC.gpBC.list;
            chests.Add(new GamePointBonusChests.ChestNode { chidx = 1, bbid = 1, tcbox_idx = 1, cnt = 4 });
            Harness.Page<PageController_Lobby_Popup_Gacha_Open>("Popup_Gacha_Open");

            PageManager.Instance.OpenPageParamDele<GamePointBonusChestType, GamePointBonusChestType>("Popup_Gacha_Open", GamePointBonusChestType.KO, null);
            Assert.Equal(1, Await<Request_BonusChests_OpenByGem>(LobbyProtocolType.Request_BonusChests_OpenByGem).chidx);
            var res = new Response_BonusChests_OpenByGem { chidx = 1 };
            res.synch_chest = new GamePointBonusChests.ChestNode { chidx = 1, bbid = 1, tcbox_idx = 1, cnt = 5 };
            lobby.Push(LobbyProtocolType.Response_BonusChests_OpenByGem, res);
            Assert.True(PlayerLoop.RunUntil(() => chests[0].cnt == 5, 300));

            Harness.Page<PageController_Lobby_Popup_Gacha_Open>("Popup_Gacha_Open");
            PageManager.Instance.OpenPageParamDele<GamePointBonusChestType, GamePointBonusChestType>("Popup_Gacha_Open", GamePointBonusChestType.KO, null);
            Assert.Equal(1, Await<Request_BonusChests_OpenGamePoint>(LobbyProtocolType.Request_BonusChests_OpenGamePoint).chidx);

            Harness.Page<PageController_Lobby_Popup_Gacha_Open>("Popup_Gacha_Open");
            PageManager.Instance.OpenPageParamDele<FreeBonusChestType, int>("Popup_Gacha_Open", FreeBonusChestType.FREE, null);
            Assert.Equal(ConfigData.theBonusChestsDataTable.freeChest_List.Single().chidx, Await<Request_BonusChests_OpenFree>(LobbyProtocolType.Request_BonusChests_OpenFree).chidx);
            Assert.Empty(Sent());
        }

        // Equipping sends the chosen deck and the slot; the reply puts the card into that slot of that deck only,
        // and a dice into the dice slots.
        [Fact]
        public void DeckSaveGoesToTheChosenDeckAndSlot()
        {
            User.deckid = 2;

            WebSocketStateLobby.Instance.Request_Deck_Save(RewardType.CARD_CAPTAIN, 1, 78);

            var req = Await<Request_Deck_Save>(LobbyProtocolType.Request_Deck_Save);
            Assert.Equal("2 CARD_CAPTAIN 1 78", req.deck_idx + " " + req.deckCategory + " " + req.idx + " " + req.sid);
            lobby.Push(LobbyProtocolType.Response_Deck_Save, new Response_Deck_Save { deck_idx = 2, deckCategory = RewardType.CARD_CAPTAIN,
                cardSlot = new DeckData.CardSlot { idx = 1, card_idx = 1002, card_sid = 78 } });
            lobby.Push(LobbyProtocolType.Response_Deck_Save, new Response_Deck_Save { deck_idx = 2, deckCategory = RewardType.DICE,
                diceSlot = new DeckData.DiceSlot { idx = 1, dice_idx = 4002, dice_sid = 90 } });
            var decks = User.srvData.deckList;
            Assert.True(PlayerLoop.RunUntil(() => decks[1].deckdata.mdiceSlots[0].dice_sid == 90, 300));
            Assert.Equal(78, decks[1].deckdata.captainSlots[0].card_sid);
            Assert.Equal(77, decks[0].deckdata.captainSlots[0].card_sid);
            Assert.Equal(80, decks[0].deckdata.mdiceSlots[0].dice_sid);
        }

        // A level-up is asked for by card serial; the reply's wallet and card replace the player's (the card by
        // its serial, not added beside it).
        [Fact]
        public void CardUpgradeTakesTheServersWalletAndCard()
        {
            User.srvData.captainCardList.Add(new CaptainCardItem { ID = 1001, Lv = 1, Cnt = 12, SID = 77 });

            WebSocketStateLobby.Instance.Request_Card_Upgrade(RewardType.CARD_CAPTAIN, 77);

            var req = Await<Request_Card_Upgrade>(LobbyProtocolType.Request_Card_Upgrade);
            Assert.Equal("CARD_CAPTAIN 77", req.ctype + " " + req.card_sid);
            var res = new Response_Card_Upgrade { ctype = RewardType.CARD_CAPTAIN, card_sid = 77 };
            res.synch_fcPack.GOLD = new FinanceAsset { free_cur = 400 };
            res.synch_captainCard = new CaptainCardItem { ID = 1001, Lv = 2, Cnt = 2, SID = 77 };
            lobby.Push(LobbyProtocolType.Response_Card_Upgrade, res);
            Assert.True(PlayerLoop.RunUntil(() => Util.GetCardLevel_ID(1001) == 2, 300));
            Assert.Single(User.srvData.captainCardList);
            Assert.Equal(400, User.srvData.fcPack.GOLD.Currency);
            Assert.Equal(1000, User.srvData.fcPack.GEM.Currency);
        }

        // A dice is paid in the currency its shop row names: a gold dice takes gold and leaves the gems.
        [Fact]
        public void DiceIsPaidInItsShopCurrency()
        {
            foreach (var label in new[] { "lbGold", "lbGem" }) Harness.Set(LobbyGUIManager.Instance, label, new GameObject(label).AddComponent<UILabel>());
            var page = new GameObject("Popup_Character_Detail").AddComponent<PageController_Lobby_Popup_Character_Detail>();
            Harness.Set(page, "dice_shop", new CommonProductDesc { SICODE = 31, price_type = RewardType.GOLD, price_v1 = 300 });

            page.SendMessage("OnClickBuyDice");

            Assert.Equal(ShopCorner.Dice, Await<Request_Shop_CheckDate>(LobbyProtocolType.Request_Shop_CheckDate).corner);
            Assert.Equal(700, User.srvData.fcPack.GOLD.Currency);
            Assert.Equal(1000, User.srvData.fcPack.GEM.Currency);
        }

        // A dated buy (here the daily card) goes on only once the server finds its date valid; otherwise
        // the shop is entered again to resync, even from today's kept shop, and the buy is not sent.
        [Fact]
        public void DatedBuyGoesOnOnlyWhenTheDateIsValid()
        {
            DeleGenericNoParam buy = () => WebSocketStateLobby.Instance.Request_Shop_DailyCard_Buy(1, 21, 3);
            User.srvShop = new Response_Shop_Enter();
            User.EnterShopDate = 307;

            WebSocketStateLobby.Instance.Request_Shop_CheckDate(ShopCorner.DailyCard, 21, buy);
            Assert.Equal(ShopCorner.DailyCard, Await<Request_Shop_CheckDate>(LobbyProtocolType.Request_Shop_CheckDate).corner);
            lobby.Push(LobbyProtocolType.Response_Shop_CheckDate, new Response_Shop_CheckDate { isValid = false });
            Await<Request_Shop_Enter>(LobbyProtocolType.Request_Shop_Enter);
            Assert.Empty(Sent());

            WebSocketStateLobby.Instance.Request_Shop_CheckDate(ShopCorner.DailyCard, 21, buy);
            Await<Request_Shop_CheckDate>(LobbyProtocolType.Request_Shop_CheckDate);
            lobby.Push(LobbyProtocolType.Response_Shop_CheckDate, new Response_Shop_CheckDate { isValid = true });
            var req = Await<Request_Shop_DailyCard_Buy>(LobbyProtocolType.Request_Shop_DailyCard_Buy);
            Assert.Equal("1 21 3", req.buycnt + " " + req.SICODE + " " + req.orderid);
        }
    }
}
