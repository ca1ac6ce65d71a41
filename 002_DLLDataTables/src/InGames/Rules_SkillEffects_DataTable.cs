/*
 * Holds one rule row per skill effect. Each row stores the script names for its install, call,
 * sub, pre-finish, finish and quake phases as strings, and its per-card and per-tile permissions
 * as integer flags. The table keeps all rows in a single list with no index. Optimize only sets
 * bOpti, so repeated calls do nothing.
 */
using DLL_Common;
using System.Collections.Generic;
using DLL_Common.FlatData;
using DLL_Common.Enums;
using DLL_Common.Enums.GameRoom;

namespace DLL_DataTables.InGames
{
    /// <summary>
    /// rangelist, targettype and teamspec are raw strings; nothing here parses or checks them.
    /// </summary>
    public class SkillEffectRuleDesc
    {
        public int efidx;
        public EffectEquipType equipType;
        public string effectname;
        public string eft_script_install;
        public string eft_script;   //호출시 처리
        public string eft_script_sub;   //호출시 서브 처리
        public string eft_script_finish_prepare;   //완료직전 처리
        public string eft_script_finish;
        public string targettype;
        public string teamspec;
        public int checktileskill;
        public EffectSkillType skilltype;
        public string rangelist;
        public int can_shipcard;
        public int can_captaincard;
        public int can_crewcard;
        public int can_baronbuff;
        public int can_evttile;
        public string process;
        public string mark_small;
        public string mark_big;
        public string eft_script_quake;
    }

    public class Rules_SkillEffects_DataTable
    {
        public List<SkillEffectRuleDesc> effectlist = new List<SkillEffectRuleDesc>();
        protected bool bOpti = false;
        public void Optimize()
        {
            if (bOpti) return;
            bOpti = true;
        }    
    }
}
