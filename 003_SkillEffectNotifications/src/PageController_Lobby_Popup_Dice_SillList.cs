/*
 * A popup whose only action is closing: Awake binds Button_Close by method name to OnClickClose,
 * which closes the page through PageManager under this GameObject's name, and Open only records
 * the page count.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using DLL_DataTables;

public class PageController_Lobby_Popup_Dice_SillList : PageController
{
    UtilComponent comp = null;

    public PageController_Lobby_Popup_Dice_SillList() { }

    protected override void Awake()
    {
        base.Awake();

        comp = GetComponentInChildren<UtilComponent>();
        comp.InitComponent();

        EventDelegate ed1 = new EventDelegate(this, "OnClickClose");
        comp.GetButton("Button_Close").onClick.Add(ed1);
    }
    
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

    void OnClickFreeAD()
    {

    }

    /// <summary>
    /// The GameObject name is the key PageManager uses to find this page.
    /// </summary>
    void OnClickClose()
    {
        PageManager.Instance.ClosePage(this.gameObject.name);
    }
}
