/*
 * Offers to cover a gold shortfall with gems. SetPageData with a long stores the missing gold and
 * the gem price from CommonConstraints.ConvertGoldIntoGem. OK either sends the conversion request
 * or, when the user's gems fall short, opens a prompt whose answer can send the user to the gem
 * shop. The page closes after either choice.
 */
using UnityEngine;
using DLL_Common;
using DLL_Common.Constraints;

public class PageController_Lobby_Popup_Notenough : PageController
{
    int need_gem;
    int need_gold;

    UILabel lbDesc;
    UILabel lbPrice;
    /// <summary>
    /// Passed to Popup_Common0 as its result callback and created once in Awake.
    /// </summary>
    DeleGenericOneParam<int> dele_move_shop;

    protected override void Awake()
    {
        base.Awake();
        dele_move_shop = new DeleGenericOneParam<int>(ResultMoveShop);

        lbDesc = Util.FindChildRecursive(gameObject, "Label_description").GetComponent<UILabel>();
        lbPrice = Util.FindChildRecursive(gameObject, "Label_Num").GetComponent<UILabel>();

        EventDelegate dele_close = new EventDelegate(this, "OnClickClose");
        UIButton close_btn = Util.FindChildRecursive(gameObject, "Button_Cancel").GetComponent<UIButton>();
        close_btn.onClick.Add(dele_close);

        EventDelegate dele_ok = new EventDelegate(this, "OnClickOK");
        UIButton ok_btn = Util.FindChildRecursive(gameObject, "Button_OK").GetComponent<UIButton>();
        ok_btn.onClick.Add(dele_ok);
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
    void SetPageData(long _result)
    {
        // The amount is cast to int before the caption shows it and the gem price is derived from
        // it.
        need_gold = (int)_result;
        lbDesc.text = string.Format(Util.GetCaption("caption_all_224"), need_gold.ToString("N0"));
        need_gem = CommonConstraints.ConvertGoldIntoGem(need_gold);
        lbPrice.text = need_gem.ToString("N0");
    }

    void OnClickOK()
    {
        // The gem price is checked against the GEM currency in the server data; the conversion is
        // requested only when the user has enough gems.
        if (need_gem > MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency)
        {
            PageManager.Instance.OpenPageParamDele<string, int>("Popup_Common0", Util.GetCaption("caption_all_100"), dele_move_shop);
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("caption_all_101"), string.Empty);
        }
        else
        {
            WebSocketStateLobby.Instance.Request_ConvertGoldIntoGem(need_gold);
        }
        // Runs on both branches, so this popup closes even while the follow-up prompt stays open.
        PageManager.Instance.ClosePage(name);
    }

    void ResultMoveShop(int _value)
    {
        // A value below 1 is the prompt's "no" answer and changes nothing.
        if (_value < 1) // NO
        {
            return;
        }
        // Every page is closed before the gem shop opens, so no popup is left over it.
        PageManager.Instance.AllClose();
        LobbyGUIManager.Instance.OnClickShop_Gem();
    }

    void OnClickClose() 
    {
        PageManager.Instance.ClosePage(name);
    }
}
