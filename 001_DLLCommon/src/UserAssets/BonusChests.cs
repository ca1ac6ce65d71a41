using System.Collections.Generic;

namespace DLL_Common.UserAssets
{
    /// <summary>
    /// In an update pack a null freeBC or gpBC means that kind of chest did not change.
    /// </summary>
    public class BonusChestsCabinet
    {
        public FreeBonusChests freeBC;
        public GamePointBonusChests gpBC;
    }

    public class FreeBonusChests
    {
        public class ChestNode
        {
            public int chidx;
            public int RemainTime;      // seconds until it opens
        }
        public List<ChestNode> list = new List<ChestNode>();
    }

    /// <summary>
    /// Medal chests: cnt medals gathered towards the chest of board bbid, which opens tcbox_idx.
    /// </summary>
    public class GamePointBonusChests
    {
        public class ChestNode
        {
            public int chidx;
            public int bbid;
            public int tcbox_idx;
            public int cnt;
        }
        public List<ChestNode> list = new List<ChestNode>();
    }
}
