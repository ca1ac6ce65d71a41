/*
 * Picks treasure-box ids for bonus chests by weighted random draw. Optimize groups quality rows by
 * reward_ref into BoardGamePointChestList objects, which split them by quality and then bbid into
 * BoardGamePointChest tables of consecutive weight ranges. PopTCBox and PopFreeTCBox find a chest
 * row by chidx, follow its reward_ref to those tables and draw a box id. getRewardDesc and
 * getFreeRewardDesc then match the drawn id back to a reward row. Optimize must run first, or
 * every dic_bgp_list lookup misses and the pop methods return null or 0.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using DLL_Common.Enums;

namespace DLL_DataTables.Rewards
{
    /// <summary>
    /// Result of PopTCBox: whether opc reached the chest's quality_cnt, and the drawn box id, which
    /// is 0 when no table or range matched.
    /// </summary>
    public class PopTCBoxResult
    {
        public bool init_opc;
        public int tcbox_idx;
    }

    /// <summary>
    /// One weighted slot: a draw r picks tcbox_id when m_nBegin &lt;= r &lt; m_nEnd.
    /// </summary>
    public class BoardNode
    {
        public int tcbox_id = 0;
        public int m_nBegin = 0;
        public int m_nEnd = 0;
    }
    public class BoardGamePointChest
    {
        /// <summary>
        /// Weight multiplier applied to each rarity. It is fixed at 1, so a rarity counts as its
        /// own weight.
        /// </summary>
        public readonly int m_nRate = 1;
        public int m_nMinVal = 0;
        public int m_nMaxVal = 0;
        protected List<BoardNode> m_listBoard = new List<BoardNode>();

        public void Add(BoardNode node)
        {
            m_listBoard.Add(node);
        }

        /// <summary>
        /// Draws r in [m_nMinVal, m_nMaxVal) and returns the first node whose range holds it. With
        /// rarities 3 and 5 added, the nodes are [0,3) and [3,8) and m_nMaxVal is 8, so r = 5 picks
        /// the second box. Returns 0 if no node matches, as when nothing was added and both bounds
        /// are 0.
        /// </summary>
        public int Gocha(System.Random ran)
        {
            var r = ran.Next(m_nMinVal, m_nMaxVal);
            foreach (var e in m_listBoard)
            {
                if (e.m_nBegin <= r && r < e.m_nEnd)
                    return e.tcbox_id;
            }

            return 0;
        }
    }
    public class BoardGamePointChestList
    {
        //                   quality::list<grade,BoardGamePointChest>
        public Dictionary<eQuality, Dictionary<int, BoardGamePointChest>> dic_chestList = new Dictionary<eQuality, Dictionary<int, BoardGamePointChest>>();

        /// <summary>
        /// Appends one quality row as a new range after the existing ones, creating the quality and
        /// bbid tables on first use. Each range is rarity times m_nRate wide, so a rarity of 0 adds
        /// a range that can never be drawn.
        /// </summary>
        public void Add(int bbid, BonusChestsQualityDesc bc_rd)
        {
            if (!dic_chestList.ContainsKey((eQuality)bc_rd.quality))
            {
                dic_chestList.Add((eQuality)bc_rd.quality, new Dictionary<int, BoardGamePointChest>());
            }

            if (!dic_chestList[(eQuality)bc_rd.quality].ContainsKey(bbid))
            {
                dic_chestList[(eQuality)bc_rd.quality].Add(bbid, new BoardGamePointChest());
            }

            int nRarityVal = bc_rd.rarity * dic_chestList[(eQuality)bc_rd.quality][bbid].m_nRate;

            BoardNode node = new BoardNode();
            node.tcbox_id = bc_rd.tcbox_id;
            node.m_nBegin = dic_chestList[(eQuality)bc_rd.quality][bbid].m_nMaxVal;
            node.m_nEnd = dic_chestList[(eQuality)bc_rd.quality][bbid].m_nMaxVal + nRarityVal;
            dic_chestList[(eQuality)bc_rd.quality][bbid].Add(node);
            dic_chestList[(eQuality)bc_rd.quality][bbid].m_nMaxVal += nRarityVal;
        }

        public int Gocha(eQuality quality, int bbid, System.Random ran)
        {
            if (!dic_chestList.ContainsKey(quality)) return 0;
            if (!dic_chestList[quality].ContainsKey(bbid)) return 0;
            return dic_chestList[quality][bbid].Gocha(ran);
        }
    }

    public class BonusChests_RewardDesc
    {
        public int reward_ref;
        public int tcbox_id;
        public int bbgrade;
        public GamePointBonusChestType type;
        public int needpoint;
        public int openbygem_perone;
    }

    public class BonusChests_GamePointChestDesc
    {
        public int chidx;
        public string name_desc;
        public string expl_desc;
        public string icon;
        public int quality_cnt;
        public int reward_ref;
        public int init_tcbox_id;
    }

    public class BonusChests_FreeChestDesc
    {
        public int chidx;
        public string name_desc;
        public string expl_desc;
        public int open_secs;
        public int max_stack;
        public int reward_ref;
        public int init_tcbox_id;
    }

    public class BonusChestsQualityDesc
    {
        public int reward_ref;
        public int tcbox_id;
        public int bbid;
        public int quality;
        public int rarity;
    }

    public class BonusChestsDataTable
    {
        public List<BonusChests_FreeChestDesc> freeChest_List = new List<BonusChests_FreeChestDesc>();
        public List<BonusChests_GamePointChestDesc> gpChest_List = new List<BonusChests_GamePointChestDesc>();
        public List<BonusChests_RewardDesc> rewardinfo_list = new List<BonusChests_RewardDesc>();
        public List<BonusChestsQualityDesc> quality_list = new List<BonusChestsQualityDesc>();

        public void Optimize()
        {
            if (bOpti) return;

            // Rows are stored under their own reward_ref and bbid, so a chest reaches them only
            // through a matching reward_ref.
            foreach (var x in gpChest_List)
            {
                foreach (var y in quality_list)
                {
                    if (!dic_bgp_list.ContainsKey(y.reward_ref))
                    {
                        dic_bgp_list.Add(y.reward_ref, new BoardGamePointChestList());
                    }

                    dic_bgp_list[y.reward_ref].Add(y.bbid, y);
                }
            }
            bOpti = true;
        }

        public void Valid()
        {
            if (bValid) throw new System.Exception("BonusChestsDataTable Valid");
        }

        /// <summary>
        /// An opc at or above the chest's quality_cnt switches the draw to High. With quality_cnt
        /// 5, opc 5 draws High and sets init_opc true, while opc 4 draws Normal and sets it false.
        /// Returns null for an unknown chidx or a reward_ref with no tables.
        /// </summary>
        public PopTCBoxResult PopTCBox(int chestid, int bbid, int opc, System.Random rand)
        {
            var chest_data = gpChest_List.FirstOrDefault(x => x.chidx == chestid);
            if (null == chest_data)
            {
                return null;
            }

            if (!dic_bgp_list.ContainsKey(chest_data.reward_ref))
            {
                return null;
            }

            eQuality qd = eQuality.Normal;
            if (chest_data.quality_cnt <= opc) qd = eQuality.High;

            var res = new PopTCBoxResult();
            res.init_opc = chest_data.quality_cnt > opc ? false : true;
            res.tcbox_idx = dic_bgp_list[chest_data.reward_ref].Gocha(qd, bbid, rand);
            return res;
        }

        //파밍 열때
        public int PopFreeTCBox(int chestid, int bbid, System.Random rand)
        {
            var chest_data = freeChest_List.FirstOrDefault(x => x.chidx == chestid);
            if (null == chest_data)
            {
                return 0;
            }

            if (!dic_bgp_list.ContainsKey(chest_data.reward_ref))
            {
                return 0;
            }
            // Free chests always draw from the Normal tables.
            return dic_bgp_list[chest_data.reward_ref].Gocha(eQuality.Normal, bbid, rand);
        }

        /// <summary>
        /// The bbid argument is compared with bbgrade on reward rows. Returns null when the chest
        /// is unknown, when its reward_ref has no draw tables, or when no reward row matches all
        /// three values.
        /// </summary>
        public BonusChests_RewardDesc getRewardDesc(int chestid, int bbid, int tcbox_id)
        {
            var gp_data = gpChest_List.FirstOrDefault(x => x.chidx == chestid);
            if (null == gp_data) return null;
            if (!dic_bgp_list.ContainsKey(gp_data.reward_ref)) return null;

            return rewardinfo_list.FirstOrDefault(x => x.tcbox_id == tcbox_id && x.reward_ref == gp_data.reward_ref && x.bbgrade == bbid);
        }

        /// <summary>
        /// Does the same lookup as getRewardDesc but starts from freeChest_List, so a chidx is
        /// found only in the list that matches the pop method that drew it.
        /// </summary>
        public BonusChests_RewardDesc getFreeRewardDesc(int chestid, int bbid, int tcbox_id)
        {
            var gp_data = freeChest_List.FirstOrDefault(x => x.chidx == chestid);
            if (null == gp_data) return null;
            if (!dic_bgp_list.ContainsKey(gp_data.reward_ref)) return null;

            return rewardinfo_list.FirstOrDefault(x => x.tcbox_id == tcbox_id && x.reward_ref == gp_data.reward_ref && x.bbgrade == bbid);
        }

        protected bool bOpti = false;
        protected bool bValid = false;
        /// <summary>
        /// Filled by Optimize and keyed by the reward_ref that chest rows and quality rows share.
        /// </summary>
        protected Dictionary<int, BoardGamePointChestList> dic_bgp_list = new Dictionary<int, BoardGamePointChestList>();
    }
}
