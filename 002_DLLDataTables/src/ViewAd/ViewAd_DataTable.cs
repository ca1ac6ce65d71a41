/*
 * Loads ad-view rules, one per ad type, and indexes them by type. Optimize fills dic_viewAd from
 * viewAd_list once and flags a repeated type instead of throwing. Valid then throws if any repeat
 * was seen, so it reports nothing unless Optimize has run.
 */
using System.Collections.Generic;
using DLL_Common.Enums;
using DLL_Common.UserAssets;

namespace DLL_DataTables.ViewAd
{
    public class ViewAdDesc
    {
        public int idx;

        // 광고 타입
        public DLL_Common.UserAssets.ViewAdType viewad_type;
        // 제한 구간
        public DLL_Common.UserAssets.ViewAdLimitType limit_type;
        public int limit_value;
        // 총합
        public int tot_view_limit;
        // 보상
        public DLL_Common.Enums.RewardType reward_type;
        public int reward_v1;
        public int reward_v2;
        public int reward_v3;
    }

    public class ViewAd_DataTable
    {
        public List<ViewAdDesc> viewAd_list = new List<ViewAdDesc>();

        public Dictionary<ViewAdType, ViewAdDesc> dic_viewAd = new Dictionary<ViewAdType, ViewAdDesc>();

        protected bool bOpti = false;
        protected bool bValid = false;

        public void Optimize()
        {
            if (bOpti == true) return;

            foreach (ViewAdDesc node in viewAd_list)
            {
                // Keyed by viewad_type, not idx, so two rows with the same type count as
                // duplicates and only the first is kept.
                if (dic_viewAd.ContainsKey(node.viewad_type))
                    bValid = true;
                else
                    dic_viewAd.Add(node.viewad_type, node);
            }

            bOpti = true;
        }

        /// <summary>
        /// 최적화여부
        /// </summary>
        public void Valid()
        {
            if (bValid)
                throw new System.Exception("ViewAd_DataTable duplicate idx");
        }
    }
}
