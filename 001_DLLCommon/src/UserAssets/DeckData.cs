/*
 * Fleet layouts: DeckData holds five slot lists, and Deck wraps one of them. Card slots keep the
 * card's id, level and serial. Dice slots keep the dice's id, serial and its base and added
 * options.
 */
using System.Collections.Generic;

namespace DLL_Common.UserAssets
{
    /// <summary>
    /// The slots of one fleet; idx is the 1-based slot position.
    /// </summary>
    public class DeckData
    {
        public class CardSlot
        {
            public int idx;
            public int card_idx;
            public int card_lv;
            /// <summary>
            /// SetMyDeckCaptain, SetMyDeckShip and SetMyDeckCrew take this serial. If the player
            /// holds no card with it, they leave the slot as it was.
            /// </summary>
            public long card_sid;
        }

        public class DiceSlot
        {
            public int idx;
            public int dice_idx;
            public long dice_sid;
            /// <summary>
            /// Uses the same base and added split as DiceItem.opts.
            /// </summary>
            public DiceOptList ab = new DiceOptList();
        }

        public List<CardSlot> captainSlots = new List<CardSlot>();
        public List<CardSlot> shipSlots = new List<CardSlot>();
        public List<CardSlot> crewSlots = new List<CardSlot>();
        public List<DiceSlot> mdiceSlots = new List<DiceSlot>();
        public List<DiceSlot> adiceSlots = new List<DiceSlot>();
    }

    public class Deck
    {
        public DeckData deckdata = new DeckData();
    }
}
