/*
 * Links treasure-chest definitions to their drop classes, boost sets, count groups and the shared
 * drop lists of a DropList_DataTable, then uses those links to roll random items. Optimize groups
 * each list by its key and resolves every row's reference, throwing on the first broken link, so
 * PopItems must run after it. PopItems resolves a chest, possibly redirected through a group by
 * bbid. For each of the chest's drop classes it rolls either one weighted drop, or one weighted
 * boost set whose count rows each roll a drop. Items are appended to the caller's list, and the
 * outcome is reported as a status string.
 */
using DLL_Common;
using System;
using System.Collections.Generic;
using System.Linq;
using DLL_Common.Enums;
using DLL_Common.UserAssets;

namespace DLL_DataTables.DropContainers
{
    public class TCBox_DataTable
    {
        public List<TCBoxPrimeInfo> tcbox_list = new List<TCBoxPrimeInfo>();
        public List<TCBoxDropClassInfo> dropclass_list = new List<TCBoxDropClassInfo>();
        public List<TCBoxBoost_SetInfo> boost_set_list = new List<TCBoxBoost_SetInfo>();
        public List<TCBoxBoost_CountInfo> boost_set_countinfo_list = new List<TCBoxBoost_CountInfo>();
        public List<TCBoxGroupNode> tcboxgroup_list = new List<TCBoxGroupNode>();
        public List<TCBoxPopupList> tcbox_popup_list = new List<TCBoxPopupList>();

        /// <summary>
        /// Filled only by Optimize; each maps a key to every row sharing it, so one chest can own
        /// several drop classes and one class several sets.
        /// </summary>
        protected Dictionary<int, List<TCBoxDropClassInfo>> dic_dropclass_list;
        protected Dictionary<int, List<TCBoxBoost_SetInfo>> dic_boost_set_list;
        protected Dictionary<int, List<TCBoxBoost_CountInfo>> dic_boost_set_countinfo_list;
        protected Dictionary<int, List<TCBoxGroupNode>> dic_tcboxgroup_list;
        protected bool bOpti = false;

        public void Optimize(DropList_DataTable droplistdt)
        {
            if (bOpti) return;

            // Grouping keys: drop classes by idx, boost sets by idx, count rows by gidx, group
            // nodes by refidx.
            dic_dropclass_list = dropclass_list
                .GroupBy(row => row.idx)
                .ToDictionary(row => row.Key, row => row.ToList());

            dic_boost_set_list = boost_set_list
                .GroupBy(row => row.idx)
                .ToDictionary(row => row.Key, row => row.ToList());

            dic_boost_set_countinfo_list = boost_set_countinfo_list
                .GroupBy(row => row.gidx)
                .ToDictionary(row => row.Key, row => row.ToList());

            dic_tcboxgroup_list = tcboxgroup_list
                .GroupBy(row => row.refidx)
                .ToDictionary(row => row.Key, row => row.ToList());

            foreach (TCBoxPrimeInfo tcbox in tcbox_list)
            {
                // A nonzero tcboxgroup_idx marks a chest that redirects to another chest chosen by
                // bbid; otherwise ref_idx names its drop classes, and such a chest gets no
                // grouplist.
                if(0 != tcbox.tcboxgroup_idx)
                {
                    // FirstOrDefault over the dictionary yields a default pair whose Value is null
                    // when no key matches, which is what the following null check detects.
                    tcbox.grouplist = dic_tcboxgroup_list.FirstOrDefault(row => row.Key == tcbox.tcboxgroup_idx).Value;
                    if(null == tcbox.grouplist)
                        throw new Exception(string.Format("tcbox_grouplist_error {0} {1}", tcbox.tcbox_idx, tcbox.tcboxgroup_idx));
                }
                else
                {
                    tcbox.dropclass = dic_dropclass_list.FirstOrDefault(row => row.Key == tcbox.ref_idx).Value;
                    if (null == tcbox.dropclass)
                        throw new Exception(string.Format("tcbox_dropclass_error {0} {1}", tcbox.tcbox_idx, tcbox.ref_idx));
                }
            }

            foreach (TCBoxDropClassInfo dc in dropclass_list)
            {
                // Fix classes point straight into the shared drop lists; every other type points
                // to a boost-set group, so each class ends with exactly one of droplist or setlist
                // set.
                if(dc.type == TCBoxDropClassInfo.DCType.Fix)
                {
                    dc.droplist = droplistdt.dic_drop_item_list.FirstOrDefault(row => row.Key == dc.ref_idx).Value;
                    if (null == dc.droplist)
                        throw new Exception(string.Format("dropclass_fix_droplist_error {0} {1}", dc.idx, dc.ref_idx));
                }
                else
                {
                    dc.setlist = dic_boost_set_list.FirstOrDefault(row => row.Key == dc.ref_idx).Value;
                    if (null == dc.setlist)
                        throw new Exception(string.Format("dropclass_booster_setlist_error {0} {1}", dc.idx, dc.ref_idx));
                }
            }

            foreach (TCBoxBoost_SetInfo set in boost_set_list)
            {
                // Each boost set links to the count rows whose gidx equals its ref_idx.
                set.countlist = dic_boost_set_countinfo_list.FirstOrDefault(row => row.Key == set.ref_idx).Value;
                if (null == set.countlist)
                    throw new Exception(string.Format("setlist_coutlist_error {0} {1}", set.idx, set.ref_idx));
            }

            foreach (TCBoxBoost_CountInfo sc in boost_set_countinfo_list)
            {
                sc.droplist = droplistdt.dic_drop_item_list.FirstOrDefault(row => row.Key == sc.ref_idx).Value;
                if (null == sc.droplist)
                    throw new Exception(string.Format("countlist_droplist_error {0} {1}", sc.gidx, sc.ref_idx));
            }
            

            bOpti = true;
        }

        /// <summary>
        /// Rolls the items of chest chestid into itmlist and stores the chest actually used in
        /// rcid; returns "ok" or an error code, and items from earlier drop classes stay in itmlist
        /// when an error is returned part way.
        /// </summary>
        public string PopItems(int chestid, Random rand, List<ItemCommonDesc> itmlist, int bbid, ref int rcid)
        {
            TCBoxPrimeInfo chest = tcbox_list.FirstOrDefault(row => row.tcbox_idx == chestid);
            if (null == chest)
                return "nochest";

            if(null != chest.grouplist)
            {
                // For a group chest, bbid selects which member chest is really opened; no member
                // with that bbid gives "nochest".
                TCBoxGroupNode realchest = chest.grouplist.FirstOrDefault(row => row.bbid == bbid);
                if (null == realchest)
                    return "nochest";

                chest = tcbox_list.FirstOrDefault(row => row.tcbox_idx == realchest.tcbox_idx);
                if (null == chest)
                    return "nochest";
            }

            // rcid is written only once a chest is resolved; on "nochest" it keeps the caller's
            // value.
            rcid = chest.tcbox_idx;

            for(int i = 0; i < chest.dropclass.Count; i++)
            {
                TCBoxDropClassInfo dc = chest.dropclass[i];
                
                if(null != dc.droplist)
                {
                    drop(rand, dc.ref_idx, dc.droplist, itmlist, 0);
                }
                else
                {
                    // Weighted pick over the sets: with rarities 10 and 30, maxrar is 40 and
                    // randra falls in 0..39. A roll of 25 misses the first interval [0,10), then
                    // cr becomes 10 and the second interval [10,40) matches.
                    int maxrar = dc.setlist.Sum(row => row.rarity);
                    if (1 > maxrar)
                        return "setmaxra_is_zero";

                    int randra = rand.Next(0, maxrar);
                    int cr = 0;
                    for(int si = 0; si < dc.setlist.Count; si++)
                    {
                        TCBoxBoost_SetInfo set = dc.setlist[si];
                        if(cr <= randra && cr + set.rarity > randra)
                        {
                            if(null == set.countlist) return string.Format("errorcountlist_{0}_{1}_{2}", set.idx, set.setidx, set.ref_idx);

                            for (int ci = 0; ci < set.countlist.Count; ci++)
                            {
                                TCBoxBoost_CountInfo cnt = set.countlist[ci];

                                // A count row with a count below 1 or with no drop list stops the
                                // whole roll with an error.
                                if (1 > cnt.count || null == cnt.droplist)
                                    return string.Format("errorcntnodeinfo_{0}_{1}", cnt.gidx, cnt.ref_idx);

                                // The row's count is passed on so that a card drop uses it as v2
                                // instead of rolling one.
                                drop(rand, cnt.ref_idx, cnt.droplist, itmlist, cnt.count);
                            }
                            // Only one set is chosen per drop class.
                            break;
                        }
                        cr += set.rarity;
                    }
                }
            }

            return "ok";
        }

        /// <summary>
        /// Picks one row of drop_itm_list by rarity weight and appends it as an item; cnt above 0
        /// fixes v2 for card rows.
        /// </summary>
        protected string drop(Random rand, int idx, List<DropItemInfo> drop_itm_list, List<ItemCommonDesc> itmlist, int cnt)
        {
            // Same interval scheme as the set pick: each row owns [row_r, row_r + rarity), and a
            // row with rarity 0 can never be chosen.
            int sum = drop_itm_list.Sum(row => row.rarity);
            if(1 > sum)
                return string.Format("fail {0} rarity sum error", idx);

            int rv = rand.Next(0, sum);

            int row_r = 0;
            for (int r = 0; r < drop_itm_list.Count; r++)
            {
                DropItemInfo drop_itm_node = drop_itm_list[r];

                if(row_r <= rv && row_r + drop_itm_node.rarity > rv)
                {
                    ItemCommonDesc itm = new ItemCommonDesc();
                    itm.type = (int)drop_itm_node.type;
                    switch(drop_itm_node.type)
                    {
                        case RewardType.GOLD:
                        case RewardType.GEM:
                            // Inclusive range: v1 100 and v2 200 give Next(100, 201), so 100 to
                            // 200; if v1 is not below v2 the fixed v1 is used.
                            if(drop_itm_node.v1 < drop_itm_node.v2)
                            {
                                itm.v1 = rand.Next(drop_itm_node.v1, drop_itm_node.v2 + 1);
                            }
                            else
                            {
                                itm.v1 = drop_itm_node.v1;
                            }
                            break;
                        case RewardType.CARD_SHIP:
                        case RewardType.CARD_CAPTAIN:
                        case RewardType.CARD_CREW:
                            // v1 is copied unchanged; v2 comes from cnt when cnt is positive,
                            // otherwise from an inclusive roll between v2 and v3, or v2 itself
                            // when v3 is not larger.
                            itm.v1 = drop_itm_node.v1;
                            if(0 < cnt)
                            {
                                itm.v2 = cnt;
                            }
                            else
                            {
                                if (drop_itm_node.v2 < drop_itm_node.v3)
                                {
                                    itm.v2 = rand.Next(drop_itm_node.v2, drop_itm_node.v3 + 1);
                                }
                                else
                                {
                                    itm.v2 = drop_itm_node.v2;
                                }
                            }
                            break;
                        // A row of any other type is picked but adds nothing: this roll yields no item.
                        default:
                            return "ok";
                    }

                    itmlist.Add(itm);
                    break;
                }

                row_r += drop_itm_node.rarity;
            }
            
            return "ok";
        }
    }
}
