/*
 * Shows the lobby leaderboard popup with five tabs, each backed by one of three panels: bounty,
 * top league, and a shared panel for the K.O., winning-streak and boss-kill boards. Clicking a tab
 * goes through OnClick_WinType and ProcessClickWinType, which clear all rows, show the right panel
 * and the loading indicator, and request that tab's list over the lobby web socket.
 * GetLeaderboardList then hides the loading indicator and hands the tab to SetBounty, SetTopLeague
 * or SetOtherLeague. Those methods read the matching board from MyUserData, build one pooled row
 * per rank node, fill the player's own "me" row and mark the tab toggle. The tab field records the
 * tab last requested, and RemoveGridItem must run before a new list is built so rows from the
 * previous tab are released first.
 */
using System.Collections;
using System.Collections.Generic;
using DLL_Common;
using DLL_DataTables;
using UnityEngine;

public class PageController_Lobby_Popup_Leaderboard : PageController
{
    UIScrollView league_sv;
    UIScrollView other_sv;
    UIScrollView bounty_sv;
    UIGrid grid_bounty;
    UIGrid grid_league;
    UIGrid grid_ko;
    GameObject goLeague;
    GameObject goOther;
    GameObject goBounty;
    GameObject goLoading;
    UIToggle toggle1;
    UIToggle toggle2;
    UIToggle toggle3;
    UIToggle toggle4;
    UIToggle toggle5;
    UILabel lbLeagueTime;
    UILabel lbLeagueTimeNum;
    UILabel lbLeagueDesc;


    /// <summary>
    /// The tab currently requested or shown. OnClick_WinType compares against it to ignore clicks
    /// on the tab that is already open.
    /// </summary>
    public DLL_Common.Protocol.Lobby.LeaderBoardTabType tab = DLL_Common.Protocol.Lobby.LeaderBoardTabType.BTPT;
    LeaderBoardType boardType;

    #region PageFunction
    /// <summary>
    /// Resolves the three panels, their scroll views and grids, then binds every button by method
    /// name. Renaming a handler method or any child object it looks up breaks the binding.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        goLeague = Util.FindChildRecursive(gameObject, "TopLeaguer");
        goOther = Util.FindChildRecursive(gameObject, "Strainght");
        goBounty = Util.FindChildRecursive(gameObject, "Fame");
        goLoading = Util.FindChildRecursive(gameObject, "Loading");

        league_sv = goLeague.GetComponentInChildren<UIScrollView>();
        other_sv = goOther.GetComponentInChildren<UIScrollView>();
        bounty_sv = goBounty.GetComponentInChildren<UIScrollView>();

        grid_league = goLeague.GetComponentInChildren<UIGrid>();
        grid_ko = goOther.GetComponentInChildren<UIGrid>();
        grid_bounty = goBounty.GetComponentInChildren<UIGrid>();

        // League and shared-panel rows are ordered by Sort_Ranking. The bounty grid keeps whatever
        // sorting it is configured with.
        grid_league.sorting = UIGrid.Sorting.Custom;
        grid_league.onCustomSort = Sort_Ranking;

        grid_ko.sorting = UIGrid.Sorting.Custom;
        grid_ko.onCustomSort = Sort_Ranking;

        // close
        EventDelegate ed = new EventDelegate(this, "OnClickClose");
        // The EventDelegate above names OnClickClose as a string, so the method must keep that
        // exact name and signature.
        UIButton btn = Util.FindChildRecursive(gameObject, "Button_Close").GetComponent<UIButton>();
        btn.onClick.Add(ed);

        // type
        ed = new EventDelegate(this, "OnClick_WinType");
        // The toggle's object name is stored as the delegate argument, and OnClick_WinType
        // receives it as _name. These strings must match the branches there.
        ed.parameters[0].value = "Toggle_Bounty";
        Util.FindChildRecursive(gameObject, "Toggle_Bounty").GetComponent<UIButton>().onClick.Add(ed);
        toggle1 = Util.FindChildRecursive(gameObject, "Toggle_Bounty").GetComponent<UIToggle>();

        ed = new EventDelegate(this, "OnClick_WinType");
        ed.parameters[0].value = "Toggle_TopLeaguer";
        Util.FindChildRecursive(gameObject, "Toggle_TopLeaguer").GetComponent<UIButton>().onClick.Add(ed);
        toggle2 = Util.FindChildRecursive(gameObject, "Toggle_TopLeaguer").GetComponent<UIToggle>();

        ed = new EventDelegate(this, "OnClick_WinType");
        ed.parameters[0].value = "Toggle_K.O.";
        Util.FindChildRecursive(gameObject, "Toggle_K.O.").GetComponent<UIButton>().onClick.Add(ed);
        toggle3 = Util.FindChildRecursive(gameObject, "Toggle_K.O.").GetComponent<UIToggle>();

        ed = new EventDelegate(this, "OnClick_WinType");
        ed.parameters[0].value = "Toggle_WinningStreak";
        Util.FindChildRecursive(gameObject, "Toggle_WinningStreak").GetComponent<UIButton>().onClick.Add(ed);
        toggle4 = Util.FindChildRecursive(gameObject, "Toggle_WinningStreak").GetComponent<UIToggle>();

        ed = new EventDelegate(this, "OnClick_WinType");
        ed.parameters[0].value = "Toggle_BossKill";
        Util.FindChildRecursive(gameObject, "Toggle_BossKill").GetComponent<UIButton>().onClick.Add(ed);
        toggle5 = Util.FindChildRecursive(gameObject, "Toggle_BossKill").GetComponent<UIToggle>();

        lbLeagueTime = Util.FindChildRecursive(gameObject, "Label_Time").GetComponent<UILabel>();
        lbLeagueTimeNum = Util.FindChildRecursive(gameObject, "Label_Time_Num").GetComponent<UILabel>();
        lbLeagueDesc = Util.FindChildRecursive(gameObject, "Label_Description").GetComponent<UILabel>();

        ed = new EventDelegate(this, "OnClickLeaderboardReward");
        Util.FindChildRecursive(gameObject, "Button_Reward").GetComponent<UIButton>().onClick.Add(ed);

        // bbid
        Util.FindChildRecursive(gameObject, "Label_BattleBoard_Num").GetComponent<UILabel>().text = string.Format(Util.GetCaption("caption_rank_bb_title"), MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid);
        // Every popup session starts on the bounty tab, and Open sets it again.
        tab = DLL_Common.Protocol.Lobby.LeaderBoardTabType.BTPT;
    }

    /// <summary>
    /// Clears leftover rows, shows only the bounty panel, and requests the bounty list at once. The
    /// rows appear only after the list is delivered and GetLeaderboardList runs.
    /// </summary>
    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;

        // Releases every row in all three grids before anything is displayed.
        RemoveGridItem();
        goLeague.SetActive(false);
        goOther.SetActive(false);
        goBounty.SetActive(true);

        tab = DLL_Common.Protocol.Lobby.LeaderBoardTabType.BTPT;
        toggle1.Set(true, true);
        goLoading.SetActive(true);
        WebSocketStateLobby.Instance.Request_LeaderBoards_TopList(tab);
    }

    /// <summary>
    /// Puts the toggles and the tab back to the bounty default and releases all rows, so the next
    /// Open starts from an empty, consistent state.
    /// </summary>
    public override void Close()
    {
        base.Close();
        tab = DLL_Common.Protocol.Lobby.LeaderBoardTabType.BTPT;
        toggle1.Set(true, true);
        toggle2.Set(false, true);
        toggle3.Set(false, true);
        toggle4.Set(false, true);
        toggle5.Set(false, true);
        RemoveGridItem();
    }

    void SetPageData(string _result)
    {
    }

    public override void PageRefresh(string _name)
    {

    }
    #endregion

    #region Event Function
    void OnClickClose()
    {
        PageManager.Instance.ClosePage(gameObject.name);
    }

    void OnClickLeaderboardReward()
    {
        PageManager.Instance.OpenPage("Popup_Leaderboard_Reward", "", null);
    }

    /// <summary>
    /// Maps a toggle name to a panel kind and a server tab. K.O., winning streak and boss kill all
    /// use the Other panel. A name that matches no branch does nothing.
    /// </summary>
    void OnClick_WinType(string _name)
    {
        if (_name.Equals("Toggle_Bounty"))
        {
            // Each branch skips reselecting the active tab, so clicking it again neither clears
            // the rows nor sends a new request.
            if (tab != DLL_Common.Protocol.Lobby.LeaderBoardTabType.BTPT)
                ProcessClickWinType(LeaderBoardType.Bounty, DLL_Common.Protocol.Lobby.LeaderBoardTabType.BTPT);
        }
        else if (_name.Equals("Toggle_TopLeaguer"))
        {
            if (tab != DLL_Common.Protocol.Lobby.LeaderBoardTabType.League)
                ProcessClickWinType(LeaderBoardType.League, DLL_Common.Protocol.Lobby.LeaderBoardTabType.League);
        }
        else if (_name.Equals("Toggle_BossKill"))
        {
            if (tab != DLL_Common.Protocol.Lobby.LeaderBoardTabType.BossKill)
                ProcessClickWinType(LeaderBoardType.Other, DLL_Common.Protocol.Lobby.LeaderBoardTabType.BossKill);
        }
        else if (_name.Equals("Toggle_K.O."))
        {
            if (tab != DLL_Common.Protocol.Lobby.LeaderBoardTabType.KOWins)
                ProcessClickWinType(LeaderBoardType.Other, DLL_Common.Protocol.Lobby.LeaderBoardTabType.KOWins);
        }
        else if (_name.Equals("Toggle_WinningStreak"))
        {
            if (tab != DLL_Common.Protocol.Lobby.LeaderBoardTabType.StraightWins)
                ProcessClickWinType(LeaderBoardType.Other, DLL_Common.Protocol.Lobby.LeaderBoardTabType.StraightWins);
        }
    }

    /// <summary>
    /// Clears all rows, hides all three panels and then shows only the one for _type. tab is
    /// assigned before the request, so the toggle check in OnClick_WinType already sees the new tab
    /// while the reply is pending.
    /// </summary>
    void ProcessClickWinType(LeaderBoardType _type, DLL_Common.Protocol.Lobby.LeaderBoardTabType _tab)
    {
        RemoveGridItem();
        goLeague.SetActive(false);
        goOther.SetActive(false);
        goBounty.SetActive(false);

        tab = _tab;

        switch (_type)
        {
            case LeaderBoardType.Bounty:
                goBounty.SetActive(true);
                break;
            case LeaderBoardType.League:
                goLeague.SetActive(true);
                break;
            case LeaderBoardType.Other:
                goOther.SetActive(true);
                break;
        }
        // The loading indicator stays visible until GetLeaderboardList turns it off.
        goLoading.SetActive(true);
        WebSocketStateLobby.Instance.Request_LeaderBoards_TopList(tab);
    }
    #endregion

    /// <summary>
    /// Hides the loading indicator and dispatches by tab. BTPT goes to the bounty panel, League to
    /// the league panel, and every other value to SetOtherLeague.
    /// </summary>
    void GetLeaderboardList(DLL_Common.Protocol.Lobby.LeaderBoardTabType _tab)
    {
        goLoading.SetActive(false);
        if (_tab == DLL_Common.Protocol.Lobby.LeaderBoardTabType.BTPT)
        {
            SetBounty(_tab);
        }
        else if (_tab == DLL_Common.Protocol.Lobby.LeaderBoardTabType.League)
        {
            SetTopLeague(_tab);
        }
        else
        {
            SetOtherLeague(_tab);
        }
    }

    #region set sub page
    /// <summary>
    /// Marks only toggle1 as on, builds one row per bounty rank node and fills the "me" row. If the
    /// bounty board is null it returns before building any rows.
    /// </summary>
    void SetBounty(DLL_Common.Protocol.Lobby.LeaderBoardTabType _tab)
    {
        // All five toggles are switched off first, then the wanted one is switched on, so only one
        // tab ever shows as selected.
        toggle1.Set(false, true);
        toggle2.Set(false, true);
        toggle3.Set(false, true);
        toggle4.Set(false, true);
        toggle5.Set(false, true);
        toggle1.Set(true, true);

        if (MonoSingleton<MyUserData>.instance.srvLeaderBoard_Bounty == null)
            return;

        foreach (DLL_Common.Protocol.Lobby.LeaderBoardRankNode node in MonoSingleton<MyUserData>.instance.srvLeaderBoard_Bounty.ranklist)
        {
            // Each row is a pooled prefab parented under the grid. RemoveGridItem hands it back to
            // ObjectLoader.Unload.
            GameObject obj = ObjectLoader.Instance.MakeGO("LobbyItem/Popup_Leaderboard_User");
            Util.AttachTransform(obj, grid_bounty.transform);

            LeaderboardUserController lnc = obj.GetComponent<LeaderboardUserController>();
            lnc.SetNode(node, MonoSingleton<MyUserData>.instance.srvLeaderBoard_Bounty.tab);

            // Cycling the active state makes the row's OnDisable and OnEnable handlers run after
            // SetNode has filled it.
            obj.SetActive(false);
            obj.SetActive(true);
        }
        // Rows are positioned once, after all of them have been added.
        grid_bounty.Reposition();
        grid_bounty.enabled = true;

		// The "me" row is a fixed child of the panel. The controller is added at runtime if the
		// object lacks one.
		GameObject me_obj = Util.FindChildRecursive(goBounty, "me");
        LeaderboardUserController me_lnc = me_obj.GetComponent<LeaderboardUserController>();
        if (me_lnc == null)
            me_lnc = me_obj.AddComponent<LeaderboardUserController>();

        if (MonoSingleton<MyUserData>.instance.srvLeaderBoard_Bounty.ranklist.Count < 1)
        {
            Util.FindChildRecursive(goOther, "Empty_Strainght").SetActive(true);
        }
        else
        {
            Util.FindChildRecursive(goOther, "Empty_Strainght").SetActive(false);
        }
        // A ranking of 0 or less means the player has no place on this board. In that case the
        // "me" row is hidden and the empty-me placeholder is shown.
        if (MonoSingleton<MyUserData>.instance.srvLeaderBoard_Bounty.myRank.ranking > 0)
        {
            me_obj.SetActive(true);
            Util.FindChildRecursive(goOther, "Me_Empty_other").SetActive(false);
            me_lnc.SetNode(MonoSingleton<MyUserData>.instance.srvLeaderBoard_Bounty.myRank, MonoSingleton<MyUserData>.instance.srvLeaderBoard_Bounty.tab);
        }
        else
        {
            me_obj.SetActive(false);
            Util.FindChildRecursive(goOther, "Me_Empty_other").SetActive(true);
        }
        // Moves the scroll view back to its start position for the new list.
        bounty_sv.ResetPosition();
    }

    /// <summary>
    /// Fills the league panel. It shows either the description or the season countdown, depending
    /// on leaguestat, and then builds the rows and the player's own row like SetBounty.
    /// </summary>
    void SetTopLeague(DLL_Common.Protocol.Lobby.LeaderBoardTabType _tab)
    {
        toggle1.Set(false, true);
        toggle2.Set(false, true);
        toggle3.Set(false, true);
        toggle4.Set(false, true);
        toggle5.Set(false, true);
        toggle2.Set(true, true);

        // None and Calculate show the same description; only Normal shows the countdown.
        if (MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.leaguestat == DLL_Common.Protocol.Lobby.LeagueState.None)
        {
            lbLeagueTime.gameObject.SetActive(false);
            lbLeagueTimeNum.gameObject.SetActive(false);
            lbLeagueDesc.gameObject.SetActive(true);
            lbLeagueDesc.text = Util.GetCaption("lobby_leaderboard_sub");
        }

        if (MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.leaguestat ==  DLL_Common.Protocol.Lobby.LeagueState.Calculate)
        {
            lbLeagueTime.gameObject.SetActive(false);
            lbLeagueTimeNum.gameObject.SetActive(false);
            lbLeagueDesc.gameObject.SetActive(true);
            lbLeagueDesc.text = Util.GetCaption("lobby_leaderboard_sub");
        }

        // Only during a running season are the time labels shown and the countdown coroutine
        // started.
        if (MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.leaguestat ==  DLL_Common.Protocol.Lobby.LeagueState.Normal )
        {
            lbLeagueTime.gameObject.SetActive(true);
            lbLeagueTimeNum.gameObject.SetActive(true);
            lbLeagueDesc.gameObject.SetActive(false);

            // The label is set once right away, so it is not blank during the coroutine's first
            // frame. The formula is the same one LeagueEnd_Timer uses.
            lbLeagueTimeNum.text = Util.GetStringTimerUnit_Day(MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.remainSec - (GameManager.GametimeSinceStartup - (int)MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.time));

            // The coroutine is stopped by name before it is started. Reopening the league tab
            // therefore restarts the countdown instead of running two timers on one label.
            StopCoroutine("LeagueEnd_Timer");
            StartCoroutine("LeagueEnd_Timer");
        }
        // The rows are ordered by Sort_Ranking, because grid_league uses custom sorting.
        foreach (DLL_Common.Protocol.Lobby.LeaderBoardRankNode node in MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.ranklist)
        {
            GameObject obj = ObjectLoader.Instance.MakeGO("LobbyItem/Popup_Leaderboard_User");
            Util.AttachTransform(obj, grid_league.transform);

            LeaderboardUserController lnc = obj.GetComponent<LeaderboardUserController>();
            lnc.SetNode(node, MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.tab);

            obj.SetActive(false);
            obj.SetActive(true);
        }
        grid_league.Reposition();
        grid_league.enabled = true;

        // The "no entries" placeholder is shown only when the rank list is empty.
        if (MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.ranklist.Count < 1)
        {
            Util.FindChildRecursive(goLeague, "Empty_TopLeaguer").SetActive(true);
        }
        else
        {
            Util.FindChildRecursive(goLeague, "Empty_TopLeaguer").SetActive(false);
        }
        // On this board the player's presence is judged by myRank.uid rather than by ranking.
        if (MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.myRank.uid > 0)
        {
            Util.FindChildRecursive(goLeague, "Me_Empty").SetActive(false);

			GameObject me_obj = Util.FindChildRecursive(goLeague, "me");
            LeaderboardUserController me_lnc = me_obj.GetComponent<LeaderboardUserController>();
            if (me_lnc == null)
                me_lnc = me_obj.AddComponent<LeaderboardUserController>();

            me_lnc.SetNode(MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.myRank, MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.tab);
        }
        else
        {
            Util.FindChildRecursive(goLeague, "Me_Empty").SetActive(true);
        }
        // Moves the league scroll view back to its start position after the rows are rebuilt.
        league_sv.ResetPosition();
    }

    /// <summary>
    /// Updates the season countdown once per second until it reaches zero. Then it hides the time
    /// label and clears the number.
    /// </summary>
    IEnumerator LeagueEnd_Timer()
    {
        // remainSec minus the seconds elapsed since time, both on the GametimeSinceStartup clock.
        // For example, remainSec 3600, time 100 and a current game time of 160 give 3600 − 60 =
        // 3540 seconds left.
        long remain_sec = MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.remainSec - (GameManager.GametimeSinceStartup - (int)MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.time);
        while (remain_sec > 0)
        {
            lbLeagueTimeNum.text = Util.GetStringTimerUnit_Day(remain_sec);
            yield return Util.GetWaitForSeconds(1.0f);
            // The value is recomputed from MyUserData on each tick, so a new remainSec or time
            // stored there is picked up without restarting the coroutine.
            remain_sec = MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.remainSec - (GameManager.GametimeSinceStartup - (int)MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.time);
        }
        // Once the countdown ends, the time label stays hidden and the description is not shown
        // again here.
        lbLeagueTime.gameObject.SetActive(false);
        lbLeagueTimeNum.text = "";
    }

    /// <summary>
    /// Serves the three boards that share the Other panel. The tab selects both the toggle and the
    /// MyUserData board, and the rows go into grid_ko.
    /// </summary>
    void SetOtherLeague(DLL_Common.Protocol.Lobby.LeaderBoardTabType _tab)
    {
        toggle1.Set(false, true);
        toggle2.Set(false, true);
        toggle3.Set(false, true);
        toggle4.Set(false, true);
        toggle5.Set(false, true);

        // Stays null for any tab other than the three handled here, or when that board has not
        // been received. In both cases the method returns with every toggle off.
        LeaderBoard leader_board = null;
        switch (_tab)
        {
            case DLL_Common.Protocol.Lobby.LeaderBoardTabType.KOWins:
                {
                    toggle3.Set(true, true);
                    leader_board = MonoSingleton<MyUserData>.instance.srvLeaderBoard_KOWins;
                    break;
                }
            case DLL_Common.Protocol.Lobby.LeaderBoardTabType.StraightWins:
                {
                    toggle4.Set(true, true);
                    leader_board = MonoSingleton<MyUserData>.instance.srvLeaderBoard_StraightWins;
                    break;
                }
            case DLL_Common.Protocol.Lobby.LeaderBoardTabType.BossKill:
                {
                    toggle5.Set(true, true);
                    leader_board = MonoSingleton<MyUserData>.instance.srvLeaderBoard_BossKill;
                    break;
                }
        }

        if (leader_board == null)
            return;

        foreach (DLL_Common.Protocol.Lobby.LeaderBoardRankNode node in leader_board.ranklist)
        {
            GameObject obj = ObjectLoader.Instance.MakeGO("LobbyItem/Popup_Leaderboard_User");
            Util.AttachTransform(obj, grid_ko.transform);

            LeaderboardUserController lnc = obj.GetComponent<LeaderboardUserController>();
            lnc.SetNode(node, leader_board.tab);

            obj.SetActive(false);
            obj.SetActive(true);
        }
        grid_ko.Reposition();
        grid_ko.enabled = true;

		// As on the bounty panel, the "me" row gets a LeaderboardUserController on demand, because
		// SetNode needs one.
		GameObject me_obj = Util.FindChildRecursive(goOther, "me");
        LeaderboardUserController me_lnc = me_obj.GetComponent<LeaderboardUserController>();
        if (me_lnc == null)
            me_lnc = me_obj.AddComponent<LeaderboardUserController>();

        if (leader_board.ranklist.Count < 1)
        {
            Util.FindChildRecursive(goOther, "Empty_Strainght").SetActive(true);
        }
        else
        {
            Util.FindChildRecursive(goOther, "Empty_Strainght").SetActive(false);
        }
        // A positive ranking shows the filled "me" row. Otherwise the row is hidden and the
        // "Me_Empty_other" placeholder is shown.
        if (leader_board.myRank.ranking > 0)
        {
            me_obj.SetActive(true);
            Util.FindChildRecursive(goOther, "Me_Empty_other").SetActive(false);
            me_lnc.SetNode(leader_board.myRank, leader_board.tab);
        }
        else
        {
            me_obj.SetActive(false);
            Util.FindChildRecursive(goOther, "Me_Empty_other").SetActive(true);
        }
        other_sv.ResetPosition();
    }
    #endregion

    /// <summary>
    /// Empties all three grids whichever tab is active. Each row is detached from its grid and
    /// handed to ObjectLoader.Unload.
    /// </summary>
    void RemoveGridItem()
    {
        foreach (Transform go in grid_bounty.GetChildList())
        {
            grid_bounty.RemoveChild(go);
            ObjectLoader.Instance.Unload(go.gameObject);
        }

        foreach (Transform go in grid_league.GetChildList())
        {
            grid_league.RemoveChild(go);
            ObjectLoader.Instance.Unload(go.gameObject);
        }

        foreach (Transform go in grid_ko.GetChildList())
        {
            grid_ko.RemoveChild(go);
            ObjectLoader.Instance.Unload(go.gameObject);
        }
    }

    // grid sort function
    public int Sort_Ranking(Transform a, Transform b)
    {
        // Orders rows by ascending ranking. For rankings 3 and 1 it returns 1, so rank 1 is placed
        // before rank 3, and equal rankings return 0.
        if (a.GetComponent<LeaderboardUserController>().ranking == b.GetComponent<LeaderboardUserController>().ranking) return 0;
        else if (a.GetComponent<LeaderboardUserController>().ranking > b.GetComponent<LeaderboardUserController>().ranking) return 1;
        else if (a.GetComponent<LeaderboardUserController>().ranking < b.GetComponent<LeaderboardUserController>().ranking) return -1;

        return 0;
    }

    /// <summary>
    /// The panel a tab uses. Other covers K.O., winning streak and boss kill.
    /// </summary>
    enum LeaderBoardType
    {
        Bounty,
        League,
        Other
    }
}
