/*
 * Holds tutorial script rows tied to a tuto_step: step types with reward references, forced
 * rewards, in-game dice steps, popups, fortress setups, skills, lobby steps and per-step key
 * values. Optimize only marks the table as processed, and Valid throws only when bValid is set.
 * Rows are therefore read from the lists in load order, with no index or cross-check.
 */
using System.Collections.Generic;
using System;
using DLL_Common.Enums;
using DLL_DataTables.Matching;

namespace DLL_DataTables.Tutorial
{
    public class TutorialStep
    {
        /// <summary>
        /// Every row type below except TutorialSkill carries tuto_step, so rows from different
        /// lists are tied to a step through it.
        /// </summary>
        public int tuto_step;
        public string type;
        /// <summary>
        /// Refers to reward data outside this table. Nothing here checks that the reference exists.
        /// </summary>
        public int reward_ref;
    }

    public class TutorialPopUp
    {
        public int tuto_step;
        public int instep;
        public int popup_step;
        public string title;
        public string image;
        public string desc;
        public string focus_gameobject;
        public string focus_desc;
        public string lily_dialogue;
        public int lily_dialogue_wait;
    }

    //fortress_tuto.csv
    //튜토 진행중 강제로 전투를 세팅함.
    public class TutorialFortress
    {
        public int tuto_step;
        public int pn;
        public int tileidx;
        public int lv;
        public int bStartPos;
        public int round;
    }

    //dice_tuto.csv
    //인게임 스토리
    public class TutorialDice
    {
        public int tuto_step;
        public int instep;
        public int next;
        public int round;
        public int dice1;
        public int dice2;
        public int ref_tutoskill;
        public int give_crew;
        public int cancel;
    }

    public class TutorialLobby
    {
        public int tuto_step;
        public int instep;
    }

    public class TutorialKeyValue
    {
        public int tuto_step;
        /// <summary>
        /// Stored as an int rather than a bool, like bStartPos in TutorialFortress.
        /// </summary>
        public int isBot;
        public int bbid;
        public int deck;
        public int bothp;
        public int captian;
        public int cp_lv;
        public int ship;
        public int sh_lv;
        public int give_crew;
        public int cw_lv;
        public int movedice;
    }

    //tuto_reward.csv
    //튜토 진행중 강제로 수여되는 보상
    public class TutorialReward
    {
        public int tuto_step;
        public int instep;
        public RewardType type;
        public int v1;
        public int v2;
    }

    public class TutorialSkill
    {
        /// <summary>
        /// TutorialSkill is the only row type here without tuto_step. It is keyed by idx instead.
        /// </summary>
        public int idx;
        public RewardType type;
        public int slotidx;
    }
    //튜토 연출 시나리오 ->> Tutorial_DataTable

    public class Tutorial_DataTable
    {
        public List<TutorialStep> tuto_step = new List<TutorialStep>();
        public List<TutorialReward> tuto_reward = new List<TutorialReward>();
        public List<TutorialDice> ingame_instep = new List<TutorialDice>();
        public List<TutorialPopUp> popup_list = new List<TutorialPopUp>();
        public List<TutorialFortress> fortress_list = new List<TutorialFortress>();
        public List<TutorialSkill> tuto_skill = new List<TutorialSkill>();
        public List<TutorialLobby> lobby_instep = new List<TutorialLobby>();
        public List<TutorialKeyValue> kv_list = new List<TutorialKeyValue>();


        public void Optimize()
        {
            if (bOpti) return;
            bOpti = true;
        }

        public void Valid()
        {
            if (bValid) throw new System.Exception("Tutorial_DataTable Valid");
        }

        protected bool bOpti = false;
        protected bool bValid = false;
    }
}
