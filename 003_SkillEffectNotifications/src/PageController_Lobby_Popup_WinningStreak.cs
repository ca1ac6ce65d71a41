/*
 * Lists the win-streak rewards. Awake creates one slot per row of winstreak_reward_list under the
 * first UIGrid found among the children, then lays the grid out. This happens once per instance,
 * so later openings reuse the same slots. Open only stores the page count.
 */
using DLL_DataTables.RankGames;
using UnityEngine;

public class PageController_Lobby_Popup_WinningStreak : PageController
{
    protected override void Awake()
    {
        base.Awake();
        var eventBtn = new EventDelegate(this, "OnClickClose");
        Util.FindChildRecursive(gameObject, "Button_close").GetComponent<UIButton>().onClick.Add(eventBtn);
        var grid = gameObject.GetComponentInChildren<UIGrid>();
        // The slot prefab is loaded from Resources, and each instance is filled with its own
        // reward row.
        var slot = Resources.Load("LobbyItem/Frame_WinningStreak_slot") as GameObject;
        foreach (var item in ConfigData.theRankGame_RankRules_DataTable.winstreak_reward_list)
        {
            var theSlot = Instantiate(slot);
            Util.AttachTransform(theSlot, grid.transform);
            theSlot.GetComponent<Controller_Frame_WinningStreak_slot>().SetItem(item);
        }

        grid.Reposition();
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
    }

    public override void Close()
    {
        base.Close();
    }

    private void SetPageData(string _result)
    {
    }

    public override void PageRefresh(string _name)
    {
    }

    void OnClickFreeAD()
    {
    }

    void OnClickClose()
    {
        PageManager.Instance.ClosePage(gameObject.name);
    }
}
