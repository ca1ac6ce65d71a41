/*
 * Asks the player to confirm skipping the guide. The Cancel button only closes the page. The Skip
 * button calls LobbyGUIManager.SetGuideSkip and then closes.
 */
using UnityEngine;

public class PageController_Tutorial_Skip_Popup : PageController
{
    private UtilComponent comp;
    protected override void Awake()
    {
        base.Awake();
        
        comp = GetComponentInChildren<UtilComponent>();
        // InitComponent runs before GetButton so the named buttons can be found.
        comp.InitComponent();
        
        var eventBtn = new EventDelegate(this, "OnClickClose");
        comp.GetButton("Button_Cancle").onClick.Add(eventBtn);
        
        eventBtn = new EventDelegate(this, "OnClickSkip");
        comp.GetButton("Button_Skip").onClick.Add(eventBtn);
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

    void OnClickClose()
    {
        PageManager.Instance.ClosePage(gameObject.name);
    }

    void OnClickSkip()
    {
        LobbyGUIManager.Instance.SetGuideSkip();
        PageManager.Instance.ClosePage(gameObject.name);
    }
}
