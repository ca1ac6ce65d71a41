/*
 * Caches one BattleBoard_EventTile_EventInfo per tile kidx in a static dictionary shared by all
 * callers, building it on first request from the given data table's event raise rows and their
 * effect lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DLL_Common;

namespace DLL_DataTables.BattleBoards
{
    public class BattleBoard_EventTile_EventInfo_List
    {
        protected static Dictionary<int, BattleBoard_EventTile_EventInfo> list = new Dictionary<int, BattleBoard_EventTile_EventInfo>();
        public static BattleBoard_EventTile_EventInfo GetEventInfo(int kidx, BattleBoardDataTable datatable)
        {
            // The lock covers both the lookup and the insert, so concurrent first requests for one
            // kidx build a single entry.
            lock (list)
            {
                BattleBoard_EventTile_EventInfo node = list.FirstOrDefault(row => row.Key == kidx).Value;
                // A cached entry is returned later no matter which datatable is passed; a kidx
                // with no raise rows is not cached and is looked up again on each call.
                if (null == node)
                {
                    var evt_list = datatable.GetEventRaiseDescList(kidx);
                    if (null == evt_list) return null;
                    if (0 >= evt_list.Count) return null;
                    node = new BattleBoard_EventTile_EventInfo();
                    foreach (var evt in evt_list)
                    {
                        var evt_node = new BattleBoard_EventTile_EventInfo.EventRaiseClassNode();
                        evt_node.desc = evt;
                        evt_node.evtEffectList = datatable.GetEventSkillEffectList(evt.evt_idx);
                        //share object
                        node.rclist.Add(evt_node);
                    }
                    list.Add(kidx, node);
                }
                
                return node;
            }
        }
    }
}
