/*
 * Defines rank-game rule rows: battle board grades with bounty bounds, bounty and gold changes per
 * game outcome, win-streak bonuses and grade-up rewards. Optimize only marks the table as
 * processed, so callers read the four lists directly.
 */
using System.Collections.Generic;
using DLL_Common.Enums;

namespace DLL_DataTables.RankGames
{
    public class BattleBoardGradeInfo
    {
        public int gradeidx;
        public string g_name;
        public string g_desc;
        public int startBounty;
        public int endBounty;
        public int demoteBounty;
        public int ref_prime_bbid;
    }

    public class BountyPointChangerInfo
    {
        /// <summary>
        /// No lookup is built for these rows, so finding one by grade and diff means scanning
        /// bounty_chg_list.
        /// </summary>
        public int grade;
        public int diff;
        public int win;
        public int lose;
        public int draw;
        public int giveup_lose;
        public int gold_win;
        public int gold_lose;
        public int gold_draw;
        public long limit_gain_gold;
    }

    public class RankGame_WinStreak_RewardInfo
    {
        public int win_start;
        public int win_end;
        public double bonus_Gold_multiple;
        public int bonus_BTPT;
        public string caption;
        public string panel_prefab;
    }


    public class RankGame_BBGradeUP_RewardInfo
    {
        /// <summary>
        /// Nothing in this class links gradeidx to bb_grade_list rows or checks that such a grade
        /// exists.
        /// </summary>
        public int gradeidx;
        public RewardType rwd_type;
        public int rwd_v1;
        public int rwd_v2;
    }


    public class RankGame_RankRules_DataTable
    {
        public List<BattleBoardGradeInfo> bb_grade_list = new List<BattleBoardGradeInfo>();
        public List<BountyPointChangerInfo> bounty_chg_list = new List<BountyPointChangerInfo>();
        public List<RankGame_WinStreak_RewardInfo> winstreak_reward_list = new List<RankGame_WinStreak_RewardInfo>();
        public List<RankGame_BBGradeUP_RewardInfo> bbup_rewardlist = new List<RankGame_BBGradeUP_RewardInfo>();

        public void Optimize()
        {
            // Nothing is indexed here, so repeated calls only return early.
            if (bOpti) return;

            bOpti = true;
        }

        protected bool bOpti = false;
    }
}
