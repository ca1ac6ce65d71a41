/*
 * Attendance reward popup. The first SetIDailyItem call instantiates one day item under the grid
 * for each attendance table row of the given board. Both SetPageData overloads then mark each
 * listed day's check and take state and highlight today's item. A push notice plays the animated
 * today effect with an extra sound. A list response shows today idle and jumps the text animation
 * to its end.
 */
using UnityEngine;
using System.Collections.Generic;
using DLL_Common;
using DLL_Common.Protocol.Lobby;
using DLL_DataTables.Attendance;

public class PageController_Lobby_Popup_DailyReward : PageController
{

    #region PageMethod
    UIGrid grid;
    GameObject pre_daily;
    Animator anim;


    /// <summary>
    /// Day items persist for the life of this popup. They are created once and then only reset.
    /// </summary>
    List<Controller_Popup_DailyReward_Daily> lsDailys = new List<Controller_Popup_DailyReward_Daily>();
    protected override void Awake()
    {
        base.Awake();
        lsDailys.Clear();

        grid = Util.FindChildRecursive(gameObject, "Grid").GetComponent<UIGrid>();
        // The day-item prefab is loaded from Resources once and cloned for each attendance row.
        pre_daily = Resources.Load("LobbyItem/Popup_DailyReward_Daily") as GameObject;

        EventDelegate click_close = new EventDelegate(this, "OnClickClose");
        Util.FindChildRecursive(gameObject, "Button_Close").GetComponent<UIButton>().onClick.Add(click_close);

        anim = transform.GetChild(0).GetChild(0).GetComponent<Animator>();
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
        // Animator.Play with normalized time 0 on layer 0 restarts the idle state from its
        // beginning on every open.
        anim.Play("lobby_daily_reward_idle", 0, 0);
    }

    public override void Close()
    {
        base.Close();

    }

    void SetPageData(string _result)
    {
    }

    void SetPageData(Notice_CheckAttendance _notice)
    {
        SoundManager.Instance.PlayEffect_ID("EF_96", false, false);

        SetIDailyItem(_notice.board_idx);

        foreach (var place in _notice.list)
        {
            // Server entries whose day has no matching item are skipped rather than created.
            var temp = lsDailys.Find(p => p.day == place.day);

            if (temp == null)
                continue;

            temp.SetComplete(place.check, place.take);
        }
        SetToday(_notice.day);
        
        
    }
    
    void SetPageData(Response_Attendance_GetList _notice)
    {
        SoundManager.Instance.PlayEffect_ID("EF_96", false, false);

        SetIDailyItem(_notice.board_idx);

        foreach (var place in _notice.list)
        {
            var temp = lsDailys.Find(p => p.day == place.day);

            if (temp == null)
                continue;

            temp.SetComplete(place.check, place.take);
        }


        SetToday_Idle(_notice.day);

        // A normalized time of 1 starts the text-appear state at its end, so the list response
        // shows the final text pose with no transition.
        anim.Play("lobby_daily_reward_text_appear",0,1);
    }


    void SetPageData()
    {
    }


    void SetIDailyItem(int _boardidx)
    {
        
        // Once items exist, later calls only run Init on them and do not read _boardidx. The set
        // of days stays the one built for the first board index.
        if (lsDailys.Count > 0)
        {
            foreach (var place in lsDailys)
            {
                place.Init();
            }
        
        }
        else
        {
            var table = ConfigData.theAttendanceTable.attendance_list.FindAll(p => p.board_idx == _boardidx);

            foreach (var place in table)
            {
                GameObject clone = Instantiate(pre_daily);
                Util.AttachTransform(clone, grid.transform);
        
                Controller_Popup_DailyReward_Daily dd = clone.GetComponent<Controller_Popup_DailyReward_Daily>();
                dd.SetDailyItem(place);

                lsDailys.Add(dd);
        
            }
        }

        // The grid is re-laid out after every call so that newly attached clones are positioned.
        grid.Reposition();
    }

    void SetToday(int _today)
    {
        var temp = lsDailys.Find(p => p.day == _today);

        if (temp != null)
        {
            SoundManager.Instance.PlayEffect_ID("EF_97", false, false);
            temp.SetToday();
        }
    }

    void SetToday_Idle(int _today)
    {
        var temp = lsDailys.Find(p => p.day == _today);

        if (temp != null)
        {
            temp.SetTodayIdle();
        }
    }

    public override void PageRefresh(string _name)
    {
    }
    #endregion

    #region Event
    void OnClickFreeAD()
    {

    }

    void OnClickClose()
    {
        PageManager.Instance.ClosePage(this.gameObject.name);
    }

    /// <summary>
    /// When the "lobby_daily_reward_check" animation reports completion, the text-appear animation
    /// is played from its start.
    /// </summary>
    void OnCompleteAnimPage(string _anim_name)
    {
        if (_anim_name == "lobby_daily_reward_check")
        {
            anim.Play("lobby_daily_reward_text_appear", 0, 0);
        }
    }
    #endregion
}
