/*
 * Shows rewards one card at a time. A SetPageData overload takes a server response or list and
 * puts its items in a queue. It then plays a list-appear animation picked by the number of items
 * and moves to the listring state. Each tap goes to OnClickReward, which either jumps the running
 * animation to its end or moves to the next card. When OnCompleteAnimPage is given the name of a
 * finished animation, it calls ShowCard to dequeue and set up a card through SetFC or SetCard, or
 * calls ShowProgressbar to tween a counter from from_count to to_count. OnFinished ends that
 * tween. Close runs any stored callbacks and can open an ad popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;
using DLL_Common.UserAssets;
using DLL_DataTables.UserAssets;

public class PageController_Lobby_Popup_Gacha : PageController
{
    /// <summary>
    /// none is idle; listring while the card list appears; open_card while a card opens; skip marks
    /// a tap during the opening; progress_up while the count tweens; complete waits for the tap
    /// that shows the next card.
    /// </summary>
    public enum GACHA_STATE { none = 0, listring, open_card, progress_up, skip, complete }

    /// <summary>
    /// Items are only cleared in Open, so items from several SetPageData calls after one Open add
    /// up here.
    /// </summary>
    Queue<ItemCommonDesc>   rewardItem = new Queue<ItemCommonDesc>();

    /// <summary>
    /// Plays the list-appear animations on the bottom container, one per item count.
    /// </summary>
    Animator                anim_list;
    /// <summary>
    /// Uses three layers: 0 for card opening, 1 for the progress bar and 2 for the
    /// max/converted-gold effect.
    /// </summary>
    Animator                anim_item;
    /// <summary>
    /// Total items queued since Open; ShowCard subtracts the remaining count from it to find which
    /// card slot to hide.
    /// </summary>
    int                     itemCount;

    Transform   trCardRoot;
    /// <summary>
    /// Every UISprite under the card root, inactive ones included; Open enables them and Close or
    /// an empty queue deactivates their objects.
    /// </summary>
    UISprite[]  sps;

    UILabel     lbGuide;

    GameObject  goSpineImg;

    public GACHA_STATE      state;

    /// <summary>
    /// Open animation of the current card, replayed at normalized time 1 when a tap skips it.
    /// </summary>
    string      animCardName = string.Empty;
    /// <summary>
    /// Progress tween duration in seconds; SetCard clamps it to 0.1 to 1, SetFC sets it to 1.
    /// </summary>
    public float     during = 1f;
    /// <summary>
    /// -1 marks a counter with no cap: the label shows "max" and the bar stays full; 0 keeps the
    /// bar empty.
    /// </summary>
    long        max_count = 100L;
    /// <summary>
    /// from_count and to_count are the counter's start and end; get_count is the amount received;
    /// trans_gold is gold received for converted cards.
    /// </summary>
    long        from_count, get_count, to_count, trans_gold;
    /// <summary>
    /// cur_count is the last whole number shown; the progress tween writes it first, then the
    /// converted-gold tween.
    /// </summary>
    long        trans_count, cur_count;
    /// <summary>
    /// Progress tween of the current card; a tap in progress_up completes it.
    /// </summary>
    Tweener     tw;

    UIProgressBar   progress;

    UILabel             lbCardCount;
    UILabel             lbFCCount;
    UILabel             lbFCCountMax;
    /// <summary>
    /// Converted-gold tween; SetCard creates it paused and OnCompleteAnimPage plays it when
    /// gacha_card_max ends.
    /// </summary>
    Tweener             tw_trans;

    /// <summary>
    /// Each of the three stored callbacks runs once in Close and is then cleared.
    /// </summary>
    DeleGenericOneParam<GamePointBonusChestType>  dele_gp_box;
    GamePointBonusChestType                       gp_type;

    DeleGenericOneParam<int>    dele_free_box;

    DeleGenericNoParam          dele_tuto;

    /// <summary>
    /// Set only by the two bonus chest overloads and reset in Open; when true, Close opens the ad
    /// popup.
    /// </summary>
    bool                 can_ad;
    public ViewAdType    ad_type;

    string      anim_name = string.Empty;

    DiceController_Lobby    dice1;
    DiceController_Lobby    dice2;

    /// <summary>
    /// True for a grade 4 card, which blocks taps in open_card and progress_up; SetCard clears it
    /// before SetGrade can set it.
    /// </summary>
    bool        holdSkip;

    /// <summary>
    /// Caches UI parts by child name and order; the tap handler is bound by method name, so
    /// OnClickReward must keep that name.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        EventDelegate dele = new EventDelegate(this, "OnClickReward");
        Util.FindChildRecursive(gameObject, "Sprite_touch").GetComponent<UIButton>().onClick.Add(dele);

        progress    = Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<UIProgressBar>();
        // The count label is taken as the progress bar's first child.
        lbCardCount = progress.transform.GetChild(0).GetComponent<UILabel>();

        anim_list   = Util.FindChildRecursive(gameObject, "Container_bottom").GetComponent<Animator>();
        anim_item   = Util.FindChildRecursive(gameObject, "Container_middle").GetComponent<Animator>();

        lbFCCount       = Util.FindChildRecursive(gameObject, "Label_Num_FC").GetComponent<UILabel>();
        lbFCCountMax    = Util.FindChildRecursive(gameObject, "Label_Num_FC_Max").GetComponent<UILabel>();

        trCardRoot  = Util.FindChildRecursive(gameObject, "Card").transform;
        sps         = trCardRoot.GetComponentsInChildren<UISprite>(true);

        lbGuide     = Util.FindChildRecursive(gameObject, "Label_guide").GetComponent<UILabel>();

        state   = GACHA_STATE.none;
        can_ad  = false;

        Transform dice_mid = Util.FindChildRecursive(gameObject, "Container_middle_Dice").transform;
        GameObject go1 = Util.FindChildRecursive(dice_mid, "Dice_Dummy").gameObject;

        // dice1 and dice2 are the first two children of Dice_Dummy; SetCardDice gives both the
        // same look.
        dice1 = go1.transform.GetChild(0).GetComponent<DiceController_Lobby>();
        dice2 = go1.transform.GetChild(1).GetComponent<DiceController_Lobby>();
    }

    /// <summary>
    /// Resets to the idle pose with an empty queue; a SetPageData call must follow to start the
    /// reveal.
    /// </summary>
    protected override void Open(int _pageCount)
    {
        PageCount   = _pageCount;

        state   = GACHA_STATE.none;
        can_ad  = false;

        foreach (UISprite s in sps)
        {
            s.enabled = true;
        }

        rewardItem.Clear();

        // Keeping anim_name on the idle clip makes a listring tap ignore it until a real appear
        // animation is set.
        anim_name   = "gacha_card_appear_idle";

        anim_list.Play(anim_name, 0, 0f);

        anim_item.Play("gacha_card_open_idle", 0, 0f);
        
    }

    /// <summary>
    /// After resetting animations it runs each stored callback once, hides the cards, unloads the
    /// captain Spine object and, if the last response allowed an ad, opens the ad popup.
    /// </summary>
    public override void Close()
    {
        base.Close();

        anim_list.Play("gacha_card_appear_idle", 0, 0f);
        anim_item.Play("gacha_card_open_idle", 0, 0f);

        // Nulling after the call keeps a second Close from running the callback again.
        if (dele_gp_box != null)
        {
            dele_gp_box.Invoke(gp_type);
            dele_gp_box = null;
        }

        if (dele_free_box != null)
        {
            dele_free_box.Invoke(0);
            dele_free_box = null;
        }

        if (dele_tuto != null)
        {
            dele_tuto.Invoke();
            dele_tuto = null;
        }

        foreach (UISprite s in sps)
        {
            s.gameObject.SetActive(false);
        }

        lbGuide.gameObject.SetActive(false);

        if (goSpineImg != null)
        {
            ObjectLoader.Instance.Unload(goSpineImg);
        }

        // ad_type holds the value from the last chest response; if it matches none of the three
        // cases, dele_ok stays null and is passed as null.
        if (can_ad == true)
        {
            DeleGenericOneParam<bool>     dele_ok = null;

            if (ad_type == ViewAdType.OpenChestCombo)
            {
                dele_ok = LobbyManager.Instance.OnClickADYesNo_OpenChestCombo;
            }

            if (ad_type == ViewAdType.OpenChestKo)
            {
                dele_ok = LobbyManager.Instance.OnClickADYesNo_OpenChestKo;
            }

            if (ad_type == ViewAdType.OpenChestBoss)
            {
                dele_ok = LobbyManager.Instance.OnClickADYesNo_OpenChestBoss;
            }

            PageManager.Instance.OpenPageParamDele<ViewAdType, bool>("Popup_Show_AD", ad_type, dele_ok);
        }

        SetIdleReady();
    }

    /// <summary>
    /// Hides children 0, 1, 2 and 4 of the item container and every child of child 3; child 3
    /// itself stays active.
    /// </summary>
    void    SetIdleReady()
    {
        anim_item.transform.GetChild(0).gameObject.SetActive(false);   
        anim_item.transform.GetChild(1).gameObject.SetActive(false);   
        anim_item.transform.GetChild(2).gameObject.SetActive(false);   

        Transform   temp    = anim_item.transform.GetChild(3).transform;

        for (int i = 0; i < temp.childCount; i++)
            temp.GetChild(i).gameObject.SetActive(false);

        anim_item.transform.GetChild(4).gameObject.SetActive(false);
    }

    /// <summary>
    /// Queues nothing and leaves the state unchanged.
    /// </summary>
    void    SetPageData(string _result)
    {
    }

    /// <summary>
    /// The same steps as the other response overloads: queue the items, count them, and play the
    /// appear clip named by the two-digit count. For example 3 items give "gacha_card_appear_03"
    /// and 12 give "gacha_card_appear_12".
    /// </summary>
    void    SetPageData(Response_Shop_TreasureBox_Buy _res)
    {
        foreach (ItemCommonDesc item in _res.updateinfo.rcvinfos)
        {
            rewardItem.Enqueue(item);
        }

        // Counts the whole queue, so any items already in it are included.
        itemCount   = rewardItem.Count;

        anim_name   = string.Format("gacha_card_appear_{0:00}", itemCount);

        anim_list.Play(anim_name, 0, 0f);

        // From here a tap skips the appear animation to its end, and its completion leads to
        // ShowCard.
        state   = GACHA_STATE.listring;
    }

    void    SetPageData(Response_Complete_LB_Tutorial _res)
    {
        foreach (ItemCommonDesc item in _res.assetsUpdates.rcvinfos)
        {
            rewardItem.Enqueue(item);
        }

        itemCount   = rewardItem.Count;

        anim_name   = string.Format("gacha_card_appear_{0:00}", itemCount);

        anim_list.Play(anim_name, 0, 0f);

        state   = GACHA_STATE.listring;
    }

    /// <summary>
    /// Like the other overloads, and also logs the item count.
    /// </summary>
    void    SetPageData(AssetsUpdatePackByRewarding _res)
    {
        foreach (ItemCommonDesc item in _res.rcvinfos)
        {
            rewardItem.Enqueue(item);
        }

        itemCount   = rewardItem.Count;

        Util.Log(string.Format("Popup_Gacha : ItemCount {0}", itemCount), LogOption.UI, "FFFF00");

        anim_name   = string.Format("gacha_card_appear_{0:00}", itemCount);

        anim_list.Play(anim_name, 0, 0f);

        state   = GACHA_STATE.listring;
    }

    /// <summary>
    /// Takes a plain list instead of a server response.
    /// </summary>
    void    SetPageData(List<ItemCommonDesc> _res)
    {
        foreach (ItemCommonDesc item in _res)
        {
            rewardItem.Enqueue(item);
        }

        itemCount = rewardItem.Count;

        anim_name   = string.Format("gacha_card_appear_{0:00}", itemCount);

        anim_list.Play(anim_name, 0, 0f);

        state = GACHA_STATE.listring;
    }

    void    SetPageData(Response_MailBox_TakeItems _res)
    {
        foreach (ItemCommonDesc item in _res.assetsUpdates.rcvinfos)
        {
            rewardItem.Enqueue(item);
        }

        itemCount = rewardItem.Count;

        anim_name   = string.Format("gacha_card_appear_{0:00}", itemCount);

        anim_list.Play(anim_name, 0, 0f);

        state = GACHA_STATE.listring;
    }

    void    SetPageData(Response_Adventure_TakeReward _res)
    {
        foreach (ItemCommonDesc item in _res.updateinfo.rcvinfos)
        {
            rewardItem.Enqueue(item);
        }

        itemCount = rewardItem.Count;

        anim_name   = string.Format("gacha_card_appear_{0:00}", itemCount);

        anim_list.Play(anim_name, 0, 0f);

        state = GACHA_STATE.listring;
    }

    void    SetPageData(Response_RoadMap_TakeReward _res)
    {
        foreach (ItemCommonDesc item in _res.updateinfo.rcvinfos)
        {
            rewardItem.Enqueue(item);
        }

        itemCount = rewardItem.Count;

        anim_name   = string.Format("gacha_card_appear_{0:00}", itemCount);

        anim_list.Play(anim_name, 0, 0f);

        state = GACHA_STATE.listring;
    }

    void    SetPageData(Response_ViewAd_Take _res)
    {
        foreach (ItemCommonDesc item in _res.assetsUpdates.rcvinfos)
        {
            rewardItem.Enqueue(item);
        }

        itemCount = rewardItem.Count;

        anim_name   = string.Format("gacha_card_appear_{0:00}", itemCount);

        anim_list.Play(anim_name, 0, 0f);

        state = GACHA_STATE.listring;
    }

    void    SetPageData(Response_BonusChests_OpenGamePoint _res)
    {
        // Only this overload and the gem one set can_ad.
        can_ad  = _res.canViewAd;

        // chidx 1, 2 and 3 choose the KO, BOSS and COMBO chest; any other value keeps gp_type and
        // ad_type from before.
        if (_res.chidx == 1)
        {
            gp_type = GamePointBonusChestType.KO;
            ad_type = ViewAdType.OpenChestKo;
        }
        if (_res.chidx == 2)
        {
            gp_type = GamePointBonusChestType.BOSS;
            ad_type = ViewAdType.OpenChestBoss;
        }
        if (_res.chidx == 3)
        {
            gp_type = GamePointBonusChestType.COMBO;
            ad_type = ViewAdType.OpenChestCombo;
        }

        foreach (ItemCommonDesc item in _res.assetsUpdates.rcvinfos)
        {
            rewardItem.Enqueue(item);
        }

        itemCount = rewardItem.Count;

        anim_name   = string.Format("gacha_card_appear_{0:00}", itemCount);

        anim_list.Play(anim_name, 0, 0f);

        state = GACHA_STATE.listring;
    }

    /// <summary>
    /// Handles the gem-opened chest the same way as the game-point chest.
    /// </summary>
    void    SetPageData(Response_BonusChests_OpenByGem _res)
    {
        can_ad  = _res.canViewAd;

        if (_res.chidx == 1)
        {
            gp_type = GamePointBonusChestType.KO;
            ad_type = ViewAdType.OpenChestKo;
        }
        if (_res.chidx == 2)
        {
            gp_type = GamePointBonusChestType.BOSS;
            ad_type = ViewAdType.OpenChestBoss;
        }
        if (_res.chidx == 3)
        {
            gp_type = GamePointBonusChestType.COMBO;
            ad_type = ViewAdType.OpenChestCombo;
        }

        foreach (ItemCommonDesc item in _res.assetsUpdates.rcvinfos)
        {
            rewardItem.Enqueue(item);
        }

        itemCount = rewardItem.Count;

        anim_name   = string.Format("gacha_card_appear_{0:00}", itemCount);

        anim_list.Play(anim_name, 0, 0f);

        state = GACHA_STATE.listring;
    }

    /// <summary>
    /// The free chest sets no ad flag and no chest type.
    /// </summary>
    void    SetPageData(Response_BonusChests_OpenFree _res)
    {
        foreach (ItemCommonDesc item in _res.assetsUpdates.rcvinfos)
        {
            rewardItem.Enqueue(item);
        }

        itemCount = rewardItem.Count;

        anim_name   = string.Format("gacha_card_appear_{0:00}", itemCount);

        anim_list.Play(anim_name, 0, 0f);

        state = GACHA_STATE.listring;
    }

    /// <summary>
    /// These overloads are picked by delegate type, and each stores the callback that Close runs.
    /// </summary>
    void    SetPageDele(DeleGenericOneParam<GamePointBonusChestType>  _dele)
    {
        dele_gp_box = _dele;
    }

    void    SetPageDele(DeleGenericOneParam<int> _dele)
    {
        dele_free_box   = _dele;
    }

    void    SetPageDele(DeleGenericNoParam _dele)
    {
        dele_tuto = _dele;
    }

    public override void    PageRefresh(string _name)
    {
    }

    /// <summary>
    /// Waits one frame first, then routes by name prefix: the end of an appear clip opens the first
    /// card, the end of an open clip starts the counter, and the end of the max clip starts the
    /// converted-gold tween.
    /// </summary>
    IEnumerator OnCompleteAnimPage(string _name)
    {
        yield return null;

        if (_name.StartsWith("gacha_card_appear_"))
        {
            ShowCard(true);
        }

        if (_name.StartsWith("gacha_card_open_"))
        {
            // Only SetFC's dice path uses open_05, and dice skip the counter tween.
            if (_name.StartsWith("gacha_card_open_05"))
            {
                ShowProgressbar(true);
            }
            else
            {
                ShowProgressbar(false);
            }
        }

        // "gacha_card_max_idle" matches this prefix too; with no converted-gold tween stored,
        // nothing plays.
        if (_name.StartsWith("gacha_card_max"))
        {
            if (tw_trans != null)
            {
                tw_trans.Play();
            }
        }
    }

    /// <summary>
    /// Acts by state. listring jumps the appear clip to its end. open_card marks skip and jumps the
    /// open clip to its end. progress_up completes the tween. complete shows the next card. none
    /// and skip ignore the tap.
    /// </summary>
    void    OnClickReward()
    {
        if (state == GACHA_STATE.listring)
        {
            if (string.IsNullOrEmpty(anim_name))
            {
                return;
            }

            if (anim_name.Equals("gacha_card_appear_idle"))
            {
                return;
            }

            SoundManager.Instance.SFXClear();

            // Normalized time 1 puts the clip at its last frame, so its completion runs at once.
            anim_list.Play(anim_name, 0, 1.0f);
            return;
        }

        if (state == GACHA_STATE.open_card)
        {
            if (holdSkip == true)
            {
                return;
            }

            SoundManager.Instance.SFXClear();

            // ShowProgressbar reads skip and completes the counter tween at once, so one tap skips
            // both the opening and the count.
            state    = GACHA_STATE.skip;

            anim_item.Play(animCardName, 0, 1.0f);
            return;
        }

        if (state == GACHA_STATE.progress_up)
        {
            if (holdSkip == true)
            {
                return;
            }

            SoundManager.Instance.SFXClear();

            // Completing the tween runs its OnComplete, OnFinished, which moves the state to
            // complete.
            tw.Complete();
            return;
        }

        if (state == GACHA_STATE.complete)
        {
            // Clears the previous card's visuals before ShowCard sets up the next one.
            SetIdleReady();

            SoundManager.Instance.SFXClear();
            ShowCard(true);
            return;
        }
    }

    /// <summary>
    /// Resets layer 2, unloads the previous captain's Spine objects, then either dequeues and sets
    /// up the next item or closes the page when the queue is empty.
    /// </summary>
    void    ShowCard(bool isSet)
    {
        anim_item.Play("gacha_card_max_idle", 2, 0f);

        Transform   item = anim_item.transform.GetChild(0);

        Transform trDummy   = Util.FindChildRecursive(item, "Captain_Dummy").transform;

        // Goes backwards so children removed by Unload do not shift indices still to be visited. A
        // child that has an AnimController is unloaded itself; otherwise its own children are
        // unloaded.
        for (int i0 = trDummy.childCount - 1; i0 >= 0; i0--)
        {
            if (trDummy.GetChild(i0).GetComponent<AnimController>() != null)
            {
                ObjectLoader.Instance.Unload(trDummy.GetChild(i0).gameObject);
                continue;
            }

            for (int i1 = 0; i1 < trDummy.GetChild(i0).childCount; i1++)
            {
                ObjectLoader.Instance.Unload(trDummy.GetChild(i0).GetChild(i1).gameObject);
            }
        }

        if (rewardItem.Count > 0)
        {
            state    = GACHA_STATE.open_card;

            if (isSet == true)
            {
                // With 5 items and 5 still queued, index 0 is hidden; with 2 still queued, index 3
                // is hidden. This runs before Dequeue, so the index is the card being opened.
                int     show_idx    = itemCount - rewardItem.Count;

                trCardRoot.GetChild(show_idx).GetComponent<UISprite>().enabled  = false;
            }

            // Stays in place for a reward type the switch below does not handle; that item opens
            // with this clip and no setup.
            animCardName = "gacha_card_open_00";

            ItemCommonDesc  item_desc   = rewardItem.Dequeue();

            from_count  = 0;
            // SetCard and the gold and gem paths of SetFC overwrite this; the dice path keeps it.
            to_count    = Util.GetCardCurCount_ID(item_desc.v1);

            switch ((RewardType)item_desc.type)
            {
                case RewardType.GOLD :
                {
                    SetFC(item_desc);
                    break;
                }
                case RewardType.GEM :
                {
                    SetFC(item_desc);
                    break;
                }
                case RewardType.CARD_CAPTAIN :
                {
                    SetCard(item_desc);
                    break;
                }
                case RewardType.CARD_SHIP :
                {
                    SetCard(item_desc);
                    break;
                }
                case RewardType.CARD_CREW :
                {
                    SetCard(item_desc);
                    break;
                }
                case RewardType.DICE :
                {
                    SetFC(item_desc);
                    break;
                }
            }

            anim_item.Play(animCardName, 0, 0.0f);
        }
        else
        {
            // An empty queue ends the reveal: the state goes back to none and the page asks to be
            // closed by its object name.
            state   = GACHA_STATE.none;

            anim_item.transform.GetChild(0).gameObject.SetActive(false);   
            anim_item.transform.GetChild(3).gameObject.SetActive(false);   

            foreach (UISprite s in sps)
            {
                s.gameObject.SetActive(false);
            }

            PageManager.Instance.ClosePage(gameObject.name);
        }
    }

    /// <summary>
    /// Sets up gold, gem or dice. Gold and gem count from balance minus reward up to the balance.
    /// Dice play open_05 and skip the counter.
    /// </summary>
    void    SetFC(ItemCommonDesc _item)
    {
        animCardName    = "gacha_card_open_04";

        Transform   item_mid = Util.FindChildRecursive(gameObject, "Container_middle_item").transform;

        // Hides every currency and dice visual first, so only the one for this type shows.
        Util.FindChildRecursive(item_mid, "Sprite_Item_Gold").gameObject.SetActive(false);
        Util.FindChildRecursive(item_mid, "Sprite_Item_Gem").gameObject.SetActive(false);

        Util.FindChildRecursive(item_mid, "Dice_Dummy").gameObject.SetActive(false);

        Transform   item    = Util.FindChildRecursive(item_mid, "Item");

        item.GetChild(0).gameObject.SetActive(false);
        item.GetChild(1).gameObject.SetActive(false);

        string      pingObject  = string.Empty;
        string      caption     = string.Empty;

        switch ((RewardType)_item.type)
        {
            case RewardType.GOLD:
                {
                    item.GetChild(1).gameObject.SetActive(true);
                    caption     = Util.GetCaption("commom_Gold");
                    pingObject  = "Sprite_Item_Gold";

                    // The balance already includes the reward. For example, a balance of 1500 and
                    // v1 of 200 give a counter from 1300 to 1500.
                    to_count    = MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency;
                    break;
                }
            case RewardType.GEM:
                {
                    item.GetChild(0).gameObject.SetActive(true);
                    caption     = Util.GetCaption("commom_Gem");
                    pingObject  = "Sprite_Item_Gem";

                    to_count    = MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency;
                    break;
                }
            case RewardType.DICE:
                {
                    animCardName    = "gacha_card_open_05";
                    SetCardDice(_item.v1);
                    break;
                }
        }

        Util.FindChildRecursive(item_mid, pingObject).gameObject.SetActive(true);

        from_count  = to_count - _item.v1;
        // -1 makes the count label read "max" and keeps the bar full during the tween.
        max_count   = -1;
        get_count   = _item.v1;
        trans_gold  = 0L;
        during      = 1f;

        // Dice show their name and hide the numeric counter.
        if ((RewardType)_item.type == RewardType.DICE)
        {
            Transform   dice_mid = Util.FindChildRecursive(gameObject, "Container_middle_Dice").transform;
            
            // Looks up the dice by the item's v1 to show its name.
            MoveDiceDesc    dice_table = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == _item.v1);

            Util.FindChildRecursive(dice_mid, "Label_Item_Name").GetComponent<UILabel>().text   = Util.GetCaption(dice_table.name);
            Util.FindChildRecursive(dice_mid, "Label_Item_Name01").GetComponent<UILabel>().text  = Util.GetCaption(dice_table.name);

            // Dice show no numeric counter, so the count label is hidden.
            lbFCCount.enabled   = false;
        }
        else
        {
            Util.FindChildRecursive(item_mid, "Label_Item_Num").GetComponent<UILabel>().text    = "x" + _item.v1.ToString();
            Util.FindChildRecursive(item_mid, "Label_Item_Num01").GetComponent<UILabel>().text  = "x" + _item.v1.ToString();

            Util.FindChildRecursive(item_mid, "Label_Item_Name").GetComponent<UILabel>().text   = caption;
            Util.FindChildRecursive(item_mid, "Label_Item_Name01").GetComponent<UILabel>().text  = caption;

            lbFCCount.enabled   = true;
            lbFCCount.text      = from_count.ToString("N0");
        }
    }

    /// <summary>
    /// Sets up a captain, ship or crew card. It works out the counter's start, end and cap, sets
    /// the bar and labels, and may prepare the converted-gold tween.
    /// </summary>
    void    SetCard(ItemCommonDesc _item)
    {
        animCardName = Util.GetCardOpenAnimName_ID(_item.v1);

        to_count        = Util.GetCardCurCount_ID(_item.v1);
        trans_count     = Util.GetCardCount_TransCoin(_item.v1, _item.GoldTrans);
        get_count       = _item.v2;
        // Cards converted to gold never reached the count. For example, to 8, get 5 and trans 2
        // give from 5, so the bar tweens from 5 to 8.
        from_count      = to_count -  get_count + trans_count;
        max_count       = Util.GetCardMaxCount_ID(_item.v1);
        trans_gold      = _item.GoldTrans;

        // Float division by zero does not throw; the checks below overwrite the value for caps 0
        // and -1.
        progress.value  = (float)from_count / (float)max_count;

        if (max_count == 0)
        {
            progress.value  = 0f;
        }
        if (max_count == -1)
        {
            progress.value  = 1f;
        }

        // Layer 1 starts idle or full to match where the bar begins.
        if (progress.value < 1f)
        {
            anim_item.Play("gacha_progress_idle", 1, 0f);
        }
        else
        {
            anim_item.Play("gacha_progress_full_idle", 1, 0f);
        }

        if (max_count < 0L)
        {
            lbCardCount.text = "max";

            // With no cap the duration scales per 100 items, so 30 items take 0.3 s.
            during  = (float) get_count / 100.0f;
        }
        else
        {
            lbCardCount.text = from_count.ToString("0") + "/" + max_count.ToString();

            // For example, 5 of max 10 gives 0.5 s; below it is clamped to 0.1 to 1 s.
            during  = (float)get_count / (float)max_count;
        }

        if (during > 1.0f)
        {
            during  = 1.0f;
        }

        if (during < 0.1f)
        {
            during  = 0.1f;
        }

        Transform   item = anim_item.transform.GetChild(0);

        Util.FindChildRecursive(item, "Label_character_Name").GetComponent<UILabel>().text      = Util.GetCardName_ID(_item.v1);
        Util.FindChildRecursive(item, "Label_character_Name01").GetComponent<UILabel>().text    = Util.GetCardName_ID(_item.v1);
        Util.FindChildRecursive(item, "Label_Level7").GetComponent<UILabel>().text              = "Lv " + Util.GetCardLevel_ID(_item.v1);
        Util.FindChildRecursive(item, "Label_character_Num").GetComponent<UILabel>().text       = "x" + _item.v2.ToString();
        Util.FindChildRecursive(item, "Label_character_Num01").GetComponent<UILabel>().text     = "x" + _item.v2.ToString();

        // Cleared before the type setup because SetGrade may set it again for a grade 4 card.
        holdSkip    = false;

        switch ((RewardType)_item.type)
        {
            case RewardType.CARD_CAPTAIN:
            {
                SetCardCaptain(_item.v1);
                break;
            }
            case RewardType.CARD_SHIP:
            {
                SetCardShip(_item.v1);
                break;
            }
            case RewardType.CARD_CREW:
            {
                SetCardCrew(_item.v1);
                break;
            }
        }

        // Cleared so a card with no converted gold cannot replay the last card's gold tween.
        tw_trans    = null;

        if (trans_gold > 0L)
        {
            Util.FindChildRecursive(gameObject, "Label_CardMax").GetComponent<UILabel>().text   = string.Format(Util.GetCaption("caption_all_241"), trans_count, trans_gold.ToString("N0"));

            // The balance already includes trans_gold, so the label counts up from the balance
            // before conversion.
            long    gold_from   = MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency - trans_gold;
            long    gold_to     = MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency;

            lbFCCountMax.text   = gold_from.ToString("N0");

            tw_trans    = DOVirtual.Float(gold_from, gold_to, 0.5f, OnUpdateTransGold).SetEase(Ease.Linear).OnComplete(OnFinished_TransGold);

            // Stays paused until gacha_card_max, started by OnFinished, completes in
            // OnCompleteAnimPage.
            tw_trans.Pause();
        }
    }

    /// <summary>
    /// Shows a captain as a Spine object loaded by id, replacing anything under the dummy. If
    /// loading fails it returns before setting the grade.
    /// </summary>
    void    SetCardCaptain(int _id)
    {
        Transform   item = anim_item.transform.GetChild(0);

        Util.FindChildRecursive(item, "Texture_Character").gameObject.SetActive(false);
        Util.FindChildRecursive(item, "Texture_Ship").gameObject.SetActive(false);

        Transform   dummy   = Util.FindChildRecursive(item, "Captain_Dummy").transform;
        dummy.gameObject.SetActive(true);

        for (int i0 = 0; i0 < dummy.childCount; i0++)
        {
            for (int i1 = 0; i1 < dummy.GetChild(i0).childCount; i1++)
            {
                ObjectLoader.Instance.Unload(dummy.GetChild(i0).GetChild(i1).gameObject);
            }
        }

        string      cap_res = "UI/Ingame/Unit/Captain/Spine/Captain_" + _id.ToString();

        goSpineImg  = ObjectLoader.Instance.MakeGO(cap_res);

        if (goSpineImg == null)
        {
            return;
        }

        AnimController  asCont  = goSpineImg.GetComponent<AnimController>();

        // Puts the Spine in a sort band per page. For example, baseCount 1000, PageCount 2,
        // basePer 100 and sortOrder 105 give 1205.
        int             nOrder  = baseCount + PageCount * basePer + (asCont.sortOrder % basePer);

        asCont.InitAnim("idle", true, nOrder, false);

        // A dummy child named after the id, if present, places the captain; otherwise it goes
        // under the dummy itself.
        Transform   child   = Util.FindChildRecursive(dummy, _id.ToString());

        if (child == null)
        {
            Util.AttachTransform(goSpineImg, dummy);
        }
        else
        {
            Util.AttachTransform(goSpineImg, child);
        }

        SetGrade(_id);
    }

    /// <summary>
    /// Shows a ship portrait loaded from the "portrait" bundle by id, with the other visuals
    /// hidden.
    /// </summary>
    void    SetCardShip(int _id)
    {
        Transform   item = anim_item.transform.GetChild(0);

        Util.FindChildRecursive(item, "Captain_Dummy").gameObject.SetActive(false);
        Util.FindChildRecursive(item, "Texture_Character").gameObject.SetActive(false);
        Util.FindChildRecursive(item, "Texture_Ship").gameObject.SetActive(true);

        Util.FindChildRecursive(item, "Texture_Ship").GetComponent<UITexture>().mainTexture    = ObjectLoader.Instance.Load("portrait", "ship_" + _id.ToString() + "_portrait") as Texture;

        SetGrade(_id);
    }

    /// <summary>
    /// Shows a crew portrait from the crew table; with no table entry the texture is cleared and
    /// the grade is still set.
    /// </summary>
    void    SetCardCrew(int _id)
    {
        Transform   item = anim_item.transform.GetChild(0);

        Util.FindChildRecursive(item, "Captain_Dummy").gameObject.SetActive(false);
        Util.FindChildRecursive(item, "Texture_Ship").gameObject.SetActive(false);
        Util.FindChildRecursive(item, "Texture_Character").gameObject.SetActive(true);

        CrewCardDesc    card    = ConfigData.theCrewCardDataTable.card_list.Find(p => p.cidx == _id);

        if (card == null)
        {
            Util.FindChildRecursive(item, "Texture_Character").GetComponent<UITexture>().mainTexture    = null;
        }
        else
        {
            Util.FindChildRecursive(item, "Texture_Character").GetComponent<UITexture>().mainTexture    = ObjectLoader.Instance.Load(card.bundle, card.portrait) as Texture;
        }

        SetGrade(_id);
    }

    /// <summary>
    /// Shows the dice model and the player's first base and added options for this dice id. Each
    /// slider is value over the option's max, so value 30 with max 50 gives 0.6.
    /// </summary>
    void    SetCardDice(int _id)
    {
        Transform   item = Util.FindChildRecursive(gameObject, "Container_middle_Dice").transform;

        Util.FindChildRecursive(item, "Dice_Dummy").gameObject.SetActive(true);

        MoveDiceDesc    item_info   = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == _id);

        if (item_info != null)
        {
            dice1.SetDice(item_info.dice_mesh, item_info.dice_material, item_info.dice_texture, item_info.dice_tail);
            dice2.SetDice(item_info.dice_mesh, item_info.dice_material, item_info.dice_texture, item_info.dice_tail);
        }

        DiceItem    my_dice = MonoSingleton<MyUserData>.instance.srvData.diceList.Find(p => p.ID == _id);

        OptCaptionDesc  opt_base    = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == my_dice.opts.base_list[0].dice_opt);
        OptCaptionDesc  opt_now     = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == my_dice.opts.add_list[0].dice_opt);

        // Child 3 of the dice container holds two rows: the base option first, then the added
        // option.
        Transform           itemBase    = item.GetChild(3).GetChild(0);
        Transform           itemNow     = item.GetChild(3).GetChild(1);

        UISprite            spBaseIco   = Util.FindChildRecursive(itemBase, "Sprite_Icon_DiceSkill0_b").GetComponent<UISprite>();
        UILabel             lbBaseVal   = Util.FindChildRecursive(itemBase, "Label_Dice_Skill_Num0_b").GetComponent<UILabel>();
        UISlider            sdBaseSlider = Util.FindChildRecursive(itemBase, "SliderSkill0_b").GetComponent<UISlider>();
        UILabel             lbBaseMinVal = Util.FindChildRecursive(itemBase, "Label_min_0b").GetComponent<UILabel>();
        UILabel             lbBaseMaxVal = Util.FindChildRecursive(itemBase, "Label_max_0b").GetComponent<UILabel>();

        UISprite            spNowIco = Util.FindChildRecursive(itemNow, "Sprite_Icon_DiceSkill1_b").GetComponent<UISprite>();
        UILabel             lbNowVal = Util.FindChildRecursive(itemNow, "Label_Dice_Skill_Num1_b").GetComponent<UILabel>();
        UISlider            sdNowSlider = Util.FindChildRecursive(itemNow, "SliderSkill1_b").GetComponent<UISlider>();
        UILabel             lbNowMinVal = Util.FindChildRecursive(itemNow, "Label_min_1b").GetComponent<UILabel>();
        UILabel             lbNowMaxVal = Util.FindChildRecursive(itemNow, "Label_max_1b").GetComponent<UILabel>();

        spBaseIco.spriteName    = opt_base.opt_icon;
        lbBaseVal.text          = my_dice.opts.base_list[0].value.ToString();
        sdBaseSlider.value      = (float) my_dice.opts.base_list[0].value / (float)opt_base.max;
        lbBaseMinVal.text       = opt_base.opt_min;
        lbBaseMaxVal.text       = opt_base.opt_max;

        spNowIco.spriteName     = opt_now.opt_icon;
        lbNowVal.text           = my_dice.opts.add_list[0].value.ToString();
        sdNowSlider.value       = (float)my_dice.opts.add_list[0].value / (float)opt_now.max;
        lbNowMinVal.text        = opt_now.opt_min;
        lbNowMaxVal.text        = opt_now.opt_max;
    }

    /// <summary>
    /// Shows one of six grade badges with its sound. Grades outside 1 to 6 use the first badge.
    /// Grade 4 also blocks taps for this card.
    /// </summary>
    void    SetGrade(int _id)
    {
        Transform   item = anim_item.transform.GetChild(0);
        Transform   grad = Util.FindChildRecursive(item, "Sprite_GradeBg_Char");

        grad.GetChild(0).gameObject.SetActive(false);
        grad.GetChild(1).gameObject.SetActive(false);
        grad.GetChild(2).gameObject.SetActive(false);
        grad.GetChild(3).gameObject.SetActive(false);
        grad.GetChild(4).gameObject.SetActive(false);
        grad.GetChild(5).gameObject.SetActive(false);

        int     grade   = Util.GetCardGrade_ID(_id);

        switch (grade)
        {
            case 1:
            {
                grad.GetChild(0).gameObject.SetActive(true);
                SoundManager.Instance.PlayEffect_ID("EF_64");
                break;
            }
            case 2:
            {
                grad.GetChild(1).gameObject.SetActive(true);
                SoundManager.Instance.PlayEffect_ID("EF_65");
                break;
            }
            case 3:
            {
                grad.GetChild(2).gameObject.SetActive(true);
                SoundManager.Instance.PlayEffect_ID("EF_66");
                break;
            }
            case 4:
            {
                grad.GetChild(3).gameObject.SetActive(true);
                SoundManager.Instance.PlayEffect_ID("EF_67");

                holdSkip    = true;
                break;
            }
            case 5:
            {
                grad.GetChild(4).gameObject.SetActive(true);
                SoundManager.Instance.PlayEffect_ID("EF_64");
                break;
            }
            case 6:
            {
                grad.GetChild(5).gameObject.SetActive(true);
                SoundManager.Instance.PlayEffect_ID("EF_64");
                break;
            }
            default:
            {
                grad.GetChild(0).gameObject.SetActive(true);
                SoundManager.Instance.PlayEffect_ID("EF_64");
                break;
            }
        }
    }

    /// <summary>
    /// Starts the counter after a card opens. _isDice finishes at once with no tween. A skip
    /// recorded earlier completes the new tween at once.
    /// </summary>
    void    ShowProgressbar(bool _isDice)
    {
        bool    isSkip  = false;

        // Reads skip before state is overwritten below.
        if (state == GACHA_STATE.skip)
        {
            isSkip  = true;
        }

        // Set before the tween starts so a tap during it completes the tween.
        state   = GACHA_STATE.progress_up;

        if (_isDice == true)
        {
            OnFinished();

            return;
        }

        long    _from   = from_count;
        long    _to     = to_count;

        // Starts the whole-number tracker at the first value so the first update does not play a
        // step sound.
        cur_count   = from_count;

        // Under 10 items each whole step plays a sound; otherwise one sound plays for the tween's
        // length.
        if (get_count < 10)
        {
            tw  = DOVirtual.Float(_from, _to, during, OnUpdateProgressbar_Sound).SetEase(Ease.Linear);
        }
        else
        {
            tw  = DOVirtual.Float(_from, _to, during, OnUpdateProgressbar_NoSound).SetEase(Ease.Linear);

            SoundManager.Instance.PlayEffect_ID("EF_90", during, false);
        }

        tw.OnComplete(OnFinished);

        if (isSkip == true)
        {
            tw.Complete();
        }
    }

    /// <summary>
    /// Works only when the truncated value changes, so 5.0 to 5.9 counts as one step. Reaching max
    /// starts the full-bar clip unless layer 1 already plays it.
    /// </summary>
    void    OnUpdateProgressbar_Sound(float _value)
    {
        long     count  = (long)_value;

        if (cur_count != count)
        {
            cur_count   = count;

            // With max_count -1 this is true at every step, so the bar plays full at once.
            if (cur_count >= max_count)
            {
                if (anim_item.GetCurrentAnimatorStateInfo(1).IsName("gacha_progress_full") == false)
                {
                    anim_item.Play("gacha_progress_full", 1, 0f);
                }
            }
            SoundManager.Instance.PlayEffect_ID("EF_90", false);

            OnUpdate_CountLabel();
        }

        OnUpdateProgressbar(_value);
    }

    /// <summary>
    /// Starts the full-bar clip only on exact equality, so a frame that jumps past max_count
    /// without landing on it does not start it.
    /// </summary>
    void    OnUpdateProgressbar_NoSound(float _value)
    {
        long     count  = (long)_value;

        if (cur_count != count)
        {
            cur_count   = count;

            if (cur_count == max_count)
            {
                anim_item.Play("gacha_progress_full", 1, 0f);
            }

            OnUpdate_CountLabel();
        }

        OnUpdateProgressbar(_value);
    }

    /// <summary>
    /// Writes cur_count to the card count label, or "max" with no cap, and to the currency count
    /// label.
    /// </summary>
    void    OnUpdate_CountLabel()
    {
        if (max_count < 0L)
        {
            lbCardCount.text = "max";
        }
        else
        {
            lbCardCount.text = cur_count.ToString() + "/" + max_count.ToString();
        }

        lbFCCount.text  = cur_count.ToString("N0");
    }

    /// <summary>
    /// Scales the raw tween value by the cap, for example 7.5 of 10 gives 0.75. A cap of 0 gives 0
    /// and a cap of -1 gives 1.
    /// </summary>
    void    OnUpdateProgressbar(float _value)
    {
        progress.value  = 0f;

        if (max_count > 0L)
        {
            progress.value = _value / max_count;
        }

        if (max_count == 0L)
        {
            progress.value  = 0f;
        }

        if (max_count < 0L)
        {
            progress.value  = 1f;
        }
    }

    /// <summary>
    /// Snaps to to_count because truncated tween values can stop short of it. It then plays the max
    /// clip when gold was converted, and marks the card complete.
    /// </summary>
    void    OnFinished()
    {
        cur_count   = to_count;

        OnUpdate_CountLabel();

        if (trans_gold > 0L)
        {
            anim_item.Play("gacha_card_max", 2, 0f);
        }
        else
        {
            anim_item.Play("gacha_card_max_idle", 2, 0f);
        }

        state = GACHA_STATE.complete;
    }

    /// <summary>
    /// Runs only after OnFinished, so it can reuse cur_count without clashing with the progress
    /// tween.
    /// </summary>
    void    OnUpdateTransGold(float _value)
    {
        long     count  = (long)_value;

        if (cur_count != count)
        {
            cur_count   = count;

            OnUpdate_CountMaxLabel();
        }
    }

    void    OnUpdate_CountMaxLabel()
    {
        lbFCCountMax.text  = cur_count.ToString("N0");
    }

    /// <summary>
    /// Snaps the gold label to the exact balance, in case the last tween frame was truncated.
    /// </summary>
    void    OnFinished_TransGold()
    {
        cur_count   = MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency;

        OnUpdate_CountMaxLabel();
    }
}
