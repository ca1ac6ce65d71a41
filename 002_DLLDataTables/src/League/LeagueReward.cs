/*
 * One league reward row: an idx, a RewardType and three integer values.
 */
using DLL_Common;
using DLL_Common.Enums;
using DLL_Common.FlatData;

namespace DLL_DataTables.League
{
    public class LeagueReward
    {
        public int idx;
        public RewardType reward_t;
        public int reward_v1;
        public int reward_v2;
        public int reward_v3;
    }
}
