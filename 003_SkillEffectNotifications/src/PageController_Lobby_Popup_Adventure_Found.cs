/*
 * Shows a popup whose only action is closing. The yellow button is bound by method name to
 * OnClickClose, which closes the page through PageManager using the GameObject's name.
 */
using UnityEngine;

public class PageController_Lobby_Popup_Adventure_Found : PageController
{
    protected override void Awake()
    {
        base.Awake();

        EventDelegate OnClick = new EventDelegate(this, "OnClickClose");
        Util.FindChildRecursive(gameObject, "Button_Yellow").GetComponent<UIButton>().onClick.Add(OnClick);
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

    void OnClickClose()
    {
        PageManager.Instance.ClosePage(gameObject.name);
    }
}
