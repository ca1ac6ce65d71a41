/*
 * One league grade row: its btpt bounds, icon, reward and display name.
 */
using DLL_Common;
using DLL_Common.Enums;
using DLL_Common.FlatData;

namespace DLL_DataTables.League
{
    public class LeagueGrade
    {
        public int grade;
        public int min_btpt;
        public int max_btpt;
        public string icon;
        public int reward;
        public string league_name;
    }
}
