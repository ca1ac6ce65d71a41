/*
 * Offers to show an ad for a reward and reports the player's choice through a callback.
 * SetPageData(ViewAdType) looks the type up in the view-ad table, picks the title caption, one
 * reward slot and its texts. SetPageDele stores the callback. The yellow button invokes it with
 * true, and the close and disabled buttons invoke it with false; both paths then close the page.
 * Open shows the yellow button and hides the disabled one, and SetButtonAD toggles the two.
 */
using DLL_Common.UserAssets;
using UnityEngine;

public class PageController_Lobby_Popup_Show_AD : PageController
{
    DeleGenericOneParam<bool> deleAD;

    /// <summary>
    /// Parent of the Reward_Card, Reward_Gem and Reward_Time slots, of which SetPageData shows one.
    /// </summary>
    private GameObject goBonusList;
    private UILabel lbCount;
    private UILabel lbTitle;
    private UILabel lbTitleSub;

    protected override void Awake()
    {
        base.Awake();

        var eventBtn = new EventDelegate(this, "OnClickAD_OK");
        Util.FindChildRecursive(gameObject, "Button_Yellow").GetComponent<UIButton>().onClick.Add(eventBtn);

        eventBtn = new EventDelegate(this, "OnClickAD_NO");
        // The close and disabled buttons share the decline handler, so both report false.
        Util.FindChildRecursive(gameObject, "Button_close").GetComponent<UIButton>().onClick.Add(eventBtn);
        Util.FindChildRecursive(gameObject, "Button_Disable").GetComponent<UIButton>().onClick.Add(eventBtn);

        lbTitle = Util.FindChildRecursive(gameObject, "Label_Title").GetComponent<UILabel>();
        lbTitleSub = Util.FindChildRecursive(gameObject, "Label_Title01").GetComponent<UILabel>();

        goBonusList = Util.FindChildRecursive(gameObject, "Bonus_List");
        lbCount = Util.FindChildRecursive(gameObject, "Label_RewardNum").GetComponent<UILabel>();
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;

        Util.FindChildRecursive(gameObject, "Button_Yellow").SetActive(true);
        Util.FindChildRecursive(gameObject, "Button_Disable").SetActive(false);
    }

    public override void Close()
    {
        base.Close();
    }

    private void SetPageData(string _result)
    {
    }

    private void SetPageData(ViewAdType _type)
    {
        // A type with no table entry returns here, and the labels keep whatever text they had
        // before.
        if (!ConfigData.theViewAdTable.dic_viewAd.ContainsKey(_type))
        {
            return;
        }

        // These defaults stay in place for a type that matches no case below.
        string goName = "-";
        string bonusText = string.Empty;
        string numText = string.Empty;
        string titleText = string.Empty;

        switch (_type)
        {
            //승리시,
            case ViewAdType.GameResult:
                titleText = "caption_AD_009";
                goName = "Reward_Card";
                numText = "x2";
                bonusText = string.Empty;
                break;
            //데일리하트팩
            case ViewAdType.FreeGem:
                titleText = "caption_AD_007";
                goName = "Reward_Gem";
                // For example, a reward_v1 of 5 shows "x5".
                numText = "x" + ConfigData.theViewAdTable.dic_viewAd[_type].reward_v1;
                bonusText = Util.GetCaption("caption_AD_008");
                break;
            //일반버튼
            case ViewAdType.OpenChestCombo:
                titleText = "caption_AD_004";
                goName = "Reward_Card";
                // The three chest types show a range; for example, reward_v1 1 and reward_v2 3
                // give "1~3".
                numText = ConfigData.theViewAdTable.dic_viewAd[_type].reward_v1 + "~" +
                          ConfigData.theViewAdTable.dic_viewAd[_type].reward_v2;
                bonusText = Util.GetCaption("caption_AD_005");
                break;
            //프리미엄버튼
            case ViewAdType.OpenChestKo:
                titleText = "caption_AD_004";
                goName = "Reward_Card";
                numText = ConfigData.theViewAdTable.dic_viewAd[_type].reward_v1 + "~" +
                          ConfigData.theViewAdTable.dic_viewAd[_type].reward_v2;
                bonusText = Util.GetCaption("caption_AD_005");
                break;
            //익명
            case ViewAdType.OpenChestBoss:
                titleText = "caption_AD_004";
                goName = "Reward_Card";
                numText = ConfigData.theViewAdTable.dic_viewAd[_type].reward_v1 + "~" +
                          ConfigData.theViewAdTable.dic_viewAd[_type].reward_v2;
                bonusText = Util.GetCaption("caption_AD_005");
                break;
            case ViewAdType.OpenChestFree:
                titleText = "caption_AD_002";
                goName = "Reward_Time";
                // reward_v1 is divided by 60 before it fills the caption format; for example, 1800
                // gives 30.
                numText = "-" + string.Format(Util.GetCaption("chest_free_remain_m"),
                              ConfigData.theViewAdTable.dic_viewAd[_type].reward_v1 / 60);
                bonusText = string.Format(Util.GetCaption("caption_AD_003"),
                    ConfigData.theViewAdTable.dic_viewAd[_type].reward_v1 / 60);
                break;
        }

        // titleText holds a caption key, and both title labels get the same translated text.
        lbTitle.text = Util.GetCaption(titleText);
        lbTitleSub.text = Util.GetCaption(titleText);

        // All three slots are hidden before the chosen one is shown, so only one is visible.
        Util.FindChildRecursive(goBonusList, "Reward_Card").SetActive(false);
        Util.FindChildRecursive(goBonusList, "Reward_Gem").SetActive(false);
        Util.FindChildRecursive(goBonusList, "Reward_Time").SetActive(false);

        Util.FindChildRecursive(goBonusList, goName).SetActive(true);
        Util.FindChildRecursive(Util.FindChildRecursive(goBonusList, goName), "Label_RewardNum").GetComponent<UILabel>()
            .text = numText;
        Util.FindChildRecursive(Util.FindChildRecursive(goBonusList, goName), "Label_Description").GetComponent<UILabel>()
            .text = bonusText;
    }

    void SetPageDele(DeleGenericOneParam<bool> _dele)
    {
        deleAD = _dele;
    }

    private void SetButtonAD(bool _isActive)
    {
        Util.FindChildRecursive(gameObject, "Button_Yellow").SetActive(_isActive);
        Util.FindChildRecursive(gameObject, "Button_Disable").SetActive(!_isActive);
    }

    public override void PageRefresh(string _name)
    {
    }

    void OnClickAD_OK()
    {
        // deleAD is invoked without a null check, so SetPageDele must run before either button is
        // clicked.
        deleAD.Invoke(true);
        PageManager.Instance.ClosePage(gameObject.name);
    }

    void OnClickAD_NO()
    {
        deleAD.Invoke(false);
        PageManager.Instance.ClosePage(gameObject.name);
    }
}
