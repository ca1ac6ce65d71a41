/*
 * Holds the starting assets and deck slot rows given to a new user, and checks them. Valid runs
 * CheckSlot and then CheckGiveCard, and throws on the first one that fails. Optimize only marks
 * the table as processed and builds nothing.
 */
using System;
using System.Collections.Generic;
using DLL_Common.Enums;

namespace DLL_DataTables.Newbie
{
    public class Newbie_DeckDesc
    {
        public int deckid;
        public RewardType slot_type;
        public int slot_id;
        public int cardid;
    }

    public class NewbieAssetsDesc
    {
        public AssetCategory category;
        public RewardType type;
        public int idx;
        public int amount;
    }

    public class NewbieStartDataTablee
    {
        public List<NewbieAssetsDesc> newbie_assets = new List<NewbieAssetsDesc>();
        public List<Newbie_DeckDesc> newbie_decks = new List<Newbie_DeckDesc>();

        public void Optimize()
        {
            if (bOpti) return;

            bOpti = true;
        }

        public void Valid()
        {
            if (!CheckSlot()) throw new System.Exception(string.Format("NewbieStartDataTablee slot error "));
            if (!CheckGiveCard()) throw new System.Exception(string.Format("NewbieStartDataTablee give card error "));
        }



        /// <summary>
        /// For each deck, card slot ids must be exactly 0..max with no gaps or repeats, checked by
        /// distinct ids, their count and sum: slots 0,1,2,3 give 6 and max 3 gives 0+1+2+3 = 6.
        /// </summary>
        protected bool CheckSlot()
        {
            // Collects each distinct deck id once, so every deck is checked a single time however
            // many rows it has.
            Dictionary<int, int> D_deck = new Dictionary<int, int>();
            foreach (var x in newbie_decks)
            {
                if (!D_deck.ContainsKey(x.deckid))
                {
                    D_deck.Add(x.deckid, x.deckid);
                }
            }

            int slot_sum = 0;
            int max_slot = 0;
            foreach (var x in D_deck)
            {
                slot_sum = 0;
                max_slot = 0;
                HashSet<int> seen_slots = new HashSet<int>();

                foreach (var y2 in newbie_decks)
                {
                    if (x.Value != y2.deckid) continue;
                    // Only Card rows take part in the slot check, so rows of other slot types may
                    // use any slot_id.
                    if (y2.slot_type != RewardType.Card) continue;
                    // A repeated slot id within one deck fails at once.
                    if (!seen_slots.Add(y2.slot_id)) return false;
                    slot_sum += y2.slot_id;
                    if (max_slot < y2.slot_id) max_slot = y2.slot_id;
                }
                // The count must equal max+1: slots 0 and 2 give a count of 2, but a max of 2
                // needs 3, so the deck fails. A deck with no card rows skips this check and
                // passes, because both sums stay 0.
                if (seen_slots.Count > 0 && seen_slots.Count != max_slot + 1) return false;
                int expected_slot_sum = 0;

                for (int i = max_slot; i >= 0; i--)
                {
                    expected_slot_sum += i;
                }

                if (expected_slot_sum != slot_sum) return false;
            }

            return true;
        }

        /// <summary>
        /// Requires every deck row, whatever its slot_type, to have a cardid equal to some asset
        /// idx. Asset category and type are not compared, and an empty newbie_decks passes.
        /// </summary>
        protected bool CheckGiveCard()
        {
            foreach (var x in newbie_decks)
            {
                bool b_conti = false;
                foreach (var x2 in newbie_assets)
                {
                    if (x.cardid == x2.idx) b_conti = true;
                }

                if (b_conti == false) return false;
            }

            return true;
        }
        protected bool bOpti = false;
    }
}
