/*
 * Asks the player to confirm a shop purchase and reports the choice through a callback.
 * SetPageData fills the title, item icon, amount and price, and SetPageDele stores the callback.
 * Open resets result to 0; Purchase sets it to 1 and Cancel to 0, and both then close the page.
 * Close calls the stored callback with result once and then drops it.
 */
using DLL_DataTables.Shops;

public class PageController_Lobby_Popup_Shop : PageController
{
    /// <summary>
    /// 1 when Purchase was pressed, 0 for Cancel or any other close.
    /// </summary>
    private int result;
    DeleGenericOneParam<int> deleShop;

    protected override void Awake()
    {
        base.Awake();

        var eventBtn = new EventDelegate(this, "OnClickClose");
        Util.FindChildRecursive(gameObject, "Button_Cancel").GetComponent<UIButton>().onClick.Add(eventBtn);

        eventBtn = new EventDelegate(this, "OnClickOK");
        Util.FindChildRecursive(gameObject, "Button_Purchase").GetComponent<UIButton>().onClick.Add(eventBtn);
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
        result = 0;
    }

    public override void Close()
    {
        base.Close();
        // The callback runs after base.Close and is then cleared, so a second Close does not
        // report again.
        if (deleShop != null)
        {
            deleShop.Invoke(result);
            deleShop = null;
        }
    }

    private void SetPageDele(DeleGenericOneParam<int> _dele)
    {
        deleShop = _dele;
    }

    void SetPageData(CommonProductDesc _product)
    {
        Util.FindChildRecursive(gameObject, "Label_Title").GetComponent<UILabel>().text =
            Util.GetCaption(_product.item_name);
        Util.FindChildRecursive(gameObject, "Label_Title_01").GetComponent<UILabel>().text =
            Util.GetCaption(_product.item_name);
        var spriteChest = Util.FindChildRecursive(gameObject, "Sprite_Box");
        var spriteGold = Util.FindChildRecursive(gameObject, "Sprite_Gold");
        var spriteGem = Util.FindChildRecursive(gameObject, "Sprite_Gem");
        spriteChest.SetActive(false);
        spriteGold.SetActive(false);
        spriteGem.SetActive(false);
        // Only GEM, GOLD and TCBOX item types show an icon; any other type leaves all three hidden.
        if (_product.itm_type == DLL_Common.Enums.RewardType.GEM)
        {
            spriteGem.SetActive(true);
            spriteGem.GetComponent<UISprite>().spriteName = _product.icon_name;
        }

        if (_product.itm_type == DLL_Common.Enums.RewardType.GOLD)
        {
            spriteGold.SetActive(true);
            spriteGold.GetComponent<UISprite>().spriteName = _product.icon_name;
        }

        if (_product.itm_type == DLL_Common.Enums.RewardType.TCBOX)
        {
            spriteChest.SetActive(true);
            spriteChest.GetComponent<UISprite>().spriteName = _product.icon_name;
        }

        Util.FindChildRecursive(gameObject, "Label_RewardNum").GetComponent<UILabel>().text =
            _product.itm_v1.ToString("N0");

        var goNoIAP = Util.FindChildRecursive(gameObject, "NO_IAP");
        var goIAP = Util.FindChildRecursive(gameObject, "IAP");
        // An iapcode below 1 marks a product paid in gems or gold and shown with a currency icon
        // and amount; for example, iapcode 0 takes this branch. Any other code is a real-money
        // product.
        if (_product.iapcode < 1)
        {
            goNoIAP.SetActive(true);
            goIAP.SetActive(false);
            // A price_type other than GEM or GOLD leaves both currency icons as they were.
            if (_product.price_type == DLL_Common.Enums.RewardType.GEM)
            {
                Util.FindChildRecursive(goNoIAP, "Sprite_Icon_Gem").SetActive(true);
                Util.FindChildRecursive(goNoIAP, "Sprite_Icon_Gold").SetActive(false);
            }

            if (_product.price_type == DLL_Common.Enums.RewardType.GOLD)
            {
                Util.FindChildRecursive(goNoIAP, "Sprite_Icon_Gem").SetActive(false);
                Util.FindChildRecursive(goNoIAP, "Sprite_Icon_Gold").SetActive(true);
            }

            Util.FindChildRecursive(goNoIAP, "Label_OK").GetComponent<UILabel>().text =
                _product.price_v1.ToString("N0");
        }
        else
        {
            goNoIAP.SetActive(false);
            goIAP.SetActive(true);
            // The store price shown comes from SDKManager for the iapcode table row matching this
            // product's iapcode.
            var info = ConfigData.theShop_StableProductsDataTable.iapcode_list.Find(p =>
                p.iapcode == _product.iapcode);
            Util.FindChildRecursive(goIAP, "Label_IAP").GetComponent<UILabel>().text =
                SDKManager.Instance.GetLocalizedPrice(info);
        }
    }

    void OnClickOK()
    {
        result = 1;
        PageManager.Instance.ClosePage(gameObject.name);
    }

    void OnClickClose()
    {
        result = 0;
        PageManager.Instance.ClosePage(gameObject.name);
    }
}
