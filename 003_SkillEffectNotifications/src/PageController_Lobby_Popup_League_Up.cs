/*
 * Shows a one-time league promotion popup for the grade stored in the user data. Open copies that
 * grade number into cur_clid, clears the stored value to 0 and calls SetDisplay. SetDisplay fills
 * the title, icon and league name from the league grade table, then hides every reward slot in the
 * grid. It turns back on only the gem, gold or box slots that the grade's reward rows name, and
 * repositions the grid.
 */
using UnityEngine;
using System.Collections.Generic;
using DLL_Common;
using DLL_DataTables.League;
using DLL_DataTables.DropContainers;
using DG.Tweening;
using DLL_Common.Enums;

public class PageController_Lobby_Popup_League_Up : PageController 
{
    /// <summary>
    /// The grade reached by the promotion, copied from MyUserData in Open before the stored value
    /// is cleared.
    /// </summary>
    int cur_clid;

    protected override void Awake()
    {
        base.Awake();

        EventDelegate dele_close = new EventDelegate(this, "OnClickClose");
        UIButton close_btn = Util.FindChildRecursive(gameObject, "Button_Yellow").GetComponent<UIButton>();
        close_btn.onClick.Add(dele_close);
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;

        // The value is read before it is reset; swapping these two lines would make the popup
        // always look up grade 0.
        cur_clid = MonoSingleton<MyUserData>.instance.clupgrade;
        MonoSingleton<MyUserData>.instance.clupgrade = 0;
        SetDisplay();        
    }

    public override void Close()
    {
        base.Close();
    }

    void SetPageData(string _result)
    {
    }

    public override void PageRefresh(string _name)
    {
    }

    void SetDisplay()
    {
        //리그 승급
        Util.FindChildRecursive(gameObject, "Label_Title_Grade_Up").GetComponent<UILabel>().text = string.Format(Util.GetCaption("lobby_board_gradeup_sub"), cur_clid);

        //리그 기본 정보
        LeagueGrade grade_info = ConfigData.theLeagueTable.league_grade.Find(p => p.grade == cur_clid);
        // For example, the icon "silver" becomes the sprite "silver_b".
        Util.FindChildRecursive(gameObject, "Sprite_Top7").GetComponent<UISprite>().spriteName = grade_info.icon + "_b";
        Util.FindChildRecursive(gameObject, "Label_Condition").GetComponent<UILabel>().text = Util.GetCaption(grade_info.league_name);

        //리그 보상 정보
        UIGrid grid = Util.FindChildRecursive(gameObject, "Grid_Reward").GetComponent<UIGrid>();
        // Every slot starts hidden, so a slot left on from an earlier opening does not show when
        // this grade's rewards lack that type.
        foreach (Transform child in grid.GetChildList())
        {
            child.gameObject.SetActive(false);
        }

        // All reward rows that share the grade's reward index; a grade can grant several types at
        // once.
        List<LeagueReward> reward_info_list = ConfigData.theLeagueTable.reward_list
            .FindAll(p => p.idx == grade_info.reward);
        foreach (LeagueReward reward_info in reward_info_list)
        {
            if (reward_info.reward_t == RewardType.GEM)           
            {
                Util.FindChildRecursive(grid.gameObject, "Reward_Gem").SetActive(true);
                Util.FindChildRecursive(Util.FindChildRecursive(grid.gameObject, "Reward_Gem"), "Label_RewardNum").GetComponent<UILabel>().text
                    = reward_info.reward_v1.ToString("N0");
            }

            // Gem and gold amounts use "N0" formatting, so 25000 is shown with a group separator,
            // as "25,000" in English cultures.
            if (reward_info.reward_t == RewardType.GOLD)
            {
                Util.FindChildRecursive(grid.gameObject, "Reward_Gold").SetActive(true);
                Util.FindChildRecursive(Util.FindChildRecursive(grid.gameObject, "Reward_Gold"), "Label_RewardNum").GetComponent<UILabel>().text
                    = reward_info.reward_v1.ToString("N0");
            }

            // For a box v1 is the box table index and v2 is the count shown as "xN".
            if (reward_info.reward_t == RewardType.TCBOX)
            {
                Util.FindChildRecursive(grid.gameObject, "Reward_Box").SetActive(true);
                
                // Stays empty when the box index is not in the box table, which clears the sprite
                // instead of leaving an old icon.
                string box_icon = string.Empty;
                TCBoxPrimeInfo box_info = ConfigData.theTCBoxDataTable.tcbox_list
                    .Find(p => p.tcbox_idx == reward_info.reward_v1);
                if (box_info != null)
                {
                    box_icon = box_info.icon;
                }
                Util.FindChildRecursive(Util.FindChildRecursive(grid.gameObject, "Reward_Box"), "Sprite_Box").GetComponent<UISprite>().spriteName
                    = box_icon;
                // reward_v2 is the box count, so 3 boxes show as "x3".
                Util.FindChildRecursive(Util.FindChildRecursive(grid.gameObject, "Reward_Box"), "Label_RewardNum").GetComponent<UILabel>().text
                    = "x"+reward_info.reward_v2.ToString("N0");
            }
        }
        // Runs after the slots have been turned on or off, so the grid lays out the slots that are
        // now active.
        grid.Reposition();
    }

    void OnClickClose()
    {
        PageManager.Instance.ClosePage(name);
    }
}
