/*
 * Shows the season-start popup, which the yellow button closes. Each time it opens, it clears
 * MyUserData.clupgrade.
 */
using UnityEngine;

public class PageController_Lobby_Popup_LeagueStart : PageController 
{
    #region PageFunction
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

        // Runs on every Open, so clupgrade is 0 once this popup has been shown.
        MonoSingleton<MyUserData>.instance.clupgrade = 0;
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
    #endregion

    #region Event Function
    void OnClickClose()
    {
        PageManager.Instance.ClosePage(gameObject.name);
    }
    #endregion
}
