/*
 * Result popup after buying a dice. SetPageData(int) finds the dice by ID in the user's server
 * data and shows the icon and value of its first base option and first added option. It also
 * switches on a purchase effect, which Close switches off again. Buttons close the popup or open
 * the dice skill list.
 */
using UnityEngine;
using DLL_Common;
using DLL_DataTables.UserAssets;

public class PageController_Lobby_Popup_Dice_Purchase_Result : PageController
{

    #region PageMethod
    UtilComponent comp;

    protected override void Awake()
    {
        base.Awake();

        comp = GetComponentInChildren<UtilComponent>();
        comp.InitComponent();

        var click_close_btn = new EventDelegate(this, "OnClickClose");
        comp.GetButton("Button_Close").onClick.Add(click_close_btn);
        comp.GetButton("Button_OK").onClick.Add(click_close_btn);

        var click_info = new EventDelegate(this, "OnClickDiceInfo");
        comp.GetButton("Button_info").onClick.Add(click_info);
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
    }

    public override void Close()
    {
        base.Close();

        // Turning the effect off on close lets it start again when the next purchase result
        // activates it.
        comp.GetGameObject("FX_dice_buy").SetActive(false);
    }

    void SetPageData(string _result)
    {
    }

    /// <summary>
    /// The ID must match an entry in diceList that has at least one base option and one added
    /// option, each with a row in the option table. Find returns null otherwise, and the member
    /// accesses below throw.
    /// </summary>
    void SetPageData(int _index)
    {
        var my_dice = MonoSingleton<MyUserData>.instance.srvData.diceList.Find(p => p.ID == _index);


        // Icons come from the client option table row whose dice_opt matches the dice's option.
        // The shown numbers are the dice's own values.
        comp.GetSprite("Sprite_Icon_DiceSkill0").spriteName = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == my_dice.opts.base_list[0].dice_opt).opt_icon;
        comp.GetSprite("Sprite_Icon_DiceSkill1").spriteName = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == my_dice.opts.add_list[0].dice_opt).opt_icon;

        comp.GetLabel("Label_Dice_Skill_Num0").text = my_dice.opts.base_list[0].value.ToString() ;
        comp.GetLabel("Label_Dice_Skill_Num1").text = my_dice.opts.add_list[0].value.ToString() ;

        comp.GetGameObject("FX_dice_buy").SetActive(true);
    }

    public override void PageRefresh(string _name)
    {
    }
    #endregion

    #region Event
    void OnClickFreeAD()
    {

    }

    void OnClickClose()
    {
        PageManager.Instance.ClosePage(this.gameObject.name);
    }

    void OnClickDiceInfo()
    {
        // The skill list is opened with empty data on top of this popup, which stays open.
        PageManager.Instance.OpenPage("Popup_Dice_SkillList", string.Empty);
    }
    #endregion
}
