/*
 * Defines matchmaking table rows for user search, bot conditions, bot game results and flags, each
 * keyed by bbid. Optimize must run before dic_match_SearchUser is read, because that field stays
 * null until then. It groups match_SearchUser rows by bbid, and each group keeps its rows in list
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using DLL_Common.Enums;

namespace DLL_DataTables.Matching
{
    public class MM_SearchUser
    {
        public int bbid;          //배치가 된 유저가 검색이 될 밸런스보드
        public int match_idx;     //매치메이킹 인덱스
        public int subidx;        //서브 인덱스
        public int mmTry;         //매치메이킹에서 몇번째 시도
        public int min_search_btpt;    //bbid 로 유저 찾을때 탐색 포인트 최소값
        public int max_search_btpt;    //bbid 로 유저 찾을때 탐색 포인트 최대값
    }

    public class MM_Bot_GameResult
    {
        public int bbid;
        public string varname;
        public float value;
    }

    public class MM_Flag
    {
        public int bbid;
        public string flag;
        public long v_min;
        public long v_max;
        public int user;
        public float bot;
    }

    public class MM_Bot_Condition
    {
        public int bbid;
        public int under_join_btpt;
        public int win_streak;
    }

    public class MatchMaking_DataTable
    {
        public List<MM_Bot_Condition> match_bot_condition = new List<MM_Bot_Condition>();
        public List<MM_SearchUser> match_SearchUser = new List<MM_SearchUser>();
        public List<MM_Bot_GameResult> match_bot_gameresult = new List<MM_Bot_GameResult>();
        public List<MM_Flag> match_flags = new List<MM_Flag>();

        /// <summary>
        /// Null until Optimize runs. A bbid with no search rows has no key, so lookups need
        /// ContainsKey or TryGetValue.
        /// </summary>
        public Dictionary<int, List<MM_SearchUser>> dic_match_SearchUser;

        public void Optimize()
        {
            // Later calls keep the first grouping, even if match_SearchUser has changed since.
            if (bOpti) return;
            dic_match_SearchUser = match_SearchUser.GroupBy(row => row.bbid)
                                                    .ToDictionary(row => row.Key, row => row.ToList());
            bOpti = true;
        }

        protected bool bOpti = false;
    }
}
