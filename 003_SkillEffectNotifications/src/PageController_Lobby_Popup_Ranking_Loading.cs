/*
 * Shows a matchmaking wait popup with the player's captain icon, league bounty points, current
 * league grade and that grade's rewards, then starts a match search. Awake wires the close button,
 * and Open stores the page count and calls SetDisplay, which fills the view. SetDisplay then
 * either asks the lobby socket for a normal game at once or starts the StartGuideMode coroutine,
 * which asks for a guide game after five seconds. The close button cancels the search on the
 * server and closes the page. Close stops a pending coroutine so a guide request is not sent after
 * the popup is gone.
 */
using System.Collections.Generic;
using DLL_Common.Enums;
using DLL_DataTables.DropContainers;
using DLL_DataTables.League;
using UnityEngine;

public class PageController_Lobby_Popup_Ranking_Loading : PageController
{
    GameObject goClose;

    protected override void Awake()
    {
        base.Awake();

        goClose = Util.FindChildRecursive(gameObject, "Button_close");
        var uiBtn = goClose.GetComponent<UIButton>();
        // Clearing first leaves OnClickClose as the only handler on this button, even if the
        // prefab already carried one.
        uiBtn.onClick.Clear();
        var eventBtn = new EventDelegate(this, "OnClickClose");
        uiBtn.onClick.Add(eventBtn);
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;

        SetDisplay();
    }

    public override void Close()
    {
        StopCoroutine("StartGuideMode");
        base.Close();
    }

    private void SetPageData(string _result)
    {
    }

    public override void PageRefresh(string _name)
    {
    }

    void SetDisplay()
    {
        // deckid is 1-based, so deckid 1 reads deckList[0]; the card in the first captain slot of
        // that deck picks the icon.
        var deck_sid =
            MonoSingleton<MyUserData>
                .instance.srvData.deckList[MonoSingleton<MyUserData>.instance.deckid - 1]
                .deckdata.captainSlots[0].card_sid;
        var horse_id = Util.GetCardID_SID(RewardType.CARD_CAPTAIN, deck_sid);
        // For example, horse_id 7 gives the atlas prefab name "Horse7_blue" and the sprite name
        // "captain_7_blue_b".
        string sprite_name = string.Format("Horse{0}_blue", horse_id);
        string icon_name = string.Format("captain_{0}_blue_b", horse_id);
        var item = ObjectLoader.Instance.Load("horse", sprite_name) as GameObject;
        // The loaded prefab's UIAtlas replaces the captain sprite's atlas, so spriteName must
        // exist in that atlas.
        var the_atlas = item.GetComponent<UIAtlas>();
        /// #캡틴 사드 찾아서 아틀라스 리플레이스.
        var spr_captain = Util.FindChildRecursive(gameObject, "Sprite_Horse_captain_main").GetComponent<UISprite>();
        spr_captain.atlas = the_atlas;
        spr_captain.spriteName = icon_name;

        var total_bounty = MonoSingleton<MyUserData>.instance.srvData.leagueSummary.lg_btpt;
        var cur_grade = MonoSingleton<MyUserData>.instance.srvData.leagueSummary.lg_grade;
        Util.FindChildRecursive(gameObject, "Label_BountyNum").GetComponent<UILabel>().text = total_bounty.ToString(); ;

        // The grade row that matches the current grade supplies the badge icon, the league name
        // caption and the reward index used below.
        var grade_info = ConfigData.theLeagueTable.league_grade.Find(p => p.grade == cur_grade);
        Util.FindChildRecursive(gameObject, "Sprite_Top50").GetComponent<UISprite>().spriteName =
            grade_info.icon + "_b";
        Util.FindChildRecursive(gameObject, "Label_Condition").GetComponent<UILabel>().text =
            Util.GetCaption(grade_info.league_name);
        var goGrid = Util.FindChildRecursive(gameObject, "Grid_Reward").GetComponent<UIGrid>();
        // Every reward slot is hidden first, so only the types found in this grade's reward rows
        // are shown.
        foreach (var trCh in goGrid.GetChildList())
        {
            trCh.gameObject.SetActive(false);
        }

        // Several rows can share one reward index, one per reward type; two rows of the same type
        // write into the same slot, and the later row wins.
        foreach (var reward_info in ConfigData.theLeagueTable.reward_list.FindAll(p => p.idx == grade_info.reward))
        {
            if (reward_info.reward_t == RewardType.GEM)
            {
                // reward_v1 is formatted with N0, which adds group separators for the current
                // culture, for example 1500 as "1,500".
                Util.FindChildRecursive(goGrid.gameObject, "Reward_Gem").SetActive(true);
                Util.FindChildRecursive(
                        Util.FindChildRecursive(goGrid.gameObject, "Reward_Gem"),
                        "Label_RewardNum"
                    )
                    .GetComponent<UILabel>()
                    .text = reward_info.reward_v1.ToString("N0");
            }

            if (reward_info.reward_t == RewardType.GOLD)
            {
                Util.FindChildRecursive(goGrid.gameObject, "Reward_Gold").SetActive(true);
                Util.FindChildRecursive(
                        Util.FindChildRecursive(goGrid.gameObject, "Reward_Gold"),
                        "Label_RewardNum"
                    )
                    .GetComponent<UILabel>()
                    .text = reward_info.reward_v1.ToString("N0");
            }

            if (reward_info.reward_t == RewardType.TCBOX)
            {
                Util.FindChildRecursive(goGrid.gameObject, "Reward_Box").SetActive(true);
                var box_icon_name = string.Empty;
                // The box icon comes from the TCBox table row whose index equals reward_v1; when
                // no row matches, the sprite name stays empty.
                var tcbox_info = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == reward_info.reward_v1);
                if (tcbox_info != null)
                {
                    box_icon_name = tcbox_info.icon;
                }

                Debug.Log(box_icon_name);
                Util.FindChildRecursive(
                        Util.FindChildRecursive(goGrid.gameObject, "Reward_Box"),
                        "Sprite_Box"
                    )
                    .GetComponent<UISprite>()
                    .spriteName = box_icon_name;
                // Boxes show their count from reward_v2 with an "x" prefix, for example 3 as "x3".
                Util.FindChildRecursive(
                        Util.FindChildRecursive(goGrid.gameObject, "Reward_Box"),
                        "Label_RewardNum"
                    )
                    .GetComponent<UILabel>()
                    .text = "x" + reward_info.reward_v2.ToString("N0");
            }
        }

        // The grid is laid out again after its slots were turned on or off.
        goGrid.Reposition();

        // In the default lobby state a normal match search starts at once; in any other state a
        // guide match is requested after a delay.
        if (LobbyGUIManager.Instance.lobby_state == default(LobbyGUIManager.LobbyState))
        {
            WebSocketStateLobby.Instance.AskFindGame(GameMode.Normal);
        }
        else
        {
            // Stopping before starting keeps a repeated SetDisplay from leaving two waiting
            // coroutines.
            StopCoroutine("StartGuideMode");
            StartCoroutine("StartGuideMode");
        }
    }

    public void OnClickClose()
    {
        // The pending search is cancelled on the server before the page closes.
        WebSocketStateLobby.Instance.Request_GameMatch_CancelFind();
        PageManager.Instance.ClosePage(gameObject.name);
    }


    /// <summary>
    /// This coroutine is started and stopped by its name string, so renaming the method means
    /// changing those strings too.
    /// </summary>
    System.Collections.IEnumerator StartGuideMode()
    {
        yield return Util.GetWaitForSeconds(5f);
        WebSocketStateLobby.Instance.AskFindGame(GameMode.GUIDE);
    }
}
