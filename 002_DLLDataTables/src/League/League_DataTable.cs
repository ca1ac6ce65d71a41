/*
 * Holds league grade and reward rows. Optimize indexes grades by grade number into
 * dic_league_grade, keeping the first row of each grade and flagging any repeated grade so that a
 * later Valid call throws.
 */
using System.Collections.Generic;
using System;

namespace DLL_DataTables.League
{
    public class League_DataTable
    {
        public List<LeagueGrade> league_grade = new List<LeagueGrade>();
        public List<LeagueReward> reward_list = new List<LeagueReward>();


        public Dictionary<int, LeagueGrade> dic_league_grade = new Dictionary<int, LeagueGrade>();

        public void Optimize()
        {
            // Repeat calls return at once, so the dictionary is built only on the first call.
            if (bOpti) return;
            foreach (var x in league_grade)
            {
                if (dic_league_grade.ContainsKey(x.grade)) bValid = true;
                else dic_league_grade.Add(x.grade, x);
            }
            bOpti = true;
        }

        public void Valid()
        {
            if (bValid) throw new System.Exception("League_DataTable Valid");
        }

        protected bool bOpti = false;
        protected bool bValid = false;
    }
}
