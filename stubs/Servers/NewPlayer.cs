// The lobby's check-in of a new player, as the game's server makes it from the newbie-start table
// (DT_NewbieStart.json beside the program): wallet, cards and dice given, and the decks they sit in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;
using DLL_Common.UserAssets;
using DLL_DataTables.Newbie;
using Newtonsoft.Json;

namespace Servers
{
    public static class NewPlayer
    {
        static readonly NewbieStartDataTablee table = Load();

        static NewbieStartDataTablee Load()
        {
            var t = JsonConvert.DeserializeObject<NewbieStartDataTablee>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "DT_NewbieStart.json")));
            t.Optimize();
            t.Valid();
            return t;
        }

        public static void Fill(Response_CheckIn res, long uid)
        {
            res.accPrimeIf.uid = uid;
            res.accPrimeIf.nick = "Pirate" + uid;
            res.fcPack = new FinanceAssetWallets(0);
            res.BCC = new BonusChestsCabinet { freeBC = new FreeBonusChests(), gpBC = new GamePointBonusChests() };
            // No tutorial match is played here: the title tutorial counts as done, so the client goes on to the lobby.
            res.tuto_list.Add(new TutorialInfo { tuto_step = 1, bDone = true });

            // Each card or dice given gets a serial (SID); a deck's card row is a captain, ship or crew slot by that card's type.
            var sids = new Dictionary<int, long>();
            var kinds = new Dictionary<int, RewardType>();
            foreach (var a in table.newbie_assets)
            {
                long sid = sids.Count + 1;
                switch (a.type)
                {
                    case RewardType.GOLD: res.fcPack.GOLD.free_cur += a.amount; continue;
                    case RewardType.GEM: res.fcPack.GEM.free_cur += a.amount; continue;
                    case RewardType.CARD_CAPTAIN: res.captainCardList.Add(new CaptainCardItem { ID = a.idx, Lv = 1, SID = sid, Cnt = a.amount }); break;
                    case RewardType.CARD_SHIP: res.shipCardList.Add(new ShipCardItem { ID = a.idx, Lv = 1, SID = sid, Cnt = a.amount }); break;
                    case RewardType.CARD_CREW: res.crewCardList.Add(new CrewCardItem { ID = a.idx, Lv = 1, SID = sid, Cnt = a.amount }); break;
                    case RewardType.DICE: res.diceList.Add(new DiceItem { ID = a.idx, Lv = 1, SID = sid }); break;
                    default: continue;
                }
                sids[a.idx] = sid;
                kinds[a.idx] = a.type;
            }
            foreach (var row in table.newbie_decks.OrderBy(r => r.deckid).ThenBy(r => r.slot_id))
            {
                while (res.deckList.Count < row.deckid) res.deckList.Add(new Deck());
                var deck = res.deckList[row.deckid - 1].deckdata;
                var kind = row.slot_type == RewardType.Card ? kinds[row.cardid] : row.slot_type;
                if (kind == RewardType.DICE)
                {
                    deck.mdiceSlots.Add(new DeckData.DiceSlot { idx = deck.mdiceSlots.Count + 1, dice_idx = row.cardid, dice_sid = sids[row.cardid] });
                    continue;
                }
                var slots = kind == RewardType.CARD_CAPTAIN ? deck.captainSlots : kind == RewardType.CARD_SHIP ? deck.shipSlots : deck.crewSlots;
                slots.Add(new DeckData.CardSlot { idx = slots.Count + 1, card_idx = row.cardid, card_lv = 1, card_sid = sids[row.cardid] });
            }
        }
    }
}
