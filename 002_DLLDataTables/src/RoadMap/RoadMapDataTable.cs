/*
 * Holds road map reward rows and builds two indexes in Optimize: dic_roadmap by unique idx, and
 * dic_roadmap_list grouping rows by bbid in list order.
 */
using System.Collections.Generic;
using System;
using DLL_Common.Enums;

namespace DLL_DataTables.RoadMap
{
    public class RoadMapDesc
    {
        public int idx;
        public int bbid;
        public int btpt; 
        public RewardType reward_type;
        public int reward_v1;
        public int reward_v2;
    }

    public class RoadMapDataTable
    {
        public List<RoadMapDesc> roadmap_list = new List<RoadMapDesc>();

        public Dictionary<int, RoadMapDesc> dic_roadmap = new Dictionary<int, RoadMapDesc>();
        public Dictionary<int, List<RoadMapDesc>> dic_roadmap_list = new Dictionary<int, List<RoadMapDesc>>();

        public void Optimize()
        {
            if (bOpti) return;

            RoadMapDesc rd_d;
            foreach (var x in roadmap_list)
            {
                rd_d = x;
                // A repeated idx keeps the first row and sets bValid, so Valid then throws.
                if (dic_roadmap.ContainsKey(rd_d.idx)) bValid = true;
                else dic_roadmap.Add(rd_d.idx, rd_d);
            }


            // This pass uses every row, including those with a repeated idx, so a bbid list may
            // hold rows that are absent from dic_roadmap.
            foreach (var x in roadmap_list)
            {
                rd_d = x;
                if (!dic_roadmap_list.ContainsKey(rd_d.bbid)) dic_roadmap_list.Add(rd_d.bbid, new List<RoadMapDesc>());
                dic_roadmap_list[rd_d.bbid].Add(rd_d);
            }

            bOpti = true;
        }

        public void Valid()
        {
            if (bValid) throw new System.Exception("RoadMapDataTable duplicate idx");
        }

        protected bool bOpti = false;
        protected bool bValid = false;
    }
}
