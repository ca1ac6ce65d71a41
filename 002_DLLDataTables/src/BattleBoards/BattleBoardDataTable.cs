/*
 * Holds battle-board tables loaded as public row lists and, after Optimize, serves grouped lookups
 * and weighted random map picks from them. Optimize runs once: it groups tiles, building-cost
 * rules, event raise rows, event effects and boss buffs into per-key lists, keeps the first round
 * alarm per round, and builds one InitFortressBoardEX per board from the initFortressList rows
 * sharing its idx. The Get methods and TrySelectMap read only those indexes, so they return null
 * or false until Optimize has run. TrySelectMap draws a kind from a board's weighted picker and
 * returns every fortress_template row of that kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DLL_Common;
using Enums = DLL_Common.Enums;
using DLL_DataTables._CommonClasses;

namespace DLL_DataTables.BattleBoards
{
    public class BattleBoardDesc
    {
        public int idx;
        public string bname;
        public string bicon;
        public int ref_map_idx;
    }

    public class BattleMapDesc
    {
        public int idx;
        public int bbid;
        public int tilelist_key;
        public string background_prefab;
        public string boss_tile_prefab;
        public int boss_id;
        public int boss_HP;
        public int boss_medal_win;      // docu 0 - win count
        public int boss_medal_kill;     // docu 1 - boss death medal
        public int boss_combatdice_no;
        public int max_round;
        public int p1_start;
        public int p2_start;
        public int timer;
        public int roll_timer_restore;
        public int battle_timer;
        public int build_timer;
        public int build_timer_restore;
        public int combo_start_stat;
        public int combo_inc_stat;
        public int ranmap_fortcnt;
        public int can_skill_cnt;
        public int skill_time_round;
    }


    public class BattleBoardTile
    {
        public int kidx;
        public int order;
        public Enums.BattleBoardTileTileType type;
        public int monop_idx;
        public Enums.BattleBoardTileFortBuildType fortbuildtype;
        public int evt_idx;                // event inf key
        public int bdcost_refid;           // buildcost count;
        public string tilePrefabname;       // empty area player don't move
    }

    public class BuildingCostRule
    {
        public enum ContextType
        {
            None,
            build,
            toll,
            tax,
            defeat,
            acc_tax_turn,
            acc_tax_max,
            prstat,
            hlstat,
        }

        public int gidx;
        public int lv;
        public ContextType type;
        public int costvalue;
    }

    public class EventRaiseDesc
    {
        public int kidx;
        public int rarity;
        public int evt_idx;
    }
}

namespace DLL_DataTables._CommonClasses
{
    public class SkillEffectDesc
    {
        public string eftype;
        public string rangeinfo = "nouse"; // if string param it will be disttype
        public Enums.SkillEffect_RangeType rangetype;
        public int ev1;
        public int ev2;
        public int ev3;
        public int ev4;
        public int ev5;

        /// <summary>
        /// Overwrites every field declared here with right's values; fields added by subclasses,
        /// such as evtidx or bidx, are not copied.
        /// </summary>
        public void CopyFrom(SkillEffectDesc right)
        {
            this.eftype = right.eftype;
            this.rangeinfo = right.rangeinfo;
            this.rangetype = right.rangetype;
            this.ev1 = right.ev1;
            this.ev2 = right.ev2;
            this.ev3 = right.ev3;
            this.ev4 = right.ev4;
            this.ev5 = right.ev5;
        }
    }
}

namespace DLL_DataTables.BattleBoards
{
    public class EventSkillEffectDesc : SkillEffectDesc
    {
        public int evtidx;
    }
    public class BossBuffEffectDesc : SkillEffectDesc
    {
        public int bidx;
    }
    public class BossComment
    {
        public int id;
        public int battleboard_id;
        public int round;
        public string boss_comment;
    }

    public class InitFortressDesc
    {
        public int mode;
        public int bbid;
        public int kind;
        public int kind_rate;
    }

    /// <summary>
    /// One slot of the weighted picker: a draw in the half-open range [m_nBegin, m_nEnd) yields
    /// m_nGochaValue.
    /// </summary>
    public class InitFortressNode
    {
        public int m_nGochaValue = 0;
        public int m_nBegin = 0;
        public int m_nEnd = 0;
    }

    /// <summary>
    /// Base of the weighted picker; subclasses fill m_listBoard with contiguous ranges and grow
    /// m_nMaxVal so Select can draw from [m_nMinVal, m_nMaxVal).
    /// </summary>
    public abstract class InitFortressBoard
    {
        /// <summary>
        /// Returns the kind whose range contains one random draw.
        /// </summary>
        public abstract int Select(Random ran);

        /// <summary>
        /// Scale applied to every kind_rate; at 1 the rates are used as given.
        /// </summary>
        protected readonly int m_nRate = 1;

        protected int m_nMinVal = 0;

        protected int m_nMaxVal = 0;

        protected List<InitFortressNode> m_listBoard = new List<InitFortressNode>();
    }

    public class InitFortressBoardEX : InitFortressBoard
    {
        /// <summary>
        /// Lays the rows end to end in list order. Example: kind 2 with rate 3 and then kind 4 with
        /// rate 5 give the ranges [0,3) and [3,8), and m_nMaxVal ends at 8.
        /// </summary>
        public InitFortressBoardEX(List<InitFortressDesc> datas)
        {
            foreach (var x in datas)
            {
                // A zero rate would give an empty range that no draw can hit, so the row is left
                // out.
                if (0 == x.kind_rate)
                    continue;
                int nValue = x.kind_rate * m_nRate;

                InitFortressNode sNode = new InitFortressNode();


                sNode.m_nGochaValue = x.kind;
                sNode.m_nBegin = m_nMaxVal;
                sNode.m_nEnd = m_nMaxVal + nValue;
                m_listBoard.Add(sNode);

                m_nMaxVal += nValue;
            }
        }

        public override int Select(Random ran)
        {
            // Random.Next excludes the upper bound, so the draw lies in [0, m_nMaxVal); with the
            // example ranges a draw of 5 falls in [3,8) and returns kind 4.
            long nSecond = ran.Next(m_nMinVal, m_nMaxVal);
            foreach (var x in m_listBoard)
            {
                if (x.m_nBegin <= nSecond && nSecond < x.m_nEnd)
                {
                    return x.m_nGochaValue;
                }
            }

            // Reached when no row had a nonzero rate: Next(0, 0) returns 0, which no range
            // contains, so kind 1 is returned.
            return 1;
        }
    }

    public class FortressTemplate
    {
        public int kind;
        public int pn;
        public int tileidx;
        public int lv;
    }

    public class RoundAlarmDesc
    {
        public int round;
        public string msg;
    }

    public class BattleBoardDataTable
    {
        public List<BattleBoardDesc> boardList = new List<BattleBoardDesc>();
        public List<BattleMapDesc> map_list = new List<BattleMapDesc>();
        public List<BattleBoardTile> tileList = new List<BattleBoardTile>();
        public List<BuildingCostRule> bdcostList = new List<BuildingCostRule>();
        public List<EventRaiseDesc> event_rc_list = new List<EventRaiseDesc>();
        public List<EventSkillEffectDesc> eventList = new List<EventSkillEffectDesc>();
        public List<BossBuffEffectDesc> bossbuff_list = new List<BossBuffEffectDesc>();

        public List<BossComment> boss_comment = new List<BossComment>();
        public List<InitFortressDesc> initFortressList = new List<InitFortressDesc>();
        public List<FortressTemplate> fortress_template = new List<FortressTemplate>();
        public List<RoundAlarmDesc> round_alarm = new List<RoundAlarmDesc>();


        /// <summary>
        /// Per-key groups built by Optimize; each list keeps its rows in the order they appear in
        /// the source list.
        /// </summary>
        protected Dictionary<int, List<BattleBoardTile>> dic_tilelist = new Dictionary<int, List<BattleBoardTile>>();
        protected Dictionary<int, List<BuildingCostRule>> dic_bdcostlist = new Dictionary<int, List<BuildingCostRule>>();
        protected Dictionary<int, List<EventRaiseDesc>> dic_event_rc_list = new Dictionary<int, List<EventRaiseDesc>>();
        protected Dictionary<int, List<EventSkillEffectDesc>> dic_eventList = new Dictionary<int, List<EventSkillEffectDesc>>();
        protected Dictionary<int, List<BossBuffEffectDesc>> dic_bossbuffList = new Dictionary<int, List<BossBuffEffectDesc>>();
        /// <summary>
        /// One picker per boardList idx; a board with no matching initFortressList rows gets a
        /// picker whose Select always returns 1.
        /// </summary>
        protected Dictionary<int, InitFortressBoardEX> dic_random_map = new Dictionary<int, InitFortressBoardEX>();
        /// <summary>
        /// Keyed by round; only the first row seen for a round is kept.
        /// </summary>
        public Dictionary<int, RoundAlarmDesc> dic_round_alarm = new Dictionary<int, RoundAlarmDesc>();
        
        protected bool bOpti = false;


        public void Optimize()
        {
            // Optimize runs once; rows added later, for example through Add, are not indexed.
            if (bOpti) return;

            List<InitFortressDesc> list = null;
            foreach (var node in boardList)
            {
                list = null;
                // Duplicate board idx values share one picker; the filter on bbid would yield the
                // same rows anyway.
                if (false == dic_random_map.ContainsKey(node.idx))
                {
                    // Rows are matched on bbid and kept in source order, which fixes the range
                    // each kind gets in the picker.
                    list = initFortressList.Where(x => x.bbid == node.idx).ToList();
                    dic_random_map.Add(node.idx, new InitFortressBoardEX(list));
                }
            }

            for (int i = 0; i < tileList.Count; ++i)
            {
                var node = tileList[i];
                // When the key is absent, FirstOrDefault over the dictionary yields a default pair
                // whose Value is null, which signals a new group; the four groupings below use the
                // same pattern.
                List<BattleBoardTile> list1 = dic_tilelist.FirstOrDefault(row => row.Key == node.kidx).Value;
                if (null == list1)
                {
                    list1 = new List<BattleBoardTile>();
                    dic_tilelist.Add(node.kidx, list1);
                }
                list1.Add(node);
            }

            for (int i = 0; i < bdcostList.Count; ++i)
            {
                var node = bdcostList[i];
                List<BuildingCostRule> list1 = dic_bdcostlist.FirstOrDefault(row => row.Key == node.gidx).Value;
                if (null == list1)
                {
                    list1 = new List<BuildingCostRule>();
                    dic_bdcostlist.Add(node.gidx, list1);
                }
                list1.Add(node);
            }

            for (int i = 0; i < event_rc_list.Count; ++i)
            {
                var node = event_rc_list[i];
                List<EventRaiseDesc> list1 = dic_event_rc_list.FirstOrDefault(row => row.Key == node.kidx).Value;
                if (null == list1)
                {
                    list1 = new List<EventRaiseDesc>();
                    dic_event_rc_list.Add(node.kidx, list1);
                }
                list1.Add(node);
            }

            for (int i = 0; i < eventList.Count; ++i)
            {
                var node = eventList[i];
                List<EventSkillEffectDesc> list1 = dic_eventList.FirstOrDefault(row => row.Key == node.evtidx).Value;
                if (null == list1)
                {
                    list1 = new List<EventSkillEffectDesc>();
                    dic_eventList.Add(node.evtidx, list1);
                }
                list1.Add(node);
            }

            for (int i = 0; i < bossbuff_list.Count; ++i)
            {
                var node = bossbuff_list[i];
                List<BossBuffEffectDesc> list1 = dic_bossbuffList.FirstOrDefault(row => row.Key == node.bidx).Value;
                if (null == list1)
                {
                    list1 = new List<BossBuffEffectDesc>();
                    dic_bossbuffList.Add(node.bidx, list1);
                }
                list1.Add(node);
            }


            foreach(RoundAlarmDesc row in round_alarm)
            {
                if(false == dic_round_alarm.ContainsKey(row.round))
                {
                    dic_round_alarm.Add(row.round, row);
                }
            }

            bOpti = true;
        }
        /// <summary>
        /// Appends right's board, tile, building-cost, event raise and event effect rows; its other
        /// lists are not merged. Call it before Optimize, since the indexes are built only once.
        /// </summary>
        public void Add(BattleBoardDataTable right)
        {
            this.boardList.AddRange(right.boardList);
            this.tileList.AddRange(right.tileList);
            this.bdcostList.AddRange(right.bdcostList);
            this.event_rc_list.AddRange(right.event_rc_list);
            this.eventList.AddRange(right.eventList);
        }


        /// <summary>
        /// These getters return the stored list itself, so changes a caller makes to it show up in
        /// the table, and they return null for a key with no rows.
        /// </summary>
        public List<BattleBoardTile> GetTileList(int idx)
        {
            return dic_tilelist.FirstOrDefault(row => row.Key == idx).Value;
        }
        public List<BuildingCostRule> GetBuildingCostRuleList(int gidx)
        {
            return dic_bdcostlist.FirstOrDefault(row => row.Key == gidx).Value;
        }
        public List<EventRaiseDesc> GetEventRaiseDescList(int gidx)
        {
            return dic_event_rc_list.FirstOrDefault(row => row.Key == gidx).Value;
        }
        public List<EventSkillEffectDesc> GetEventSkillEffectList(int eidx)
        {
            return dic_eventList.FirstOrDefault(row => row.Key == eidx).Value;
        }

        public List<BossBuffEffectDesc> GetBossBuffEffectList(int idx)
        {
            return dic_bossbuffList.FirstOrDefault(row => row.Key == idx).Value;
        }
        /// <summary>
        /// Returns false only when bbid had no board in boardList at Optimize time; otherwise
        /// outmap is a new list that may be empty when no template has the drawn kind.
        /// </summary>
        public bool TrySelectMap(Random rand, int bbid, out List<FortressTemplate> outmap)
        {
            outmap = null;
            if (false == dic_random_map.ContainsKey(bbid)) return false;
            int hit = dic_random_map[bbid].Select(rand);
            // The filter reads fortress_template directly, so template rows need no indexing by
            // Optimize.
            outmap = fortress_template.Where(x => x.kind == hit).ToList();
            return true;
        }

        /// <summary>
        /// Uses kind 1 without drawing and always returns true, even when outmap is empty.
        /// </summary>
        public bool TrySelectTutoMap(out List<FortressTemplate> outmap)
        {
            outmap = fortress_template.Where(x => x.kind == 1).ToList();
            return true;
        }

    }
}
