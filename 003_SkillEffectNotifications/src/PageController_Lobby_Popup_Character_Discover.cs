/*
 * Popup that presents one card by its id. Awake caches the child UtilComponent and binds the OK
 * button to closing the page. SetPageData(int) then fills both title labels, the description, the
 * portrait and the frame through Util lookups keyed on that id.
 */
using UnityEngine;
using DLL_Common;
using UnityEngine.UI;
using DLL_DataTables.Package;
using DLL_Common.Protocol.Lobby;

public class PageController_Lobby_Popup_Character_Discover : PageController
{

    #region PageMethod
    UtilComponent comp;

    protected override void Awake()
    {
        base.Awake();

        comp = GetComponentInChildren<UtilComponent>();
        comp.InitComponent();

        // NGUI's EventDelegate resolves the handler by its method name string, so renaming
        // OnClickClose would leave the OK button bound to nothing without any compile error.
        var click_close = new EventDelegate(this, "OnClickClose");

        comp.GetButton("Button_OK").onClick.Add(click_close);
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
    }

    public override void Close()
    {
        base.Close();

    }

    void SetPageData(string _result)
    {
    }

    void SetPageData(int _result)
    {
        comp.GetLabel("Label_Title").text = Util.GetCardName_ID(_result);
        comp.GetLabel("Label_Title01").text = Util.GetCardName_ID(_result);
        // The card's BBID, not its name, is substituted into the "deck_lock_popup" caption format.
        comp.GetLabel("Label_description").text = string.Format( Util.GetCaption("deck_lock_popup"),Util.GetCardBBID_ID(_result) );
        comp.GetSprite("Sprite_Character").spriteName = Util.GetCardIcon_ID(_result);

        // Grade is compared against 3, so a grade 4 card gets "Frame_Character00_4star" while
        // grade 3 or lower gets the plain frame.
        if(Util.GetCardGrade_ID(_result) > 3)
            comp.GetSprite("Sprite_Frame").spriteName = "Frame_Character00_4star";
        else
            comp.GetSprite("Sprite_Frame").spriteName = "Frame_Character00";
    }
    
    #endregion

    #region Event
    void OnClickClose()
    {
        PageManager.Instance.ClosePage(this.gameObject.name);
    }
    #endregion
}
