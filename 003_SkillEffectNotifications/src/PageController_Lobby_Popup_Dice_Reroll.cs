/*
 * Shows the result of a dice reroll as a before/after comparison of one base option and one added
 * option, and lets the player reroll again for gems. The reroll response fills the page through
 * SetPageData. It stores the previous and synchronized dice, draws the before side in full, partly
 * draws the after side and starts the "lobby_reroll" animation. OnCompleteAnimPage then tweens the
 * after sliders to their final positions. OnClickOncemore reads the stored synch_dice for the
 * price and the server dice, so SetPageData must have run before the Oncemore button is pressed.
 */
using UnityEngine;
using DG.Tweening;
using DLL_Common;
using DLL_Common.UserAssets;
using Protocol = DLL_Common.Protocol;

public class PageController_Lobby_Popup_Dice_Reroll : PageController
{
    /// <summary>
    /// Looks up child widgets by name; filled in Awake and used by every other method.
    /// </summary>
    UtilComponent comp = null;

    /// <summary>
    /// Callback passed to the common popup when gems run short; built once in Awake and reused on
    /// every shortage.
    /// </summary>
    DeleGenericOneParam<int> dele_move_gem_shop = null;

    Animator anim = null;

    /// <summary>
    /// The dice before and after the reroll, taken from the server response; synch_dice also sets
    /// the price and which server dice the next reroll targets.
    /// </summary>
    DiceItem pre_dice = null;

    DiceItem synch_dice = null;

    public PageController_Lobby_Popup_Dice_Reroll() { }

    protected override void Awake()
    {
        base.Awake();
        
        // Widgets are looked up by string name through comp, so the names used here and below must
        // match the prefab.
        comp = GetComponentInChildren<UtilComponent>();
        comp.InitComponent();

        dele_move_gem_shop = new DeleGenericOneParam<int>(this.ResultMoveGemShop);

        // NGUI EventDelegate binds by method name, so renaming OnClickClose, OnClickOncemore or
        // OnClickInfo breaks these buttons without a compile error.
        EventDelegate ed1 = new EventDelegate(this, "OnClickClose");
        comp.GetButton("Button_Close").onClick.Add(ed1);

        EventDelegate ed2 = new EventDelegate(this, "OnClickOncemore");
        comp.GetButton("Button_Oncemore").onClick.Add(ed2);

        EventDelegate ed3 = new EventDelegate(this, "OnClickInfo");
        comp.GetButton("Button_info").onClick.Add(ed3);

        anim = GetComponentInChildren<Animator>();
    }
    
    protected override void Open(int _pageCount)
    {
        this.PageCount = _pageCount;
    }

    public override void Close()
    {
        base.Close();

        // Rewinds to the idle state at time zero so the next open does not start partway through
        // the reroll animation.
        anim.Play("lobby_reroll_idle", 0, 0.0f);
    }

    void SetPageData(string _result)
    {
        
    }

    void SetPageData(Protocol.Lobby.Response_Dice_Reroll _res)
    {
        this.pre_dice = null;
        this.synch_dice = null;

        this.pre_dice = _res.pre_dice;
        this.synch_dice = _res.synch_dice;

        this.comp.GetLabel("Label_Dice_Skill_Num0_a").enabled = true;

        this.comp.GetLabel("Label_Dice_Skill_Num_Up").enabled = false;
        this.comp.GetLabel("Label_Dice_Skill_Num_Down").enabled = false;

        // The price of the next reroll comes from the row whose idx equals the new dice ID; "N0"
        // adds group separators, so 12345 shows as 12,345 under an English culture.
        DLL_DataTables.UserAssets.MoveDicePriceDesc oncemoreDesc = ConfigData.theDiceDataTable.movedice_price_list.Find(p=>p.idx == synch_dice.ID);
        this.comp.GetLabel("Label_LobbyGold_Num").text = oncemoreDesc.reroll_value.ToString("N0");

        // before text, slider
        // skill0
        this.comp.GetSprite("Sprite_Icon_DiceSkill0_b").spriteName = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == this.pre_dice.opts.base_list[0].dice_opt).opt_icon;

        // skill1
        this.comp.GetSprite("Sprite_Icon_DiceSkill1_b").spriteName = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == this.pre_dice.opts.add_list[0].dice_opt).opt_icon;

        this.comp.GetLabel("Label_Dice_Skill_Num0_b").text = this.pre_dice.opts.base_list[0].value.ToString();
        this.comp.GetLabel("Label_Dice_Skill_Num1_b").text = this.pre_dice.opts.add_list[0].value.ToString();

        // Only index 0 of base_list and add_list is shown, and every dice_opt used must have a row
        // in opt_range_list, since each Find result is used directly.
        DLL_DataTables.UserAssets.OptCaptionDesc skillDesc0 = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == this.pre_dice.opts.base_list[0].dice_opt);
        DLL_DataTables.UserAssets.OptCaptionDesc skillDesc1 = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == this.pre_dice.opts.add_list[0].dice_opt);
                
        this.comp.GetLabel("Label_min_0b").text = skillDesc0.opt_min;
        this.comp.GetLabel("Label_max_0b").text = skillDesc0.opt_max;

        // The slider position is the value normalised into the option's range: value 15 with min
        // 10 and max 30 gives (15 - 10) / (30 - 10) = 0.25. The casts keep the division in
        // floating point.
        this.comp.GetSlider("SliderSkill0_b").value = (float)(this.pre_dice.opts.base_list[0].value - skillDesc0.min) / (float)(skillDesc0.max - skillDesc0.min);

        this.comp.GetLabel("Label_min_1b").text = skillDesc1.opt_min;
        this.comp.GetLabel("Label_max_1b").text = skillDesc1.opt_max;

        this.comp.GetSlider("SliderSkill1_b").value = (float)(this.pre_dice.opts.add_list[0].value - skillDesc1.min) / (float)(skillDesc1.max - skillDesc1.min);

        // after text, slider
        DLL_DataTables.UserAssets.OptCaptionDesc skillDesc2 = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == this.synch_dice.opts.base_list[0].dice_opt);
        DLL_DataTables.UserAssets.OptCaptionDesc skillDesc3 = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == this.synch_dice.opts.add_list[0].dice_opt);

        // skill0
        this.comp.GetSprite("Sprite_Icon_DiceSkill0_a").spriteName = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == this.synch_dice.opts.base_list[0].dice_opt).opt_icon;

        // skill1
        this.comp.GetSprite("Sprite_Icon_DiceSkill1_a").spriteName = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == this.synch_dice.opts.add_list[0].dice_opt).opt_icon;

        this.comp.GetLabel("Label_min_0a").text = skillDesc2.opt_min;
        this.comp.GetLabel("Label_max_0a").text = skillDesc2.opt_max;

        this.comp.GetLabel("Label_min_1a").text = skillDesc3.opt_min;
        this.comp.GetLabel("Label_max_1a").text = skillDesc3.opt_max;

        // The base after-slider starts at the before position and the added one starts empty;
        // OnCompleteAnimPage tweens both from here to their real values.
        this.comp.GetSlider("SliderSkill0_a").value = this.comp.GetSlider("SliderSkill0_b").value;
        this.comp.GetSlider("SliderSkill1_a").value = 0.0f;


        // All three are reset so that exactly one comparison label ends up enabled. The base
        // values decide which: equal keeps the plain label, higher shows Up and lower shows Down.
        this.comp.GetLabel("Label_Dice_Skill_Num0_a").enabled = false;
        this.comp.GetLabel("Label_Dice_Skill_Num_Up").enabled = false;
        this.comp.GetLabel("Label_Dice_Skill_Num_Down").enabled = false;

        if (this.synch_dice.opts.base_list[0].value == this.pre_dice.opts.base_list[0].value)
        {
            this.comp.GetLabel("Label_Dice_Skill_Num0_a").enabled = true;
        }

        if (this.synch_dice.opts.base_list[0].value > this.pre_dice.opts.base_list[0].value)
        {
            this.comp.GetLabel("Label_Dice_Skill_Num_Up").enabled = true;
        }

        if (this.synch_dice.opts.base_list[0].value < this.pre_dice.opts.base_list[0].value)
        {
            this.comp.GetLabel("Label_Dice_Skill_Num_Down").enabled = true;
        }

        // The new base value goes into all three labels so the visible one is right whatever the
        // comparison chose; the added option has no up/down variant.
        this.comp.GetLabel("Label_Dice_Skill_Num0_a").text = this.synch_dice.opts.base_list[0].value.ToString();
        this.comp.GetLabel("Label_Dice_Skill_Num_Up").text = this.synch_dice.opts.base_list[0].value.ToString();
        this.comp.GetLabel("Label_Dice_Skill_Num_Down").text = this.synch_dice.opts.base_list[0].value.ToString();
        this.comp.GetLabel("Label_Dice_Skill_Num1_a").text = this.synch_dice.opts.add_list[0].value.ToString();

        // Playing from time zero replays the reveal each time a response arrives.
        this.anim.Play("lobby_reroll", 0, 0.0f);
    }

    /// <summary>
    /// Relies on synch_dice stored by SetPageData. Each tween runs 0.3 seconds with linear easing.
    /// The base slider moves from its current before position to the new value's normalised
    /// position, and the added slider moves from 0.
    /// </summary>
    void OnCompleteAnimPage(string _name)
    {
        DLL_DataTables.UserAssets.OptCaptionDesc skillDesc2 = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == this.synch_dice.opts.base_list[0].dice_opt);
        DLL_DataTables.UserAssets.OptCaptionDesc skillDesc3 = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == this.synch_dice.opts.add_list[0].dice_opt);

        DOVirtual.Float(comp.GetSlider("SliderSkill0_a").value, (float)(this.synch_dice.opts.base_list[0].value - skillDesc2.min) / (float)(skillDesc2.max - skillDesc2.min), 0.3f, BaseAfterProgress).SetEase(Ease.Linear);
        DOVirtual.Float(0.0f, (float)(this.synch_dice.opts.add_list[0].value - skillDesc3.min) / (float)(skillDesc3.max - skillDesc3.min), 0.3f, AddAfterProgress).SetEase(Ease.Linear);
        
    }

    /// <summary>
    /// Floors a tweened value and writes it to the three base labels, so 14.7 becomes "14".
    /// </summary>
    void BaseAfterText(float _value)
    {
        string baseAfterStr = Mathf.FloorToInt(_value).ToString("0");

        comp.GetLabel("Label_Dice_Skill_Num0_a").text = baseAfterStr;
        comp.GetLabel("Label_Dice_Skill_Num_Up").text = baseAfterStr;
        comp.GetLabel("Label_Dice_Skill_Num_Down").text = baseAfterStr;

    }

    /// <summary>
    /// Applies the same flooring as BaseAfterText to the single added-option label.
    /// </summary>
    void AddAfterText(float _value)
    {
        string addAfterStr = Mathf.FloorToInt(_value).ToString("0");

        comp.GetLabel("Label_Dice_Skill_Num1_a").text = addAfterStr;
    }

    /// <summary>
    /// Tween callbacks from OnCompleteAnimPage that set the after sliders on each update.
    /// </summary>
    void BaseAfterProgress(float _value)
    {
        comp.GetSlider("SliderSkill0_a").value = _value;
    }

    void AddAfterProgress(float _value)
    {
        comp.GetSlider("SliderSkill1_a").value = _value;
    }

    public override void PageRefresh(string _name)
    {

    }

    void OnClickFreeAD()
    {

    }

    void OnClickClose()
    {
        PageManager.Instance.ClosePage(this.gameObject.name);
    }

    void OnClickOncemore()
    {
        DLL_DataTables.UserAssets.MoveDicePriceDesc oncemoreDesc = ConfigData.theDiceDataTable.movedice_price_list.Find(p => p.idx == synch_dice.ID);

        // A reroll is refused only when the price is strictly above the gem balance; a balance
        // equal to the price may reroll.
        if (oncemoreDesc.reroll_value > MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency)
        {
            // Opens the shared popup with the shortage caption and dele_move_gem_shop as its
            // result callback, then sets the caption of the opened popup's button.
            PageManager.Instance.OpenPageParamDele<string, int>("Popup_Common0", Util.GetCaption("caption_all_100"), dele_move_gem_shop);
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("caption_all_101"), string.Empty);
            return;
        }

        // The reroll request needs the server-side SID, so the dice is found in the user's server
        // dice list by the same ID as synch_dice.
        DiceItem diceSrv = MonoSingleton<MyUserData>.instance.srvData.diceList.Find(p => p.ID == synch_dice.ID);
        
        WebSocketStateLobby.Instance.Request_Dice_Reroll(diceSrv.SID);
    }

    void ResultMoveGemShop(int _value)
    {
        // Popup results below 1 leave the player on this page.
        if(_value < 1)
        {
            return;
        }

        // Closes the open pages before opening the gem shop.
        PageManager.Instance.AllClose();
        LobbyGUIManager.Instance.OnClickShop_Gem();
    }

    void OnClickInfo()
    {
        // Opens the skill list popup with no data and no callback.
        PageManager.Instance.OpenPage("Popup_Dice_SkillList", string.Empty, null);
    }
}
