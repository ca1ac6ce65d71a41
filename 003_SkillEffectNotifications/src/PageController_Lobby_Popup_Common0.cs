/*
 * Shared notice and confirm popup with two button layouts. Container_Button1 holds a single-button
 * row whose OK and Gold buttons both count as yes. Container_Button2 holds an OK/Cancel row. Each
 * SetPageData overload picks a layout, a title and a description for the payload type it receives.
 * SetPageDele stores a callback that the click handlers call after closing the page, passing 1 for
 * yes and 0 for no or close.
 */
using UnityEngine;
using DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;
using DLL_Common.Shops;
using DLL_Common;
using DLL_DataTables;
using DLL_DataTables.EquipItem;

public class PageController_Lobby_Popup_Common0 : PageController
{
    #region PageMethod

    /// <summary>
    /// Result callback: it receives 1 from OnClickYes and 0 from OnClickClose or OnClickNo. It is
    /// cleared on every Open.
    /// </summary>
    DeleGenericOneParam<int> dele;


    Transform trYes;
    Transform trYesNo;

    UILabel lbTitle;
    UILabel lbTitleB;
    UILabel lbDesc;

    UILabel lbBt1_Yes;

    UILabel lbBt2_Yes;
    UILabel lbBt2_No;

    protected override void Awake()
    {
        base.Awake();


        EventDelegate click_close = new EventDelegate(this, "OnClickClose");
        UIButton bt_close = Util.FindChildRecursive(gameObject, "Button_close").GetComponent<UIButton>();
        bt_close.onClick.Add(click_close);



        trYes = Util.FindChildRecursive(gameObject, "Container_Button1").transform;

        EventDelegate click_Yes = new EventDelegate(this, "OnClickYes");

        UIButton bt_ok = Util.FindChildRecursive(trYes, "Button_OK").GetComponent<UIButton>();
        bt_ok.onClick.Add(click_Yes);


        UIButton bt_gold = Util.FindChildRecursive(trYes, "Button_Gold").GetComponent<UIButton>();
        click_Yes = new EventDelegate(this, "OnClickYes");
        bt_gold.onClick.Add(click_Yes);


        trYesNo = Util.FindChildRecursive(gameObject, "Container_Button2").transform;


        EventDelegate click_y1 = new EventDelegate(this, "OnClickYes");
        UIButton btyn_ok = Util.FindChildRecursive(trYesNo, "Button_OK").GetComponent<UIButton>();
        btyn_ok.onClick.Add(click_y1);

        EventDelegate click_no1 = new EventDelegate(this, "OnClickNo");
        UIButton btyn_cancel = Util.FindChildRecursive(trYesNo, "Button_Cancel").GetComponent<UIButton>();
        btyn_cancel.onClick.Add(click_no1);


        lbDesc = Util.FindChildRecursive(gameObject, "Label_description").GetComponent<UILabel>();
        lbTitle = Util.FindChildRecursive(gameObject, "Label_Title").GetComponent<UILabel>();
        // The title label's first child is treated as a second label and is always written
        // together with lbTitle.
        lbTitleB = lbTitle.transform.GetChild(0).GetComponent<UILabel>();
        
        lbDesc.text = string.Empty;
        lbTitle.text = string.Empty;
        lbTitleB.text = string.Empty;



        // These default button captions stay in place until SetButton overwrites them.
        lbBt1_Yes = Util.FindChildRecursive(trYes, "Label_OK").GetComponent<UILabel>();
        lbBt2_Yes = Util.FindChildRecursive(trYesNo, "Label_OK").GetComponent<UILabel>();
        lbBt2_No = Util.FindChildRecursive(trYesNo, "Label_Cancel").GetComponent<UILabel>();

        lbBt1_Yes.text = Util.GetCaption("common_popup_btn01");
        lbBt2_Yes.text = Util.GetCaption("common_popup_btn01");
        lbBt2_No.text = Util.GetCaption("common_popup_btn02");

        

   }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
        // Because Open clears the callback, a delegate handed over before Open is lost.
        // SetPageDele has to run after the popup is opened.
        dele = null;
    }

    public override void Close()
    {
        base.Close();

        lbDesc.text = string.Empty;
        lbTitle.text = string.Empty;
    }

    void SetPageData(string _result)
    {
        SetTitle(string.Empty);
        lbDesc.text = _result;
    }

    public void SetTitle(string _result)
    {

        // Both title labels receive the caption for the fixed key "caption_all_133".
        lbTitle.text = Util.GetCaption("caption_all_133");
        lbTitleB.text = Util.GetCaption("caption_all_133");


    }

    /// <summary>
    /// An empty or omitted second name selects the single-button row. Any other value selects the
    /// OK/Cancel row with _btName1 on OK and _btName2 on Cancel.
    /// </summary>
    public void SetButton(string _btName1, string _btName2 = "")
    {
        if (string.IsNullOrEmpty(_btName2))
        {
            trYes.gameObject.SetActive(true);
            trYesNo.gameObject.SetActive(false);

            // Passing true includes inactive children, so the label of the hidden second button is
            // also overwritten with _btName1.
            UILabel[] lbs = trYes.GetComponentsInChildren<UILabel>(true);
            foreach (var place in lbs)
            {
                place.text = _btName1;
            }

            // The single-button row is assumed to have the visible button as child 0 and the
            // alternative as child 1. Reordering the children in the prefab changes which one is
            // shown.
            trYes.GetChild(0).gameObject.SetActive(true);
            trYes.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            trYes.gameObject.SetActive(false);
            trYesNo.gameObject.SetActive(true);


            // GetChild(0) is taken as OK and GetChild(1) as Cancel. The first UILabel under each
            // child receives the caption.
            trYesNo.GetChild(0).GetComponentInChildren<UILabel>().text = _btName1;
            trYesNo.GetChild(1).GetComponentInChildren<UILabel>().text = _btName2;

        }
    }

    void SetPageData(Response_Shop_CommonPackage_Buy _res)
    {
        SetTitle(string.Empty);
        SetButton(Util.GetCaption("common_popup_btn01"), string.Empty);

        // SetButton has already toggled the children by index. Looking them up by name here pins
        // the Gold button hidden and OK shown whatever their order.
        Transform gold = Util.FindChildRecursive(trYes, "Button_Gold");
        Transform ok = Util.FindChildRecursive(trYes, "Button_OK");
        gold.gameObject.SetActive(false);
        ok.gameObject.SetActive(true);


        lbDesc.text = Util.GetCaption("lobby_shop_caption028");

        SetTitle(Util.GetCaption("lobby_shop_caption016"));
        
    }
    void SetPageData(Response_Purchase_Success _res)
    {
        SetTitle(string.Empty);
        SetButton(Util.GetCaption("common_popup_btn01"), string.Empty);

        Transform gold = Util.FindChildRecursive(trYes, "Button_Gold");
        Transform ok = Util.FindChildRecursive(trYes, "Button_OK");
        gold.gameObject.SetActive(false);
        ok.gameObject.SetActive(true);


        lbDesc.text = Util.GetCaption("lobby_shop_caption028");
        SetTitle(Util.GetCaption("lobby_shop_caption016"));
    }
    /// <summary>
    /// Error notices use the single-button OK layout and show the caption mapped to the response
    /// code.
    /// </summary>
    void SetPageData(CommonErrorResponse _res)
    {
        SetTitle(string.Empty);



        trYes.gameObject.SetActive(true);
        trYesNo.gameObject.SetActive(false);

        Transform gold = Util.FindChildRecursive(trYes, "Button_Gold");
        Transform ok = Util.FindChildRecursive(trYes, "Button_OK");

        gold.gameObject.SetActive(false);
        ok.gameObject.SetActive(true);

        // The error table is searched for an entry whose idx equals _res.rt. For example, a code
        // with no table row leaves the description empty rather than showing a raw number.
        var error_data = ConfigData.theErrorCodeTable.erlist.Find(p => p.idx == _res.rt);

        if (error_data != null)
        {

            lbDesc.text = Util.GetCaption(error_data.caption);
        }
        else
        {

            lbDesc.text = string.Empty;
        }
    }

    /// <summary>
    /// The ShopCorner, DailyCardItem, CommonProduct and TreasureBox overloads all build the same
    /// yes/no purchase confirmation. Their argument only selects the overload and is not read.
    /// </summary>
    void SetPageData(DLL_Common.Enums.ShopCorner _pram)
    {
        SetTitle(string.Empty);

        trYes.gameObject.SetActive(false);
        trYesNo.gameObject.SetActive(true);



        lbDesc.text = Util.GetCaption("lobby_shop_caption012");


        SetTitle(Util.GetCaption("lobby_shop_caption011"));
        // SetButton repeats the container switch done above and also sets both button captions.
        SetButton(Util.GetCaption("common_popup_btn01"), Util.GetCaption("common_popup_btn02"));

    }

    void SetPageData(DailyCardItem _pram)
    {
        SetTitle(string.Empty);
        trYes.gameObject.SetActive(false);
        trYesNo.gameObject.SetActive(true);



        lbDesc.text = Util.GetCaption("lobby_shop_caption012");


        SetTitle(Util.GetCaption("lobby_shop_caption011"));
        SetButton(Util.GetCaption("common_popup_btn01"), Util.GetCaption("common_popup_btn02"));


    }
    void SetPageData(CommonProduct _pram)
    {
        SetTitle(string.Empty);
        trYes.gameObject.SetActive(false);
        trYesNo.gameObject.SetActive(true);

        lbDesc.text = Util.GetCaption("lobby_shop_caption012");


        SetTitle(Util.GetCaption("lobby_shop_caption011"));
        SetButton(Util.GetCaption("common_popup_btn01"), Util.GetCaption("common_popup_btn02"));


    }


    void SetPageData(TreasureBox _pram)
    {
        SetTitle(string.Empty);
        trYes.gameObject.SetActive(false);
        trYesNo.gameObject.SetActive(true);

        lbDesc.text = Util.GetCaption("lobby_shop_caption012");


        SetTitle(Util.GetCaption("lobby_shop_caption011"));
        SetButton(Util.GetCaption("common_popup_btn01"), Util.GetCaption("common_popup_btn02"));


    }



    void SetPageDele(DeleGenericOneParam<int> _dele)
    {
        dele = _dele;
    }

    public override void PageRefresh(string _name)
    {

    }
   
    #endregion

    #region Event
    /// <summary>
    /// Each handler closes the page before running the callback, so the callback runs with this
    /// popup already closed. Close and Cancel both report 0 and cannot be told apart by the
    /// receiver.
    /// </summary>
    void OnClickClose()
    {
        PageManager.Instance.ClosePage(this.gameObject.name);
        if(dele != null)
            dele(0);
    }
    void OnClickYes()
    {
        PageManager.Instance.ClosePage(this.gameObject.name);
        if(dele != null)
            dele(1);
    }

    void OnClickNo()
    {

        PageManager.Instance.ClosePage(this.gameObject.name);
        if (dele != null)
            dele(0);
    }



    #endregion
}
