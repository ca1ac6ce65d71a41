/*
 * Builds and caches, per board id, one combined view of a board's description row, its map row and
 * its tile list, plus an index of tile orders grouped by monop_idx. Get holds a lock on the shared
 * static cache for the whole lookup and build, so concurrent callers asking for the same id get
 * one instance. If any of the three source rows is missing, Get returns null and caches nothing,
 * so a later call tries again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DLL_Common;

namespace DLL_DataTables.BattleBoards.Managed
{
    public class ManagedBattleBoardInfo
    {
        
        /// <summary>
        /// Maps each positive monop_idx to the distinct order values of tiles carrying it, in
        /// tile-list order; tiles (3,5), (3,7), (3,5) give 3 -&gt; [5, 7].
        /// </summary>
        public Dictionary<int,List<int>> monop_list = new Dictionary<int,List<int>>();
               
        

        public BattleBoardDesc bbd;
        public BattleMapDesc map;
        public List<BattleBoardTile> tilelist;

        /// <summary>
        /// Shared by all callers and written only inside Get while the lock is held.
        /// </summary>
        protected static Dictionary<int, ManagedBattleBoardInfo > list = new Dictionary<int, ManagedBattleBoardInfo>();

        public static ManagedBattleBoardInfo Get(int bbid,BattleBoardDataTable datatable)
        {
            lock (list)
            {
                // On a miss the default pair's Value is null, which sends control into the build
                // branch.
                var ret = list.FirstOrDefault(row => row.Key == bbid).Value;
                if (null == ret)
                {
                    var bbd = datatable.boardList.FirstOrDefault(row => row.idx == bbid);
                    if (null == bbd) return null;
                    BattleMapDesc map = datatable.map_list.FirstOrDefault(x => x.bbid == bbid);
                    if (null == map) return null;
                    List<BattleBoardTile> tilelist = datatable.GetTileList(map.tilelist_key);
                    if (null == tilelist) return null;
                    
                    ret = new ManagedBattleBoardInfo();
                    ret.bbd = bbd;
                    ret.map = map;
                    ret.tilelist = tilelist;

                    foreach (var tn in ret.tilelist)
                    {
                        // Tiles with zero or negative monop_idx belong to no group and are
                        // skipped.
                        if (0 < tn.monop_idx)
                        {
                            var tnlist = ret.monop_list.FirstOrDefault(row => row.Key == tn.monop_idx).Value;
                            if (null == tnlist)
                            {
                                tnlist = new List<int>();
                                ret.monop_list.Add(tn.monop_idx,tnlist);
                            }
                            if (!tnlist.Contains(tn.order))
                                tnlist.Add(tn.order);
                        }
                    }
                    
                    // 루프전에 이미 락을 걸었으므로 바로 추가...
                    list.Add(bbid, ret);
                }
                


                return ret;
            }
        }
    }
}
