/*
 * Acts as the lobby scene's controller: it makes sure a GameManager exists when the scene wakes,
 * hands the user's rpi to the MessageManager on start, and turns button clicks into PageManager
 * page opens. Server notices about adventure tasks become guide or daily popups, plus bottom
 * completion notices whose text comes from the adventure tables. Each chest advert runs in two
 * steps: a yes/no answer opens a loading page and shows an ad. The ad's completion callback then
 * closes that page and either opens the gacha popup and requests the reward from the server, or
 * shows an error popup.
 */
using UnityEngine;
using DLL_Common;
using DLL_DataTables.Adventure;
using DLL_Common.Adventure;
using utility;

public class LobbyManager : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance, filled lazily on first access.
    /// </summary>
    private static LobbyManager _instance = null;
    public static LobbyManager Instance
    {
        get
        {
            // Unity's overloaded bool test is used here, so a destroyed component also counts as
            // missing and triggers a fresh lookup.
            if (!_instance)
            {
                // An instance already in the scene is preferred; a new GameObject named
                // LobbyManager is created to host one only when none is found.
                _instance = FindObjectOfType(typeof(LobbyManager)) as LobbyManager;
                if (!_instance)
                {
                    var container = new GameObject();
                    container.name = "LobbyManager";
                    _instance = container.AddComponent(typeof(LobbyManager)) as LobbyManager;
                }
            }

            return _instance;
        }
    }

    private void Awake()
    {
        // The GameManager is found by tag, so the instantiated prefab must carry the "GameManager"
        // tag, or this check fails again the next time the lobby wakes and another copy is made.
        GameObject go = GameObject.FindGameObjectWithTag("GameManager");
        if (go == null)
        {
            Debug.LogWarning("GameManager MAKE");
            // The prefab is loaded from a Resources folder, instantiated and renamed, then Init is
            // called on the GameManager singleton; Init runs only on this creation path, not when
            // a GameManager already existed.
            GameObject prefab = Resources.Load("GameManager") as GameObject;
            GameObject go2 = (GameObject)Instantiate(prefab);
            go2.name = "GameManager";
            MonoSingleton<GameManager>.instance.Init();
        }

        // Keeps the app updating while it is not focused.
        Application.runInBackground = true;
    }

    private void Start()
    {
        // Frees assets that nothing references any more before the lobby starts running.
        Resources.UnloadUnusedAssets();

        MonoSingleton<MessageManager>.instance.SetRPI(MonoSingleton<MyUserData>.instance.rpi);
    }

    public void JoinIngame()
    {
        // Each button handler opens a page by name through PageManager, passing an empty string as
        // its argument.
        PageManager.Instance.OpenPage("Loading", string.Empty);
    }

    public void Option()
    {
        PageManager.Instance.OpenPage("Popup_Option", string.Empty);
    }

    public void Mailbox()
    {
        PageManager.Instance.OpenPage("Popup_Mailbox", string.Empty);
    }

    public void Adventure()
    {
        PageManager.Instance.OpenPage("Popup_Adventure", string.Empty);
    }

    public void Leaderboard()
    {
        PageManager.Instance.OpenPage("Popup_Leaderboard", string.Empty);
    }

    public void Profile()
    {
        // The profile popup receives the local user's uid as a long parameter, so it is given the
        // player's own id.
        PageManager.Instance.OpenPageParam<long>("Popup_Profile", MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid);
    }

    public void Battleboard()
    {
        PageManager.Instance.OpenPage("Popup_Battleboard", string.Empty);
    }

    public void ShopGolds()
    {

    }

    public void ShopGems()
    {
    }

    public void ShopFreeRums()
    {
        PageManager.Instance.OpenPage("Popup_FreeRums", string.Empty);
    }

    public void SetRums(int _value)
    {

    }

    public void GetRums(int _value)
    {

    }

    public void Notice_Adventure_FoundAndFirstDone(DLL_Common.Protocol.Lobby.Notice_Adventure_FoundAndFirstDone _res)
    {
        // Each task in poup_list opens one popup chosen by category: RECORD opens the guide popup,
        // DAILY the today popup, and any other category opens nothing.
        foreach(var task in _res.poup_list)
        {
            if(task.category == AdventureCategory.RECORD)
            {
                PageManager.Instance.OpenPageParam<PerformAdventureTaskCli>("Popup_Adventure_Guide", task);
            }

            if(task.category == AdventureCategory.DAILY)
            {
                PageManager.Instance.OpenPageParam<PerformAdventureTaskCli>("Popup_Adventure_Today", task);
            }
        }

        // For each completed task, the row is looked up by curqidx in the table that matches its
        // category; a task with no row is skipped by continue, so one bad index does not stop the
        // rest.
        foreach (var task in _res.adventure_done_list)
        {
            if (task.category == AdventureCategory.DAILY)
            {
                var _daily = ConfigData.theAdventureDataTable.DT_AdventureDaily.Find(
                    delegate (AdventureDaily p)
                    {
                        return p.idx == task.curqidx;
                    });

                if (_daily == null) continue;

                // The title caption is shown as is, while the sub caption is a format string whose
                // {0} gets the row's times; with times 5 and a caption "Win {0} times", the line
                // reads "Win 5 times".
                LobbyGUIManager.Instance.SetNoticeBottom(
                    LobbyGUIManager.NoticeMini.NoticeType.COMPLETE,
                    Util.GetCaption(_daily.descTitle),
                    string.Format(Util.GetCaption(_daily.descSub), _daily.times));
            }

            if (task.category == AdventureCategory.RECORD)
            {
                var _record = ConfigData.theAdventureDataTable.DT_AdventureRecord.Find(
                    delegate (AdventureRecord p)
                    {
                        return p.idx == task.curqidx;
                    });

                if (_record == null) continue;

                // Same notice as the daily case, built from the record table's row.
                LobbyGUIManager.Instance.SetNoticeBottom(
                    LobbyGUIManager.NoticeMini.NoticeType.COMPLETE,
                    Util.GetCaption(_record.descTitle),
                    string.Format(Util.GetCaption(_record.descSub), _record.times));
            }
        }
    }

    /// <summary>
    /// The three chest handlers differ only in the completion callback they pass; a false (No)
    /// answer does nothing.
    /// </summary>
    public void OnClickADYesNo_OpenChestCombo(bool _value)
    {
        if(_value)
        {
            PageManager.Instance.OpenPage("Loading_AD", string.Empty);
            // The loading page opened just above is closed by the matching OnCompleteAD_ callback,
            // so the two calls must stay paired.
            MonoSingleton<ADManager>.instance.Show(OnCompleteAD_OpenChestCombo, true);
        }
    }

    public void OnClickADYesNo_OpenChestKo(bool _value)
    {
        if (_value)
        {
            PageManager.Instance.OpenPage("Loading_AD", string.Empty);
            MonoSingleton<ADManager>.instance.Show(OnCompleteAD_OpenChestKo, true);
        }
    }

    public void OnClickADYesNo_OpenChestBoss(bool _value)
    {
        if (_value)
        {
            PageManager.Instance.OpenPage("Loading_AD", string.Empty);
            MonoSingleton<ADManager>.instance.Show(OnCompleteAD_OpenChestBoss, true);
        }
    }

    /// <summary>
    /// Closes the loading page first in both outcomes. On success it opens the gacha popup and asks
    /// the server for the combo chest; on failure it shows Popup_Common0 with the caption_all_303
    /// message.
    /// </summary>
    private void OnCompleteAD_OpenChestCombo(bool _value)
    {
        PageManager.Instance.ClosePage("Loading_AD");
        if (_value)
        {
            PageManager.Instance.OpenPage("Popup_Gacha", string.Empty);
            WebSocketStateLobby.Instance.Request_ViewAd_Take(DLL_Common.UserAssets.ViewAdType.OpenChestCombo);
        }
        else
        {
            PageManager.Instance.OpenPage("Popup_Common0", Util.GetCaption("caption_all_303"));
            // The popup is set up after it opens, by fetching its GameObject from PageManager;
            // only the first button label is given and the second is empty.
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"), string.Empty);
        }
    }

    /// <summary>
    /// Same flow as the combo chest, but the server request names ViewAdType.OpenChestKo.
    /// </summary>
    private void OnCompleteAD_OpenChestKo(bool _value)
    {
        PageManager.Instance.ClosePage("Loading_AD");
        if (_value)
        {
            PageManager.Instance.OpenPage("Popup_Gacha", string.Empty);
            WebSocketStateLobby.Instance.Request_ViewAd_Take(DLL_Common.UserAssets.ViewAdType.OpenChestKo);
        }
        else
        {
            PageManager.Instance.OpenPage("Popup_Common0", Util.GetCaption("caption_all_303"));
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"), string.Empty);
        }
    }

    /// <summary>
    /// Same flow again, requesting ViewAdType.OpenChestBoss.
    /// </summary>
    private void OnCompleteAD_OpenChestBoss(bool _value)
    {
        PageManager.Instance.ClosePage("Loading_AD");
        if (_value)
        {
            PageManager.Instance.OpenPage("Popup_Gacha", string.Empty);
            WebSocketStateLobby.Instance.Request_ViewAd_Take(DLL_Common.UserAssets.ViewAdType.OpenChestBoss);
        }
        else
        {
            PageManager.Instance.OpenPage("Popup_Common0", Util.GetCaption("caption_all_303"));
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"), string.Empty);
        }
    }
}
