/*
 * Holds the weighted event candidates of one event tile and draws one of them in proportion to its
 * rarity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DLL_Common;
using DLL_DataTables._CommonClasses;

namespace DLL_DataTables.BattleBoards
{
    public class BattleBoard_EventTile_EventInfo
    {
        public class EventRaiseClassNode
        {
            public EventRaiseDesc desc;
            public List<EventSkillEffectDesc> evtEffectList;
        }
        public List<EventRaiseClassNode> rclist = new List<EventRaiseClassNode>();

        public EventRaiseClassNode Drop(Random rand)
        {
            // Example: rarities 2 and 3 give a total of 5; draws 0–1 return the first node and 2–4
            // the second. With no nodes or all rarities zero the draw is 0, nothing matches and
            // null is returned.
            int totalrarity = rclist.Sum(row => row.desc.rarity);
            int hit = rand.Next(0, totalrarity);
            int acc = 0;
            foreach (var node in rclist)
            {
                if (acc <= hit && (acc + node.desc.rarity) > hit)
                    return node;
                acc += node.desc.rarity;
            }
            return null;
        }
    }
}
