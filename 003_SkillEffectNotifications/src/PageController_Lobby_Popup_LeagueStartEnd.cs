/*
 * Shows the end-of-season league summary: the grade, icon, points, rank and rewards of the season
 * that ended, then the grade that the current points fall into for the new season. Awake caches
 * the UtilComponent and wires both buttons to close the page, and Open only records the page
 * count. SetPageData with the season notice fills every label: it resolves the ended grade by its
 * grade number, that grade's rewards by its reward index, and the new grade by which point range
 * holds the current points.
 */
using UnityEngine;
using System.Collections.Generic;
using DLL_Common;
using DLL_DataTables.League;
using DLL_DataTables.DropContainers;
using DG.Tweening;
using DLL_Common.Enums;

public class PageController_Lobby_Popup_LeagueStartEnd : PageController
{
    /// <summary>
    /// Initialised once in Awake; every button, label and sprite on this page is looked up through
    /// it by object name.
    /// </summary>
    UtilComponent comp;

    protected override void Awake()
    {
        base.Awake();
        comp = GetComponentInChildren<UtilComponent>();
        comp.InitComponent();
        // One delegate serves both the close button and the yellow button, so either of them
        // closes the page.
        EventDelegate dele_close = new EventDelegate(this, "OnClickClose");
        comp.GetButton("Button_Close").onClick.Add(dele_close);
        comp.GetButton("Button_Yellow").onClick.Add(dele_close);
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
    }

    public override void Close()
    {
        base.Close();
    }

    void SetPageData(string _result)
    {
    }

    void SetPageData(DLL_Common.Protocol.Lobby.Notice_LastLeagueSeasonInfo _notice)
    {
        //종료 시즌의 리그 등급 
        LeagueGrade end_grade_info = ConfigData.theLeagueTable.league_grade
            .Find(p => p.grade == _notice.lg_grade);
            
        //종료 시즌의 리그 보상 
        List<LeagueReward> end_reward_list = ConfigData.theLeagueTable.reward_list
            .FindAll(p => p.idx == end_grade_info.reward);

        //현재 포인트로 충족하는 리그 등급
        LeagueGrade cur_grade_info = ConfigData.theLeagueTable.league_grade
            .Find(p=> p.min_btpt <= _notice.cur_btpt && _notice.cur_btpt <= p.max_btpt);
            
        //종료 시즌의 리그 등급
        comp.GetLabel("Label_Grade").text = Util.GetCaption(end_grade_info.league_name);
        // League icons use a "_b" variant, so an icon named "gold" becomes the sprite "gold_b".
        comp.GetSprite("Sprite_Icon_League").spriteName = string.Format("{0}_b", end_grade_info.icon);
        comp.GetLabel("Label_Bounty_Num").text = _notice.lg_btpt.ToString();
        comp.GetLabel("Label_Rank_Num").text = string.Format(Util.GetCaption("lobby_board_end_league_rank"), _notice.ranking);

        //종료 시즌 보상들
        foreach (LeagueReward reward in end_reward_list)
        {
            // If the table holds more than one GEM reward for this grade, the last one overwrites
            // the label. Reward types other than GEM and TCBOX change nothing.
            if (reward.reward_t == RewardType.GEM)
            {
                comp.GetLabel("Label_Reward_1").text = reward.reward_v1.ToString("N0");
            }

            // For a box reward_v1 is the box table index.
            if (reward.reward_t == RewardType.TCBOX)
            {
                //보상으로 받은 박스 정보
                TCBoxPrimeInfo reward_box_info = ConfigData.theTCBoxDataTable.tcbox_list
                    .Find(p => p.tcbox_idx == reward.reward_v1);                
                // If the box index is not in the box table, the sprite and label keep whatever
                // they showed before.
                if (reward_box_info != null)
                {
                    comp.GetSprite("Sprite_Reward_2").spriteName = reward_box_info.icon;
                    comp.GetLabel("Label_Reward_2").text = Util.GetCaption(reward_box_info.name);
                }
            }
        }

        //새로운 시즌 등급
        comp.GetLabel("Label_Next_Grade_Start").text = string.Format(Util.GetCaption("caption_rank_start_desc"), Util.GetCaption(cur_grade_info.league_name));
        // The new grade was chosen with both range ends inclusive, so points of exactly min_btpt
        // or max_btpt still match that grade.
        comp.GetSprite("Sprite_Icon_League_Next").spriteName = string.Format("{0}_b", cur_grade_info.icon);
        comp.GetLabel("Label_Bounty_Next").text = _notice.cur_btpt.ToString();
        // Shows the change from the ended season's points to the current points: lg_btpt 1500 and
        // cur_btpt 1200 give "(-300)".
        comp.GetLabel("Label_Bounty_Balance_Value").text = string.Format("({0})", (_notice.cur_btpt - _notice.lg_btpt));


    }

    public override void PageRefresh(string _name)
    {
    }

    void OnClickClose()
    {
        // Pages are closed by this GameObject's name.
        PageManager.Instance.ClosePage(name);
    }
}
