/*
 * Holds the guide step tables as plain lists: step nodes with rewards, match setup, decks,
 * dialogue lines, rewards, bot settings and fortress tiles. Several row types carry guide_step,
 * but no lookup by step or idx is built here. Optimize only flags the table as processed, and
 * Valid throws only if bValid is set, which nothing in this class does.
 */
using System;
using System.Collections.Generic;
using DLL_Common;
using DLL_Common.Enums;

namespace DLL_DataTables.Guide
{
    /// <summary>
    /// One guide step node; bbid and ref_reward are stored as given and resolved nowhere in this
    /// file.
    /// </summary>
    public class GuideNodeDesc
    {
        public int guide_step;
        public int bbid;
        public bool canTakeReward;
        public int ref_reward;
    }

    public class GuideSetupDesc
    {
        public int guide_step;
        public int isBot;
        public int hp;
        public int gold;
        public int ref_deck;
    }

    public class GuideDeckDesc
    {
        public int idx;
        public RewardType type;
        public int order;
        public int cardidx;
        public int lv;
    }

    /// <summary>
    /// Dialogue rows for a step; several rows per step and scene are allowed, and order is kept as
    /// a value only, not applied to the list.
    /// </summary>
    public class GuideDialogueDesc
    {
        public int guide_step;
        public string scene;
        public int order;
        public string dialogue;
    }

    public class GuideRewardDesc
    {
        public int idx;
        public bool canTakeSkip;
        public RewardType type;
        public int v1;
        public int v2;
    }

    public class GuideBotAIDesc
    {
        public int guide_step;
        public int match_id;
        public int btpt;
    }

    public class GuideFortressDesc
    {
        public int guide_step;
        public int pn;
        public int tileidx;
        public int lv;
        public int bStartPos;
    }

    /// <summary>
    /// Callers read the lists directly, so finding rows for a guide_step means a linear scan.
    /// </summary>
    public class Guide_DataTable
    {
        public List<GuideNodeDesc> guide_list = new List<GuideNodeDesc>();
        public List<GuideSetupDesc> setup_list = new List<GuideSetupDesc>();
        public List<GuideDeckDesc> deck_list = new List<GuideDeckDesc>();
        public List<GuideDialogueDesc> dialogue_list = new List<GuideDialogueDesc>();
        public List<GuideRewardDesc> reward_list = new List<GuideRewardDesc>();
        public List<GuideBotAIDesc> ai_list = new List<GuideBotAIDesc>();
        public List<GuideFortressDesc> fortress_list = new List<GuideFortressDesc>();

        protected bool bOpti = false;
        protected bool bValid = false;
        public void Optimize()
        {
            if (bOpti) return;
            bOpti = true;
        }

        public void Valid()
        {
            if (bValid) throw new Exception("Guide_DataTable Valid");
        }
    }
}
