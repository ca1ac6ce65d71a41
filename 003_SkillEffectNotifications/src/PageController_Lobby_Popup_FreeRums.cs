/*
 * A popup that can only be closed: Awake binds the button "Button_close" (lowercase c) by method
 * name to OnClickClose, which asks PageManager to close the page under this GameObject's name.
 */
using UnityEngine;
using DG.Tweening;
using DLL_Common;

public class PageController_Lobby_Popup_FreeRums : PageController
{
    UtilComponent comp = null;

    public PageController_Lobby_Popup_FreeRums() { }

    protected override void Awake()
    {
        base.Awake();

        comp = GetComponentInChildren<UtilComponent>();
        comp.InitComponent();

        EventDelegate ed1 = new EventDelegate(this, "OnClickClose");
        comp.GetButton("Button_close").onClick.Add(ed1);
    }

    /// <summary>
    /// Records the page count and shows no data.
    /// </summary>
    protected override void Open(int _pageCount)
    {
        this.PageCount = _pageCount;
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

    void OnClickClose()
    {
        PageManager.Instance.ClosePage(this.gameObject.name);
    }

}
