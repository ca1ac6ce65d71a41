/*
 * Indexes adventure record and daily rows by idx so they can be looked up directly. Optimize
 * copies each list into its dictionary once. A repeated idx keeps the first row and raises a flag,
 * and Valid turns that flag into an exception, so Valid is only meaningful after Optimize. Reward
 * rows and event rows are not indexed here.
 */
using System;
using System.Collections.Generic;
using DLL_Common;
using DLL_Common.Enums;
using DLL_Common.Adventure;
using DLL_Common.FlatData;

namespace DLL_DataTables.Adventure
{
    /// <summary>
    /// Shared columns of the adventure row types; idx is the key that Optimize indexes record and
    /// daily rows by.
    /// </summary>
    public class AdventureCommon
    {
        public int idx;
        public AdventureGroup adventureGroup;
        public string descTitle;
        public string descSub;
        public AdventureType adventureType;
        public int adventure_base;
        public int adventure_next;
        public int value;
        public int times;
        public int reward_idx;
        public bool bNotice;
    }

    public class AdventureRecord : AdventureCommon
    {

    }


    public class AdventureEvent : AdventureCommon
    {
        public AdventureEventType event_type;
        public int end_time_min;
    }

    public class AdventureDaily : AdventureCommon
    {
        public AdventureDailyType dailyType;
        public int slot;
    }

    public class AdventureReward
    {
        public int idx;
        public RewardType type;
        public int v1;
        public int v2;
        public int v3;
    }

    public class Adventure_DataTable
    {
        public List<AdventureRecord> DT_AdventureRecord = new List<AdventureRecord>();
        public List<AdventureDaily> DT_AdventureDaily = new List<AdventureDaily>();

        public List<AdventureReward> DT_AdventureReward = new List<AdventureReward>();

        public Dictionary<int, AdventureRecord> dic_record = new Dictionary<int, AdventureRecord>();
        public Dictionary<int, AdventureDaily> dic_daily = new Dictionary<int, AdventureDaily>();
        /// <summary>
        /// Set by the first Optimize call, so later calls return at once and rows added to the
        /// lists afterwards are never indexed.
        /// </summary>
        protected bool bOpti = false;
        /// <summary>
        /// Raised by Optimize when an idx repeats and never cleared in this class; Valid reports
        /// it.
        /// </summary>
        protected bool bValid = false;
        public void Optimize()
        {
            if (bOpti) return;

            foreach (AdventureRecord x in DT_AdventureRecord)
            {
                // With a duplicate idx the first row stays in the dictionary and the later one is
                // dropped; for example, two records with idx 5 leave the first in dic_record and
                // make Valid throw.
                if (dic_record.ContainsKey(x.idx))
                    bValid = true;
                else
                    dic_record.Add(x.idx, x);
            }

            foreach(AdventureDaily x in DT_AdventureDaily)
            {
                if (dic_daily.ContainsKey(x.idx))
                    bValid = true;
                else
                    dic_daily.Add(x.idx, x);
            }

            bOpti = true;
        }

        /// <summary>
        /// Before Optimize has run, bValid is still false and this returns without checking
        /// anything.
        /// </summary>
        public void Valid()
        {
            if (bValid) throw new Exception("Adventure_DataTable duplicate idx");
        }
    }
}
