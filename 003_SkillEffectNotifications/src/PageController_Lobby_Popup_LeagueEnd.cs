/*
 * Shows the end-of-season popup. SetPageData(notice) writes the last season's grade and ranking
 * into the labels and looks up that grade's row in the league table for its icon and name. It then
 * lists the grade's gem, gold and box rewards in a grid. The yellow button closes the page.
 */
using DLL_Common;
using DLL_DataTables.League;
using UnityEngine;

public class PageController_Lobby_Popup_LeagueEnd : PageController 
{
    protected override void Awake()
    {
        base.Awake();

        // close
        EventDelegate ed = new EventDelegate(this, "OnClickClose");
        UIButton btn = Util.FindChildRecursive(gameObject, "Button_Yellow").GetComponent<UIButton>();
        btn.onClick.Add(ed);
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

    /// <summary>
    /// _notice.lg_grade must match a grade in league_grade. List.Find returns null when nothing
    /// matches, and the grade_info fields below are read without a check.
    /// </summary>
    void SetPageData(DLL_Common.Protocol.Lobby.Notice_LastLeagueSeasonInfo _notice)
    {
        Util.FindChildRecursive(gameObject, "Label_Title_Grade_Up").GetComponent<UILabel>().text = string.Format(Util.GetCaption("lobby_board_end_league_sub"), _notice.lg_grade );
        
		LeagueGrade grade_info = ConfigData.theLeagueTable.league_grade.Find(p => p.grade == _notice.lg_grade);
			
		// The sprite name is the grade icon with "_b" added, so a matching sprite must exist in
		// the atlas.
		Util.FindChildRecursive(gameObject, "Sprite_Top7").GetComponent<UISprite>().spriteName = grade_info.icon + "_b";
		Util.FindChildRecursive(gameObject, "Label_Condition").GetComponent<UILabel>().text = Util.GetCaption(grade_info.league_name);
		Util.FindChildRecursive(gameObject, "Label_record").GetComponent<UILabel>().text = string.Format(Util.GetCaption(grade_info.league_name),_notice.ranking);
		Util.FindChildRecursive(gameObject, "Label_record_01").GetComponent<UILabel>().text = string.Format(Util.GetCaption(grade_info.league_name),_notice.ranking);

        // reward
        UIGrid grid = Util.FindChildRecursive(gameObject, "Grid_Reward").GetComponent<UIGrid>();
        // All reward slots are hidden first, so only the reward types this grade actually grants
        // are shown again below.
        foreach (Transform child in grid.GetChildList()) { child.gameObject.SetActive(false); }

        // Each matching reward turns on the slot for its type. A second reward of the same type
        // writes into the same slot and overwrites the first.
        foreach (LeagueReward reward_info in ConfigData.theLeagueTable.reward_list.FindAll(p => p.idx == grade_info.reward))
        {
            if (reward_info.reward_t == DLL_Common.Enums.RewardType.GEM)
            {
				Util.FindChildRecursive(grid.gameObject, "Reward_Gem").SetActive(true);
				Util.FindChildRecursive(Util.FindChildRecursive(grid.gameObject, "Reward_Gem"), "Label_RewardNum").GetComponent<UILabel>().text = reward_info.reward_v1.ToString("N0");
            }
            if (reward_info.reward_t == DLL_Common.Enums.RewardType.GOLD)
            {
				Util.FindChildRecursive(grid.gameObject, "Reward_Gold").SetActive(true);
				Util.FindChildRecursive(Util.FindChildRecursive(grid.gameObject, "Reward_Gold"), "Label_RewardNum").GetComponent<UILabel>().text = reward_info.reward_v1.ToString("N0");
            }            
            if (reward_info.reward_t == DLL_Common.Enums.RewardType.TCBOX)
            {
                Util.FindChildRecursive(grid.gameObject, "Reward_Box").SetActive(true);
                // If the box id is not in the box table, the sprite name stays empty.
                string icon_name = string.Empty;
                DLL_DataTables.DropContainers.TCBoxPrimeInfo box_info = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == reward_info.reward_v1);
                if (box_info != null)
                    icon_name = box_info.icon;

                Util.FindChildRecursive(Util.FindChildRecursive(grid.gameObject, "Reward_Box"), "Sprite_Box").GetComponent<UISprite>().spriteName = icon_name;
                Util.FindChildRecursive(Util.FindChildRecursive(grid.gameObject, "Reward_Box"), "Label_RewardNum").GetComponent<UILabel>().text ="x" +  reward_info.reward_v2.ToString("N0");
            }
        }

        // Repositioning after the slots are shown or hidden lays out the visible slots.
        grid.Reposition();
    }

    void SetDisplay()
    {

    }

    #region Event Function
    void OnClickClose()
    {
        PageManager.Instance.ClosePage(gameObject.name);
    }
    #endregion
}
