/*
 * Fills the league reward popup from the config tables. For each league grade it finds the grid
 * child for that grade and writes its gem amount and, if the grade has a box reward, the box icon
 * and count. Rows are only filled here and never created.
 */
using UnityEngine;
using DLL_DataTables.League;
using DLL_Common.Enums;
using DLL_DataTables.DropContainers;

public class PageController_Lobby_Popup_Leaderboard_Reward : PageController
{
    protected override void Awake()
    {
        base.Awake();

        // close
        EventDelegate ed = new EventDelegate(this, "OnClickClose");
        UIButton btn = Util.FindChildRecursive(gameObject, "Button_Close").GetComponent<UIButton>();
        btn.onClick.Add(ed);
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
        SetDisplay();
    }

    public override void Close()
    {
        base.Close();
    }

    void SetDisplay()
    {
        // The grid's child count fixes how grades map to rows.
        Transform trGrid = Util.FindChildRecursive(gameObject, "Grid").transform;
        int cnt = trGrid.childCount;

        // Grade g uses child cnt − g. With 7 children, grade 1 maps to the last child (index 6)
        // and grade 7 to the first (index 0). Grades must lie between 1 and cnt.
        foreach (LeagueGrade grade in ConfigData.theLeagueTable.league_grade)
        {
            GameObject go_box = Util.FindChildRecursive(trGrid.GetChild(cnt - grade.grade), "Reward_Box").gameObject;
            // The box is shown only if the grade has a box reward, so it is hidden first.
            go_box.SetActive(false);

            // One grade's reward id can match several reward entries. Each one is applied in turn.
            foreach (LeagueReward grade_reward in ConfigData.theLeagueTable.reward_list.FindAll(p => p.idx == grade.reward))
            {
                if (grade_reward.reward_t == RewardType.GEM)
                {
                    // N0 prints the amount with group separators and no decimals. For example,
                    // 1500 becomes "1,500" under an English culture.
                    Util.FindChildRecursive(trGrid.GetChild(cnt - grade.grade), "Label_RewardGemNum").GetComponent<UILabel>().text = string.Format("{0:N0}", grade_reward.reward_v1);
                }

                if (grade_reward.reward_t == RewardType.TCBOX)
                {
                    // If the box id is not in the box table, the icon name stays "-".
                    string icon_name = "-";
                    TCBoxPrimeInfo box_info = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == grade_reward.reward_v1);
                    if (box_info != null)
                        icon_name = box_info.icon;
                    go_box.SetActive(true);
                    Util.FindChildRecursive(go_box, "Sprite_Box").GetComponent<UISprite>().spriteName = icon_name;
                    // reward_v2 is used as the box count and reward_v1 as the box id.
                    Util.FindChildRecursive(go_box, "Label_RewardBoxNum").GetComponent<UILabel>().text = "x" + grade_reward.reward_v2;
                }
            }
        }
    }

    void SetPageData(string _result)
    {

    }

    public override void PageRefresh(string _name)
    {

    }

    #region Event Function
    void OnClickClose()
    {
        PageManager.Instance.ClosePage(gameObject.name);
    }
    #endregion
}
