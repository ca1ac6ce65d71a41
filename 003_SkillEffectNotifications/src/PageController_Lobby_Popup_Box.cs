/*
 * Shows a popup describing one reward chest, which is either a shop treasure box bought with a
 * listed price or a medal bonus chest that the user fills by earning medals. Awake finds the child
 * widgets and binds the buttons. Open hides both open buttons and clears the shop result. One of
 * the two SetPageData overloads then fills in the icon, the name, the smallest guaranteed rewards,
 * the medal progress and the right open button. The click handlers read the `type` and `need_gem`
 * values that setup stored. They then open the gacha popup, send the user to the gem shop when
 * gems are short, or, for a shop box, close with a result of 1 that Close reports through the
 * registered callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DLL_Common.Constraints;
using static DLL_Common.UserAssets.GamePointBonusChests;
using DLL_DataTables.DropContainers;
using DLL_DataTables.Rewards;
using DLL_DataTables.Shops;
using DLL_Common.Enums;

public class PageController_Lobby_Popup_Box : PageController
{
    /// <summary>
    /// Set to NONE for a shop box and to the chest type for a medal chest; OnClickOpenBox_More
    /// branches on it.
    /// </summary>
    private GamePointBonusChestType type;

    private UISprite spBox;
    private UILabel lbChestName;
    private UIGrid grid_reward;

    private UIGrid grid_sp_reward;
    
    private UISprite spMedal_Img;
    private UILabel lbMedal_Cur;
    private UILabel lbMedal_Max;
    private UILabel lbMedal_Desc;
    private UIButton btOpen_Full;
    private UIButton btOpen_More;

    /// <summary>
    /// Able is used for the price label when the user's gem balance covers `need_gem`, and Unable
    /// when it does not.
    /// </summary>
    private Color color_Able, color_Unable;

    /// <summary>
    /// Holds the cost shown on the More button: the shop box's price_a, or the gem cost of the
    /// medals still missing. It is zeroed once a medal chest is full.
    /// </summary>
    private long need_gem;

    /// <summary>
    /// Passed as the result callback to Popup_Common0, so that popup's answer arrives in
    /// ResultMoveShop.
    /// </summary>
    private DeleGenericOneParam<int> dele_move_shop;
    /// <summary>
    /// Stays 0 unless the shop-box purchase path sets it to 1; OnClickClose puts it back to 0.
    /// </summary>
    private int result_shop = 0;
    /// <summary>
    /// Set by SetPageDele and called from Close with `result_shop`. Open clears it, so it must be
    /// set again after each Open.
    /// </summary>
    private DeleGenericOneParam<int> dele_result_shop;

    protected override void Awake()
    {
        base.Awake();

        // Unity colours take 0–1 floats, so each 0–255 channel is divided by 255.
        this.color_Able = new Color(51 / 255f, 31 / 255f, 23 / 255f);
        this.color_Unable = new Color(255 / 255f, 73 / 255f, 0 / 255f);

        this.dele_move_shop = new DeleGenericOneParam<int>(this.ResultMoveShop);

        this.spBox = Util.FindChildRecursive(base.gameObject, "Sprite_Icon_Box").GetComponent<UISprite>();
        this.lbChestName = Util.FindChildRecursive(base.gameObject, "Label_BattleBoard").GetComponent<UILabel>();
        this.grid_reward = Util.FindChildRecursive(base.gameObject, "Grid_Reward").GetComponent<UIGrid>();
        this.grid_sp_reward = Util.FindChildRecursive(base.gameObject, "Grid_Special_Reward").GetComponent<UIGrid>();
        this.spMedal_Img = Util.FindChildRecursive(base.gameObject, "Sprite_Icon_Medal").GetComponent<UISprite>();
        this.lbMedal_Cur = Util.FindChildRecursive(base.gameObject, "Label_Medal_Num").GetComponent<UILabel>();
        this.lbMedal_Max = Util.FindChildRecursive(base.gameObject, "Label_Medal_Total").GetComponent<UILabel>();
        this.lbMedal_Desc = Util.FindChildRecursive(base.gameObject, "Label_Description").GetComponent<UILabel>();

        // EventDelegate binds by method name string, so renaming OnClickClose or the two
        // OnClickOpenBox handlers means changing these strings too.
        EventDelegate ed_Close = new EventDelegate(this, "OnClickClose");
        Util.FindChildRecursive(base.gameObject, "Button_Close").GetComponent<UIButton>().onClick.Add(ed_Close);

        EventDelegate ed_open_full = new EventDelegate(this, "OnClickOpenBox_Full");
        this.btOpen_Full = Util.FindChildRecursive(base.gameObject, "Button_Yellow_Full").GetComponent<UIButton>();
        this.btOpen_Full.onClick.Add(ed_open_full);

        EventDelegate ed_open_more = new EventDelegate(this, "OnClickOpenBox_More");
        this.btOpen_More = Util.FindChildRecursive(base.gameObject, "Button_Yellow_More").GetComponent<UIButton>();
        this.btOpen_More.onClick.Add(ed_open_more);

        return;
    }

    protected override void Open(int _pageCount)
    {
        // Both buttons start hidden; SetOpenButton or SetOpenButton_Shop later decides which one
        // shows.
        this.btOpen_Full.gameObject.SetActive(false);
        this.btOpen_More.gameObject.SetActive(false);

        this.PageCount = _pageCount;

        // Reset so a result or callback left from an earlier opening of this popup is not reported
        // again.
        this.result_shop = 0;
        this.dele_result_shop = null;

        return;
    }

    public override void Close()
    {
        base.Close();

        // Invoked after the base close. It receives 1 only on the shop-box purchase path; every
        // other way out reports 0.
        if (this.dele_result_shop != null)
        {
            this.dele_result_shop(this.result_shop);
        }
    }

    private void SetPageDele(DeleGenericOneParam<int> _dele)
    {
        this.dele_result_shop = _dele;
    }
    
    private void SetPageData(TreasureBoxDesc _chest)
    {
        // Looks the box up again by SICODE in the stable shop table. If the box or its TCBox entry
        // is missing, it returns without touching the widgets.
        TreasureBoxDesc box = ConfigData.theShop_StableProductsDataTable.corner_treasurebox.Find(p => p.SICODE == _chest.SICODE);
        if (box == null) { return; }

        TCBoxPrimeInfo tcbox = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == box.tcbox_idx);
        if (tcbox == null) { return; }

        // NONE marks shop mode; the More button handler treats it as a purchase confirmation.
        this.type = GamePointBonusChestType.NONE;

        // icon
        Util.FindChildRecursive(base.gameObject, "Sprite_Gem").GetComponent<UISprite>().spriteName = "Icon_Cash";
        // The currency icon defaults to Icon_Cash and switches to Icon_LobbyGold only when the
        // price type is GOLD.
        if (box.price_t == RewardType.GOLD)
        { Util.FindChildRecursive(base.gameObject, "Sprite_Gem").GetComponent<UISprite>().spriteName = "Icon_LobbyGold"; }

        this.spBox.spriteName = tcbox.icon;
        this.lbChestName.text = Util.GetCaption(tcbox.name);

        this.Set_RewardItems(box.tcbox_idx);
        this.Set_RewardItemsSpecial(box.tcbox_idx);
        this.SetMedalCount_Shop();

        // Must be set before SetOpenButton_Shop, which reads it for the label and its colour.
        this.need_gem = box.price_a;
        this.SetOpenButton_Shop();
    }

    private void SetPageData(GamePointBonusChestType _chest)
    {
        // Matches the user's server-side chest node by comparing chidx with the enum's integer
        // value.
        ChestNode chest = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find(p => p.chidx == (int)_chest);
        if (chest == null)
        {
            this.Set_None();
            return;
        }

        BonusChests_GamePointChestDesc gp = ConfigData.theBonusChestsDataTable.gpChest_List.Find(p => p.chidx == (int)_chest);
        BonusChests_RewardDesc reward = ConfigData.theBonusChestsDataTable.getRewardDesc((int)_chest, chest.bbid, chest.tcbox_idx);
        TCBoxPrimeInfo tcbox = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == chest.tcbox_idx);
        if (gp == null || reward == null || tcbox == null)
        {
            Set_None();
            return;
        }

        this.type = _chest;
        // Converts the missing medals into gems. For example, needpoint 10 with cnt 7 passes 3
        // medals at the openbygem_perone rate. When cnt has reached needpoint, SetOpenButton
        // zeroes the value afterwards.
        this.need_gem = CommonConstraints.MedalToGem(reward.openbygem_perone, reward.needpoint - chest.cnt);       

        this.spBox.spriteName = tcbox.icon;
        this.lbChestName.text = Util.GetCaption(tcbox.name);

        this.Set_RewardItems(chest.tcbox_idx);
        this.Set_RewardItemsSpecial(chest.tcbox_idx);
        this.SetMedalCount(_chest, chest.cnt, reward.needpoint);
        this.SetOpenButton(chest.cnt, reward.needpoint);

        return;
    }

    /// <summary>
    /// Does nothing, so a missing chest or table entry leaves the widgets as they were.
    /// </summary>
    private void Set_None()
    {
        return;
    }

    /// <summary>
    /// Totals the guaranteed minimum rewards. Each Fix class adds its smallest GOLD amount. Each
    /// Booster class adds the card total of its smallest set, so sets totalling 3 and 5 cards add
    /// 3.
    /// </summary>
    private void Set_RewardItems(int _idx)
    {
        TCBoxPrimeInfo prime = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == _idx);
        if (prime == null) { return; }

        int min_reward_gold = 0;
        int min_reward_unit = 0;

        List<TCBoxDropClassInfo> classInfoList = ConfigData.theTCBoxDataTable.dropclass_list.FindAll(p => p.idx == prime.ref_idx);
        // List.FindAll returns an empty list rather than null, so a box with no drop classes just
        // leaves both totals at 0.
        if (classInfoList == null) { return; }

        foreach (TCBoxDropClassInfo drop in classInfoList)
        {
            if (drop.type == TCBoxDropClassInfo.DCType.Fix)
            {
                int min_value = int.MaxValue;
                // The dictionary indexer throws if drop.ref_idx has no drop list.
                foreach (DropItemInfo item in ConfigData.theDropList_DataTable.dic_drop_item_list[drop.ref_idx])
                {
                    if (item.type == RewardType.GOLD)
                    { if (min_value > item.v1) { min_value = item.v1; } }
                }
                // If the value is still int.MaxValue, the class had no GOLD item and adds nothing.
                if (min_value < int.MaxValue) { min_reward_gold += min_value; }
            }

            if (drop.type == TCBoxDropClassInfo.DCType.Booster)
            {
                int min_value = int.MaxValue;
                List<TCBoxBoost_SetInfo> setList = ConfigData.theTCBoxDataTable.boost_set_list.FindAll(p => p.idx == drop.ref_idx);
                foreach (TCBoxBoost_SetInfo boost in setList)
                {
                    int min_count = 0;
                    List<TCBoxBoost_CountInfo> countList = ConfigData.theTCBoxDataTable.boost_set_countinfo_list.FindAll(p => p.gidx == boost.ref_idx);

                    foreach (TCBoxBoost_CountInfo count in countList)
                    { min_count += count.count; }

                    if(min_value > min_count) { min_value = min_count; }
                }
                if (min_value < int.MaxValue) { min_reward_unit += min_value; }
            }
        }

        // setting
        grid_reward.transform.GetChild(0).gameObject.SetActive(false);
        grid_reward.transform.GetChild(1).gameObject.SetActive(false);

        if (min_reward_gold > 0)
        {
            grid_reward.transform.GetChild(0).gameObject.SetActive(true);
            Util.FindChildRecursive(grid_reward.transform.GetChild(0), "Label_Coin_Num").GetComponent<UILabel>().text = min_reward_gold.ToString();
        }

        if(min_reward_unit > 0)
        {
            grid_reward.transform.GetChild(1).gameObject.SetActive(true);
            Util.FindChildRecursive(grid_reward.transform.GetChild(1), "Label_Card_Num").GetComponent<UILabel>().text = min_reward_unit.ToString();
        }
        
        // Repacks the grid so the visible slots close up any gap left by a hidden one.
        this.grid_reward.Reposition();

    }
    /// <summary>
    /// For each card grade 1–4, finds the smallest count any booster set guarantees, then shows
    /// grades 2–4. For example, if set A gives 2 grade-3 cards and set B gives none, grade 3's
    /// minimum is 0 and its slot stays hidden.
    /// </summary>
    private void Set_RewardItemsSpecial(int _idx)
    {
        TCBoxPrimeInfo prime = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == _idx);
        if (prime == null) { return; }

        Dictionary<int, int> min_reward = new Dictionary<int, int>();
        // Seeded with int.MaxValue so the first set examined lowers every grade.
        min_reward.Add(1, Int32.MaxValue); min_reward.Add(2, Int32.MaxValue); min_reward.Add(3, Int32.MaxValue); min_reward.Add(4, Int32.MaxValue);

        List<TCBoxDropClassInfo> classInfoList = ConfigData.theTCBoxDataTable.dropclass_list.FindAll(p => p.idx == prime.ref_idx);
        if (classInfoList == null) { return; }

        foreach (TCBoxDropClassInfo drop in classInfoList)
        {
            if (drop.type == TCBoxDropClassInfo.DCType.Booster)
            {
                List<TCBoxBoost_SetInfo> setList = ConfigData.theTCBoxDataTable.boost_set_list.FindAll(p => p.idx == drop.ref_idx);
                foreach (TCBoxBoost_SetInfo boost in setList)
                {
                    Dictionary<int, int> current_count = new Dictionary<int, int>();

                    List<TCBoxBoost_CountInfo> countList = ConfigData.theTCBoxDataTable.boost_set_countinfo_list.FindAll(p => p.gidx == boost.ref_idx);
                    foreach (TCBoxBoost_CountInfo count in countList)
                    {
                        int rarity = 0;
                        bool isClean = false;

                        foreach (DropItemInfo item in ConfigData.theDropList_DataTable.dic_drop_item_list[count.ref_idx])
                        {
                            // The grade of a count entry comes from its first item. A later item
                            // of a different grade stops the scan, and the first grade is kept.
                            if (rarity == 0) { rarity = Util.GetCardGrade_ID(item.v1); }
                            else if (rarity != Util.GetCardGrade_ID(item.v1)) { isClean = false; break; }
                        }

                        // Counts are summed per grade within one set; an entry whose drop list is
                        // empty lands under grade 0.
                        if(current_count.ContainsKey(rarity))
                        { current_count[rarity] += count.count; }
                        else { current_count.Add(rarity, count.count); }
                    }

                    // A grade that a set does not give counts as 0, which pulls that grade's
                    // minimum down to 0.
                    for (int i = 1; i < 5; i++)
                    {
                        int temp = 0;
                        if (current_count.ContainsKey(i))
                        { temp = current_count[i]; }

                        if (min_reward[i] > temp)
                        { min_reward[i] = temp; }
                    }
                }
            }
        }

        // init
        grid_sp_reward.transform.GetChild(0).gameObject.SetActive(false);
        grid_sp_reward.transform.GetChild(1).gameObject.SetActive(false);
        grid_sp_reward.transform.GetChild(2).gameObject.SetActive(false);


        // int.MaxValue is still there when the box has no booster sets, so the upper bound keeps
        // the slot hidden.
        if (min_reward[2] > 0 && min_reward[2] < int.MaxValue)
        {
            grid_sp_reward.transform.GetChild(0).gameObject.SetActive(true);
            Util.FindChildRecursive(grid_sp_reward.transform.GetChild(0), "Label_Card_Num").GetComponent<UILabel>().text = min_reward[2].ToString();
        }

        if (min_reward[3] > 0 && min_reward[3] < int.MaxValue)
        {
            grid_sp_reward.transform.GetChild(1).gameObject.SetActive(true);
            Util.FindChildRecursive(grid_sp_reward.transform.GetChild(1), "Label_Card_Num").GetComponent<UILabel>().text = min_reward[3].ToString();
        }

        if (min_reward[4] > 0 && min_reward[4] < int.MaxValue)
        {
            grid_sp_reward.transform.GetChild(2).gameObject.SetActive(true);
            Util.FindChildRecursive(grid_sp_reward.transform.GetChild(2), "Label_Card_Num").GetComponent<UILabel>().text = min_reward[4].ToString();
        }


        this.grid_sp_reward.Reposition();
    }

    /// <summary>
    /// Chooses the medal icon and description caption by chest type. An unknown type gets the "-"
    /// sprite and caption_all_141.
    /// </summary>
    private void SetMedalCount(GamePointBonusChestType _chest, int _curMedal, int _maxMedal)
    {
        Util.FindChildRecursive(base.gameObject, "Medal").SetActive(true);

        string icon = "-";
        string desc = "caption_all_141";

        switch (_chest)
        {
            case GamePointBonusChestType.COMBO: 
                icon = "Icon_Medal_Combo";
                desc = "caption_all_141"; break;
            case GamePointBonusChestType.KO: 
                icon = "Icon_Medal_KO";
                desc = "caption_all_279"; break;
            case GamePointBonusChestType.BOSS: 
                icon = "Icon_Medal_Boss";
                desc = "caption_all_280"; break;
            default:
                icon = "-";
                break;
        }

        this.spMedal_Img.spriteName = icon;
        this.lbMedal_Desc.text = Util.GetCaption(desc);

        this.lbMedal_Cur.text = _curMedal.ToString();
        // The maximum is shown with a leading slash, for example "/10", next to the current count.
        this.lbMedal_Max.text = '/' + _maxMedal.ToString();

        return;
    }
    private void SetMedalCount_Shop()
    {
        Util.FindChildRecursive(base.gameObject, "Medal").SetActive(false);

        return;
    }

    /// <summary>
    /// If medals are still short, shows the More button with the gem cost, coloured by whether the
    /// balance covers it, and shows the description. Otherwise it clears `need_gem`, shows the Full
    /// button and hides the description. For example, cnt 10 with needpoint 10 takes the Full
    /// branch.
    /// </summary>
    private void SetOpenButton(int _curMedal, int _maxMedal)
    {
        this.btOpen_Full.gameObject.SetActive(false);
        this.btOpen_More.gameObject.SetActive(false);

        if (_curMedal < _maxMedal)
        {
            this.btOpen_More.gameObject.SetActive(true);

            UILabel lbCount = Util.FindChildRecursive(base.gameObject, "Label_Gem_Num").GetComponent<UILabel>();
            if (this.need_gem > MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency)
            { lbCount.color = color_Unable; }
            else { lbCount.color = color_Able; }
            // "N0" formats with group separators and no decimals.
            lbCount.text = this.need_gem.ToString("N0");

            this.lbMedal_Desc.enabled = true;
        }
        else
        {
            this.need_gem = 0;

            this.btOpen_Full.gameObject.SetActive(true);
            this.lbMedal_Desc.enabled = false;
        }
    }
    /// <summary>
    /// Shop mode always uses the More button, which shows the price.
    /// </summary>
    private void SetOpenButton_Shop()
    {
        this.btOpen_Full.gameObject.SetActive(false);
        this.btOpen_More.gameObject.SetActive(true);

        UILabel lbCount = Util.FindChildRecursive(base.gameObject, "Label_Gem_Num").GetComponent<UILabel>();
        // The comparison is always against the GEM balance, even when the icon shows gold.
        if (this.need_gem > MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency)
        { lbCount.color = color_Unable; }
        else { lbCount.color = color_Able; }

        lbCount.text = this.need_gem.ToString("N0");
        
        return;
    }

    /// <summary>
    /// Opens the gacha popup for the current type, with Complete_RewardChest as its callback, then
    /// closes this page with a result of 0.
    /// </summary>
    private void OnClickOpenBox_Full()
    {
        DeleGenericOneParam<GamePointBonusChestType> dele = new DeleGenericOneParam<GamePointBonusChestType>(LobbyGUIManager.Instance.Complete_RewardChest);
        PageManager.Instance.OpenPageParamDele<GamePointBonusChestType, GamePointBonusChestType>("Popup_Gacha_Open", type, dele);

        this.OnClickClose();
    }

    private void OnClickOpenBox_More()
    {
        // When gems are short, asks through Popup_Common0 instead; that popup's answer goes to
        // ResultMoveShop.
        if (need_gem > MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency)
        {
            PageManager.Instance.OpenPageParamDele<string, int>("Popup_Common0", Util.GetCaption("caption_all_100"), this.dele_move_shop);
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("caption_all_101"), string.Empty);
        }
        else
        {
            switch (this.type)
            {
                // Sets the result to 1 and closes through PageManager directly, because
                // OnClickClose would reset `result_shop` to 0 first.
                case GamePointBonusChestType.NONE:
                    this.result_shop = 1;
                    PageManager.Instance.ClosePage(base.gameObject.name);
                    break;

                // For a medal chest, opens the gacha popup, hides the matching chest in the lobby,
                // and then closes.
                case GamePointBonusChestType.COMBO:
                    this.OpenChestMedal();
                    LobbyGUIManager.Instance.HideBox_COMBO();
                    this.OnClickClose();
                    break;
                case GamePointBonusChestType.KO:
                    this.OpenChestMedal();
                    LobbyGUIManager.Instance.HideBox_KO();
                    this.OnClickClose();
                    break;
                case GamePointBonusChestType.BOSS:
                    this.OpenChestMedal();
                    LobbyGUIManager.Instance.HideBox_BOSS();
                    this.OnClickClose();
                    break;
            }
        }
    }

    /// <summary>
    /// Opens the same gacha popup as the Full button, for the current `type`.
    /// </summary>
    private void OpenChestMedal()
    {
        DeleGenericOneParam<GamePointBonusChestType> dele = new DeleGenericOneParam<GamePointBonusChestType>(LobbyGUIManager.Instance.Complete_RewardChest);
        PageManager.Instance.OpenPageParamDele<GamePointBonusChestType, GamePointBonusChestType>("Popup_Gacha_Open", type, dele);
        
        return;
    }

    private void ResultMoveShop(int _value)
    {
        // A value below 1 means the user declined, so the popup stays open. Otherwise it closes
        // and opens the gem shop.
        if (_value < 1) return;

        this.OnClickClose();
        LobbyGUIManager.Instance.OnClickShop_Gem();
    }

    public override void PageRefresh(string _name)
    {
        return;
    }

    private void OnClickFreeAD()
    {
        return;
    }

    /// <summary>
    /// Resets the result first, so a plain close reports 0 to the callback.
    /// </summary>
    private void OnClickClose()
    {
        this.result_shop = 0;
        PageManager.Instance.ClosePage(base.gameObject.name);

        return;
    }
}
