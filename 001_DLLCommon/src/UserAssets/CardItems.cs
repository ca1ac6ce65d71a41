/*
 * Owned cards and dice as reward packs carry them: ID is the table id, Lv the level, and SID the
 * serial of one owned copy. The three card kinds share one shape. A dice carries DiceOpt kind and
 * value pairs, split into base and added lists, where cards carry Cnt.
 */
using System.Collections.Generic;
using DLL_Common.Enums;

namespace DLL_Common.UserAssets
{
    public class CaptainCardItem
    {
        public int ID;
        public int Lv;
        /// <summary>
        /// Deck slots store this SID, and Util.GetCardID_SID maps it back to ID.
        /// </summary>
        public long SID;
        public int Cnt;
    }

    public class ShipCardItem
    {
        public int ID;
        public int Lv;
        public long SID;
        public int Cnt;
    }

    public class CrewCardItem
    {
        public int ID;
        public int Lv;
        public long SID;
        public int Cnt;
    }

    public class DiceOpt
    {
        public eDiceOpt dice_opt;
        public int value;
    }

    public class DiceOptList
    {
        public List<DiceOpt> base_list = new List<DiceOpt>();
        public List<DiceOpt> add_list = new List<DiceOpt>();
    }

    public class DiceItem
    {
        public int ID;
        public int Lv;
        public long SID;
        public DiceOptList opts = new DiceOptList();
    }
}
