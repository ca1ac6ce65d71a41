/*
 * Shows the adventure popup with two tabs of tasks, daily and record, built from the player's
 * adventure list. Open clears the new badges, selects the daily tab without building slots and
 * asks the server for the list. GetAdventureList then sets the badges and fills the current tab.
 * Switching tabs destroys every slot and rebuilds the chosen tab from the list, and both grids
 * order their slots through SortAdventure. Claiming a reward sends the request and drops the task
 * locally. The response handler then opens follow-up popups, refreshes the badges and reuses the
 * claimed slot for any next task.
 */
using DLL_Common.Adventure;
using DLL_DataTables.UserAssets;
using System.Collections.Generic;
using UnityEngine;

public class PageController_Lobby_Popup_Adventure : PageController
{
    private GameObject goTop;
    private GameObject goList_daily;
    private GameObject goList_record;

    private UIToggle toggle1;
    private UIToggle toggle2;

    private UIScrollView sv_daily;
    private UIGrid grid_daily;

    private UIScrollView sv_record;
    private UIGrid grid_record;

    // 시그널
    private GameObject goSignalDaily;
    private GameObject goSignalRecord;

    private GameObject goEmpty;

    private enum TAB
    {
        none,
        record,
        daily
    }

    /// <summary>
    /// Current tab. It stays none until InitDaily runs in Open, and it lets the tab handlers ignore
    /// taps on the tab already shown.
    /// </summary>
    private TAB tab;

    /// <summary>
    /// Slot prefab, loaded once in Awake and instantiated once per task.
    /// </summary>
    private GameObject pre_slot;
    /// <summary>
    /// Holder inside the daily list for the daily task with slot == 1, kept outside grid_daily and
    /// its sorting. RemoveGridItem empties it too.
    /// </summary>
    private Transform trDummyLast;

    /// <summary>
    /// Slot whose reward was last claimed. AddNextAdventure refills it with the next task, so
    /// OnClickReward must set it before a reward response arrives.
    /// </summary>
    private Controller_Popup_Adventure_Slot rewardSlot;

    protected override void Awake()
    {
        base.Awake();
        pre_slot = UnityEngine.Resources.Load ("LobbyItem/Popup_Adventure_Slot") as GameObject;

        EventDelegate OnClick = new EventDelegate(this, "OnClickClose");
        Util.FindChildRecursive(gameObject, "Button_Close").GetComponent<UIButton>().onClick.Add(OnClick);
        
        goTop = Util.FindChildRecursive(gameObject, "Container_Top");
        goList_daily = Util.FindChildRecursive(gameObject, "Container_List0");
        goList_record = Util.FindChildRecursive(gameObject, "Container_List1");

        EventDelegate OnClick2 = new EventDelegate(this, "OnClickDaily");
        // Handlers are bound by method name, so OnClickDaily and OnClickRecord must keep these
        // names.
        Util.FindChildRecursive(goTop, "Toggle_0").GetComponent<UIButton>().onClick.Add(OnClick2);

        EventDelegate OnClick3 = new EventDelegate(this, "OnClickRecord");
        Util.FindChildRecursive(goTop, "Toggle_1").GetComponent<UIButton>().onClick.Add(OnClick3);

        toggle1 = Util.FindChildRecursive(goTop, "Toggle_0").GetComponent<UIToggle>();
        toggle2 = Util.FindChildRecursive(goTop, "Toggle_1").GetComponent<UIToggle>();

        goSignalDaily = Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Toggle_0"), "Sprite_new");
        goSignalRecord = Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Toggle_1"), "Sprite_new");

        sv_daily = goList_daily.GetComponentInChildren<UIScrollView>();
        grid_daily = Util.FindChildRecursive(goList_daily, "Grid").GetComponent<UIGrid>();

        sv_record = goList_record.GetComponentInChildren<UIScrollView>();
        grid_record = Util.FindChildRecursive(goList_record, "Grid").GetComponent<UIGrid>();

        goEmpty = Util.FindChildRecursive(gameObject, "Adventure_Empty");

        trDummyLast = Util.FindChildRecursive(goList_daily, "Dummy_Last").transform;

        // Both grids use SortAdventure for their order. repositionNow asks for a layout on the
        // grid's next update.
        grid_daily.sorting = UIGrid.Sorting.Custom;
        grid_daily.onCustomSort = SortAdventure;

        grid_daily.repositionNow = true;

        grid_record.sorting = UIGrid.Sorting.Custom;
        grid_record.onCustomSort = SortAdventure;

        grid_record.repositionNow = true;
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
        // The badges stay hidden until SetSIgnal runs on the fetched list.
        goSignalDaily.SetActive(false);
        goSignalRecord.SetActive(false);

        // InitDaily only selects the tab and shows its list. GetAdventureList builds the slots
        // later, once the data is available.
        InitDaily();

        WebSocketStateLobby.Instance.Request_Adventure_GetList();
    }
    
    public override void Close()
    {
        base.Close();

        // Destroys the slots and puts the toggles back on daily, so the next Open starts clean.
        RemoveGridItem();

        // 탭 초기화
        toggle1.Set(true, true);
        toggle2.Set(false, true);
    }
    
    private void SetPageData(string _result)
    {
        
    }

    public override void PageRefresh(string _name)
    {
        
    }
    
    void GetAdventureList()
    {
        // Recomputes the badges first, then builds only the current tab. With tab none, nothing is
        // built.
        SetSIgnal();

        switch (tab)
        {
            case TAB.daily: { SetDaily(); } break;
            case TAB.record: { SetRecord(); } break;
        }
    }

    /// <summary>
    /// A tab's badge shows when any task in its category is done (done == 1) but not yet claimed
    /// (taked == 0). This method only clears the lobby dot, when neither category has such a task;
    /// it never sets it.
    /// </summary>
    void SetSIgnal()
    {
        List<PerformAdventureTaskCli> d1 = MonoSingleton<MyUserData>.instance.srvAdventure.adventure_list.FindAll(p => p.category == AdventureCategory.DAILY);

        bool d2 = false;

        foreach (PerformAdventureTaskCli d in d1)
        {
            if (d.done == 1 && d.taked == 0)
            {
                d2 = true;
            }
        }

        if (d2)
        {
            goSignalDaily.SetActive(true);
        }
        else
        {
            goSignalDaily.SetActive(false);
        }


        List<PerformAdventureTaskCli> r1 = MonoSingleton<MyUserData>.instance.srvAdventure.adventure_list.FindAll(p => p.category == AdventureCategory.RECORD);

        bool r2 = false;

        foreach (PerformAdventureTaskCli r in r1)
        {
            if (r.done == 1 && r.taked == 0)
            {
                r2 = true;
            }
        }

        if (r2)
        {
            goSignalRecord.SetActive(true);
        }
        else
        {
            goSignalRecord.SetActive(false);
        }

        if (!r2 && !d2)
        {
            LobbyGUIManager.Instance.UpdateAdventure_Dot(0);
        }
    }

    void OnClickClose()
    {
        PageManager.Instance.ClosePage(gameObject.name);
    }
    
    void InitDaily()
    {
        tab = TAB.daily;

        // Both toggles are cleared before the chosen one is set, so one ends up on. Unlike
        // OnClickDaily, this neither clears nor builds slots.
        toggle1.Set(false, true);
        toggle2.Set(false, true);

        goList_record.SetActive(false);
        toggle1.Set(true, true);
        goList_daily.SetActive(true);
    }

    void OnClickRecord()
    {
        // Tapping the active tab returns early, so its slots are not built a second time.
        if (tab == TAB.record) { return; }

        RemoveGridItem();
        tab = TAB.record;

        toggle1.Set(false, true);
        toggle2.Set(false, true);

        goList_daily.SetActive(false);
        toggle2.Set(true, true);
        goList_record.SetActive(true);

        SetRecord();
    }

    void OnClickDaily()
    {
        if (tab == TAB.daily) { return; }

        RemoveGridItem();
        tab = TAB.daily;

        toggle1.Set(false, true);
        toggle2.Set(false, true);

        goList_record.SetActive(false);
        toggle1.Set(true, true);
        goList_daily.SetActive(true);

        SetDaily();
    }

    void SetDaily()
    {
        // Without adventure data nothing is built, and the empty marker keeps its last state.
        if (MonoSingleton<MyUserData>.instance.srvAdventure == null)
        {
            return;
        }

        List<PerformAdventureTaskCli> d = MonoSingleton<MyUserData>.instance.srvAdventure.adventure_list.FindAll(p => p.category == AdventureCategory.DAILY);

        // goEmpty is shared by both tabs and is set from the task count of the tab being built.
        if (d.Count > 0)
        {
            goEmpty.SetActive(false);
        }
        else
        {
            goEmpty.SetActive(true);
        }

        foreach (PerformAdventureTaskCli data in d)
        {
            Controller_Popup_Adventure_Slot slot = GameObject.Instantiate(pre_slot).GetComponent<Controller_Popup_Adventure_Slot>();

            // The daily task with slot 1 goes to the Dummy_Last holder, so it sits apart from the
            // sorted grid.
            if (data.slot == 1)
            {
                Util.AttachTransform(slot.gameObject, trDummyLast);
            }
            else
            {
                Util.AttachTransform(slot.gameObject, grid_daily.transform);
            }

            slot.SetSlot(data, this, false);
        }

        // Lays out the new slots, then scrolls the list back to its start.
        grid_daily.Reposition();
        sv_daily.ResetPosition();
    }

    void SetRecord()
    {
        if (MonoSingleton<MyUserData>.instance.srvAdventure == null)
        {
            return;
        }

        List<PerformAdventureTaskCli> d = MonoSingleton<MyUserData>.instance.srvAdventure.adventure_list.FindAll(p => p.category == AdventureCategory.RECORD);

        if (d.Count > 0)
        {
            goEmpty.SetActive(false);
        }
        else
        {
            goEmpty.SetActive(true);
        }

        foreach (PerformAdventureTaskCli data in d)
        {
            Controller_Popup_Adventure_Slot slot = GameObject.Instantiate(pre_slot).GetComponent<Controller_Popup_Adventure_Slot>();
            Util.AttachTransform(slot.gameObject, grid_record.transform);

            slot.SetSlot(data, this, false);
        }

        grid_record.Reposition();
        sv_record.ResetPosition();
    }

    /// <summary>
    /// Destroys every slot under the holder and both grids. Children are walked from last to first
    /// and unparented before Destroy, because Destroy only takes effect at the end of the frame.
    /// Detaching them at once drops them from childCount and from the next grid layout.
    /// </summary>
    void RemoveGridItem()
    {
        int c = trDummyLast.childCount;

        if (c > 0)
        {
            for (int i = c; i > 0; i--)
            {
                Transform dummy = trDummyLast.GetChild(i - 1);
                dummy.parent = null;
                Destroy(dummy.gameObject);
            }
        }

        c = grid_daily.transform.childCount;

        if (c > 0)
        {
            for (int i = c; i > 0; i--)
            {
                Transform slot = grid_daily.transform.GetChild(i - 1);
                slot.parent = null;
                Destroy(slot.gameObject);
            }
        }

        c = grid_record.transform.childCount;

        if (c > 0)
        {
            for (int i = c; i > 0; i--)
            {
                Transform slot = grid_record.transform.GetChild(i - 1);
                slot.parent = null;
                Destroy(slot.gameObject);
            }
        }
    }

    /// <summary>
    /// Sends the claim with the slot's category, qidx and ridx, then removes the matching task from
    /// the local list at once. The match uses ridx alone in either category, so the badge refresh
    /// in the response handler no longer counts the task. The slot is kept for AddNextAdventure,
    /// and its button is reset through SetButton(0, 0).
    /// </summary>
    void OnClickReward(Controller_Popup_Adventure_Slot _slot)
    {
        rewardSlot = null;
        rewardSlot = _slot;

        WebSocketStateLobby.Instance.Request_Adventure_TakeReward(_slot.category, _slot.qidx, _slot.ridx);

        if (_slot.category == AdventureCategory.RECORD)
        {
            PerformAdventureTaskCli data = MonoSingleton<MyUserData>.instance.srvAdventure.adventure_list.Find(p=>p.ridx == _slot.ridx);

            if (data != null)
            {
                MonoSingleton<MyUserData>.instance.srvAdventure.adventure_list.Remove(data);
            }
        }

        if (_slot.category == AdventureCategory.DAILY)
        {
            PerformAdventureTaskCli data = MonoSingleton<MyUserData>.instance.srvAdventure.adventure_list.Find(p => p.ridx == _slot.ridx);

            if (data != null)
            {
                MonoSingleton<MyUserData>.instance.srvAdventure.adventure_list.Remove(data);
            }
        }

        _slot.SetButton(0, 0);
    }

    /// <summary>
    /// Opens one popup per returned entry: a guide popup for record tasks and a today popup for
    /// daily ones. It then opens the gacha popup and passes it the response through SendMessage;
    /// DontRequireReceiver keeps the call from failing if no SetPageData exists. The badges are
    /// refreshed after the local removal in OnClickReward, and the following task, if any, is
    /// added.
    /// </summary>
    void Handle_Response_Adventure_TakeReward(DLL_Common.Protocol.Lobby.Response_Adventure_TakeReward _res)
    {
        foreach(PerformAdventureTaskCli data in _res.poup_list)
        {
            if (data.category == AdventureCategory.RECORD)
            {
                PageManager.Instance.OpenPageParam<DLL_Common.Adventure.PerformAdventureTaskCli>("Popup_Adventure_Guide", data);
            }

            if (data.category == AdventureCategory.DAILY)
            {
                PageManager.Instance.OpenPageParam<DLL_Common.Adventure.PerformAdventureTaskCli>("Popup_Adventure_Today", data);
            }
        }

        PageManager.Instance.OpenPage("Popup_Gacha", string.Empty);
        PageManager.Instance.GetPageGameObject("Popup_Gacha").SendMessage("SetPageData", _res, SendMessageOptions.DontRequireReceiver);

        SetSIgnal();

        if (_res.next_adventure == null)
        {
            return;
        }

        AddNextAdventure(_res.next_adventure);
    }

    /// <summary>
    /// Contains compares with the task type's Equals, so a task already in the list is neither
    /// added nor shown again. Otherwise the task is added and shown in the claimed slot, with the
    /// last SetSlot flag set to true.
    /// </summary>
    void AddNextAdventure(PerformAdventureTaskCli _task)
    {
        // 기존에 리스트에 없다면
        if (MonoSingleton<MyUserData>.instance.srvAdventure.adventure_list.Contains(_task) == false)
        {
            MonoSingleton<MyUserData>.instance.srvAdventure.adventure_list.Add(_task);
            rewardSlot.SetSlot(_task, this, true);
        }
    }

    /// <summary>
    /// Orders slots by state, then by qidx ascending. done + taked gives 0 for in progress, 1 for
    /// done but unclaimed and 2 for claimed. These map to ranks 2, 1 and 3, so claimable tasks come
    /// first and claimed ones last; any other sum keeps its own value as its rank. Example: a with
    /// done 1, taked 0 ranks 1, and b with done 0 ranks 2, so a sorts first (-1).
    /// </summary>
    int SortAdventure(Transform a, Transform b)
    {
        int aIdx = a.GetComponent<Controller_Popup_Adventure_Slot>().done + a.GetComponent<Controller_Popup_Adventure_Slot>().taked;
        int bIdx = b.GetComponent<Controller_Popup_Adventure_Slot>().done + b.GetComponent<Controller_Popup_Adventure_Slot>().taked;

        if (aIdx == 0)
        {
            aIdx = 2;
        }
        else if (aIdx == 1)
        {
            aIdx = 1;
        }
        else if (aIdx == 2)
        {
            aIdx = 3;
        }

        if (bIdx == 0)
        {
            bIdx = 2;
        }
        else if (bIdx == 1)
        {
            bIdx = 1;
        }
        else if (bIdx == 2)
        {
            bIdx = 3;
        }


        if (aIdx > bIdx)
            return 1;
        if (aIdx < bIdx)
            return -1;

        if (a.GetComponent<Controller_Popup_Adventure_Slot>().qidx == b.GetComponent<Controller_Popup_Adventure_Slot>().qidx)
        {
            return 0;
        }
        else if (a.GetComponent<Controller_Popup_Adventure_Slot>().qidx > b.GetComponent<Controller_Popup_Adventure_Slot>().qidx)
        {
            return 1;
        }
        else if (a.GetComponent<Controller_Popup_Adventure_Slot>().qidx < b.GetComponent<Controller_Popup_Adventure_Slot>().qidx)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }
    
    void SetTimer()
    {

    }

    public override void Recv_Error(int _rt)
    {

    }
}
