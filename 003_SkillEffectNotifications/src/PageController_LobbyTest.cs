/*
 * Drives a popup page's open and close animation: opening plays a scale tween and an alpha tween
 * forward on the Test child, and the exit button plays them in reverse. When the scale tween
 * finishes, PageAnimFinish closes the page through PageManager only if it was playing backwards,
 * so finishing the open animation leaves the page up.
 */
using UnityEngine;
using DLL_Common;
using DLL_Common.Protocol.Lobby;
using utility;

public class PageController_LobbyTest : PageController
{
    private TweenScale baseTS;
    private TweenAlpha baseTA;

    protected override void Awake()
    {
        base.Awake();

        baseTS = Util.FindChildRecursive(this.gameObject, "Test").GetComponent<TweenScale>();
        baseTA = Util.FindChildRecursive(this.gameObject, "Test").GetComponent<TweenAlpha>();

        EventDelegate ed;
        ed = new EventDelegate(this, "PageAnimFinish");
        baseTS.AddOnFinished(ed);

        UIButton exitButton =
            Util.FindChildRecursive(this.gameObject, "Exit_Button").GetComponent<UIButton>();

        ed = new EventDelegate(this, "OnClickClose");
        exitButton.onClick.Add(ed);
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

    public override void PageRefresh(string _name)
    {
            SetDisplay();
    }
    private void SetDisplay()
    {
        baseTS.enabled = true;
        baseTA.enabled = true;
        baseTS.PlayForward();
        baseTA.PlayForward();
    }

    public void OnClickClose()
    {
        baseTS.PlayReverse();        
        baseTA.PlayReverse();
    }

    public void PageAnimFinish()
    {
        // amountPerDelta is negative during reverse play. The page is closed by its GameObject
        // name, so that name must match the one PageManager uses.
        if (baseTS.amountPerDelta < 0)
            PageManager.Instance.ClosePage(this.gameObject.name);
    }
}
