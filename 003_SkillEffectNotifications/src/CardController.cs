/*
 * Drives one card cell on the lobby deck screen for captain, ship, crew and dice cards. The
 * InitCard overloads fill a grayed catalog entry from the config tables. SetMyCard and the
 * SetMyDeck overloads fill it from the player's server-side lists. Each path sets the shared
 * fields sid, index, level, type, category, isMyCard and isMyDeck, which SetFocusOn and the click
 * handlers read later. Clicks go to DeckController or LobbyGUIManager. Focus and use states are
 * shown by moving every cached NGUI widget into a depth band of 100, so Awake must run before any
 * of those methods.
 */
using DLL_Common.UserAssets;
using DLL_DataTables.UserAssets;
using System.Collections.Generic;
using UnityEngine;

public partial class CardController : MonoBehaviour
{
    /// <summary>
    /// list is set by every InitCard overload and my by both SetMyDeck overloads. SetFocusOn uses
    /// my to choose its own popup prefab and to skip the scroll correction and new-badge removal.
    /// </summary>
    public enum CATEGORY
    {
        my,
        list,
    }

    /// <summary>
    /// Every InitCard overload sets this to -1. SetMyCard and the SetMyDeck paths copy the server
    /// SID of the owned instance.
    /// </summary>
    public long sid;  //카드시리얼 id
    public int index; // 카드 인덱스
    public int level;
    public int hp;
    public int gold;
    /// <summary>
    /// Set only by the crew InitCard, from the crew table's bb_id. It is compared with the player's
    /// rankGameSummary.bbid to choose the lock or unlock label.
    /// </summary>
    public int bbid;  // 잠김이 풀니는 기준
    public int grade;
    public int health;
    public CATEGORY category;

    /// <summary>
    /// Holds one of "captain", "ship", "crew" or "dice". SetMyDeck switches on it, and SetFocusOn
    /// checks for "dice" to offer the reroll caption.
    /// </summary>
    public string type; // 선장/shi카드인지 체크
    /// <summary>
    /// Together with category and isMyDeck, this picks the focus popup prefab. OnClickUse ignores
    /// clicks while it is false.
    /// </summary>
    public bool isMyCard;   //갖은 카드인지
    /// <summary>
    /// Also toggled by SetInMyDeckOn and SetInMyDeckOff. SetFocusOn hides the Use button when a
    /// list card is already in the deck.
    /// </summary>
    public bool isMyDeck;
    /// <summary>
    /// Copied from the deck slot's idx by both SetMyDeck overloads.
    /// </summary>
    public int seq;

    /// <summary>
    /// Popup instance created by SetFocusOn. While it is non-null, SetUseOff leaves widget depths
    /// untouched.
    /// </summary>
    public GameObject goFocus;

    /// <summary>
    /// Cached once in Awake and walked by every depth-band method.
    /// </summary>
    UIWidget[] widgets;
    Transform tran;

    /// <summary>
    /// Scroll bounds recomputed on each SetFocusOn for list cards. fMinHeight is always 279 below
    /// fHeight.
    /// </summary>
    public float fHeight;
    public float fMinHeight;

    public void Awake()
    {
        isMyDeck = false;
        // Passing true includes inactive children, so hidden widgets also move with the depth
        // bands and stay consistent when they are shown later.
        widgets = gameObject.GetComponentsInChildren<UIWidget>(true);
        tran = transform;
    }

    /// <summary>
    /// 상점카드정보 세팅
    /// </summary>
    public void InitCard(CaptainCardDesc _card, DeckController dc)
    {
        // Only the level-1 row is used, because catalog cells always show a card at level 1. A
        // missing row logs an error and leaves the cell as it was.
        var data = ConfigData.theCaptainCardDataTable.card_lvlist.Find(p => p.cidx == _card.cidx && p.clv == 1);
        if (data == null)
        {
            Debug.LogError("테이블에 꼭 있어야 하는 데이터가 없습니다.");
            return;
        }

        Util.FindChildRecursive(gameObject, "Label_HP").GetComponent<UILabel>().text = data.maxhp.ToString();
        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = _card.icon;
        // The grayscale and a tint below full brightness mark the card as not owned. SetMyCard and
        // SetMyDeckDice undo this with GrayScale(false) and white.
        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().GrayScale(true);
        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().color = new Color(0.5372549f, 0.5372549f, 0.5372549f, 1);

        // Catalog captain cells hide HP, skill and level and show an empty "0/0" progress, even
        // though the HP label text was filled just above.
        Util.FindChildRecursive(gameObject, "Skill_Icon").SetActive(false);
        Util.FindChildRecursive(gameObject, "Label_HP").SetActive(false);
        Util.FindChildRecursive(gameObject, "Sprite_HP").SetActive(false);
        Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<UISlider>().value = 0.0f;
        Util.FindChildRecursive(gameObject, "Label_Num").GetComponent<UILabel>().text = "0/0";

        Util.FindChildRecursive(gameObject, "Label_LvNum").SetActive(false);

        // The icon slots are filled under Skill_Icon even though that root was just deactivated.
        SetIconSkill(data.cidx);

        sid = -1;
        index = _card.cidx;
        level = 1;
        category = CATEGORY.list;

        type = "captain";
        isMyCard = false;
        isMyDeck = false;

        // NGUI binds the handler by its method-name string, so renaming OnClickDeckListCard on
        // DeckController breaks this without a compile error. Parameter 0 carries this cell to the
        // handler.
        EventDelegate evt = new EventDelegate(dc, "OnClickDeckListCard");
        evt.parameters[0] = Util.MakeParameter(this, typeof(CardController));
        Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().onClick.Add(evt);
        UISprite spriteFrame = Util.FindChildRecursive(gameObject, "Sprite_Frame").GetComponent<UISprite>();
        spriteFrame.spriteName = "Frame_Character00";
        Util.FindChildRecursive(gameObject, "Sprite_new").SetActive(false);
    }

    public void InitCard(ShipCardDesc _card, DeckController dc)
    {
        // The ship level table keys its level column as lv, not clv as in the captain and crew
        // tables.
        var data = ConfigData.theShipCardDataTable.card_lvlist.Find(p => p.cidx == _card.cidx && p.lv == 1);
        if (data == null)
        {
            Debug.LogError("테이블에 꼭 있어야 하는 데이터가 없습니다.");
            return;
        }

        // Unlike the captain and crew paths, the ship path leaves the HP label, HP sprite and
        // Skill_Icon visibility unchanged.
        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = _card.icon;
        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().GrayScale(true);
        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().color = new Color(0.5372549f, 0.5372549f, 0.5372549f, 1);
        Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<UISlider>().value = 0.0f;
        Util.FindChildRecursive(gameObject, "Label_Num").GetComponent<UILabel>().text = "0/0";

        Util.FindChildRecursive(gameObject, "Label_LvNum").SetActive(false);

        SetIconSkill(data.cidx);

        sid = -1;
        index = _card.cidx;
        level = 1;
        category = CATEGORY.list;

        type = "ship";
        isMyCard = false;
        isMyDeck = false;

        EventDelegate evt = new EventDelegate(dc, "OnClickDeckListCard");
        evt.parameters[0] = Util.MakeParameter(this, typeof(CardController));
        Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().onClick.Add(evt);
        Util.FindChildRecursive(gameObject, "Sprite_new").SetActive(false);
    }

    /// <summary>
    /// Dice catalog cells need no table row. Their skill icons come from the dice option tables
    /// through SetIconSkill_Dice, and the progress bar and labels are not touched.
    /// </summary>
    public void InitCard(MoveDiceDesc _card, DeckController dc)
    {
        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = _card.icon;
        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().GrayScale(true);
        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().color = new Color(0.5372549f, 0.5372549f, 0.5372549f, 1);

        sid = -1;
        index = _card.idx;
        level = 1;
        category = CATEGORY.list;

        type = "dice";
        isMyCard = false;
        isMyDeck = false;

        SetIconSkill_Dice(index);

        EventDelegate evt = new EventDelegate(dc, "OnClickDeckListCard");
        evt.parameters[0] = Util.MakeParameter(this, typeof(CardController));
        Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().onClick.Add(evt);
        Util.FindChildRecursive(gameObject, "Sprite_new").SetActive(false);
    }

    public void InitCard(CrewCardDesc _card, DeckController dc)
    {
        // The catalog row supplies bb_id for the lock check, and the level-1 row supplies HP and
        // the skill lookup.
        var cardData = ConfigData.theCrewCardDataTable.card_list.Find(p => p.cidx == _card.cidx);
        var data = ConfigData.theCrewCardDataTable.card_lvlist.Find(p => p.cidx == _card.cidx && p.clv == 1);
        if (data == null)
        {
            Debug.LogError("테이블에 꼭 있어야 하는 데이터가 없습니다.");
            return;
        }

        Util.FindChildRecursive(gameObject, "Label_HP").GetComponent<UILabel>().text = data.maxhp.ToString();
        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = _card.icon;
        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().GrayScale(true);
        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().color = new Color(0.5372549f, 0.5372549f, 0.5372549f, 1);

        Util.FindChildRecursive(gameObject, "Skill_Icon").SetActive(false);
        Util.FindChildRecursive(gameObject, "Label_HP").SetActive(false);
        Util.FindChildRecursive(gameObject, "Sprite_HP").SetActive(false);
        Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<UISlider>().value = 0.0f;
        Util.FindChildRecursive(gameObject, "Label_Num").GetComponent<UILabel>().text = "0/0";

        Util.FindChildRecursive(gameObject, "Label_LvNum").SetActive(false);

        SetIconSkill(data.cidx);

        sid = -1;
        index = _card.cidx;
        level = 1;
        category = CATEGORY.list;

        type = "crew";
        isMyCard = false;
        isMyDeck = false;

        UISprite spriteFrame = Util.FindChildRecursive(gameObject, "Sprite_Frame").GetComponent<UISprite>();
        Color colorFrame = Color.white;
        string strFrame = "Frame_Character00";
        string strFrameEquip = "Frame_Character01";
        // Grade picks the frame sprite; for example, grade 3 gives "Frame_Character03". Grade 1
        // and any grade outside 1–4 both end on "Frame_Character00".
        switch (_card.grade)
        {
            case 1:
                {
                    colorFrame = ConfigData.Color_Grade1Dis;
                    strFrame = "Frame_Character00";
                    break;
                }
            case 2:
                {
                    colorFrame = ConfigData.Color_Grade2Dis;
                    strFrame = "Frame_Character02";
                    break;
                }
            case 3:
                {
                    colorFrame = ConfigData.Color_Grade3Dis;
                    strFrame = "Frame_Character03";
                    break;
                }
            case 4:
                {
                    colorFrame = ConfigData.Color_Grade4Dis;
                    strFrame = "Frame_Character00_4star";
                    strFrameEquip = "Frame_Character01_4star";
                    break;
                }
            default:
                {
                    strFrame = "Frame_Character00";
                    break;
                }
        }
        spriteFrame.spriteName = strFrame;

        EventDelegate evt = new EventDelegate(dc, "OnClickDeckListCard");
        evt.parameters[0] = Util.MakeParameter(this, typeof(CardController));
        Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().onClick.Add(evt);

        // Crew catalog cells replace the progress bar with the NotFound group. Its children are
        // laid out as the lock label at 0 and the unlock label plus a companion object at 1 and 2.
        Util.FindChildRecursive(gameObject, "Progress Bar").SetActive(false);
        Transform obj = Util.FindChildRecursive(gameObject, "NotFound").transform;
        obj.gameObject.SetActive(true);

        bbid = cardData.bb_id;

        // A card with bb_id 5 and a player bbid of 3 shows only child 0 with the lock caption.
        // With a player bbid of 5 or more, children 1 and 2 show with the unlock caption.
        if (bbid > MyUserData.instance.srvData.rankGameSummary.bbid)
        {
            obj.GetChild(0).gameObject.SetActive(true);
            obj.GetChild(1).gameObject.SetActive(false);
            obj.GetChild(2).gameObject.SetActive(false);
            obj.GetChild(0).GetComponent<UILabel>().text = string.Format(Util.GetCaption("deck_lock_crew"), bbid.ToString());
        }
        else
        {
            obj.GetChild(0).gameObject.SetActive(false);
            obj.GetChild(1).gameObject.SetActive(true);
            obj.GetChild(2).gameObject.SetActive(true);
            obj.GetChild(1).GetComponent<UILabel>().text = string.Format(Util.GetCaption("deck_unlock_crew"), bbid.ToString());
        }

        // Only the crew path records grade and hp; the other InitCard overloads leave them
        // unchanged.
        grade = _card.grade;
        hp = data.maxhp;

        Util.FindChildRecursive(gameObject, "Sprite_new").SetActive(false);
    }

    /// <summary>
    /// Fills the Skill_Icon children with the effect icons of a card's skill. It looks the skill up
    /// by id in the captain, ship and crew effect tables and stops quietly if none match or the
    /// root is absent.
    /// </summary>
    void SetIconSkill(int _cidx)
    {
        // A result of -1 makes the branch below fall back to the card's level-1 skill id. Both
        // branches then perform the same lookup and fill.
        int skill_id = Util.GetCardCurSkill_ID(_cidx); // _cidx 의 Skill_ID 를 얻는다.

        if (skill_id == -1)
        {
            skill_id = Util.GetCardLv1Skill_ID(_cidx);
            //=>선장스킬툴팁
            var skill_l = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
            var skill_2 = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
            var skill_3 = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);

            List<CardSkillEffectDesc> skill_desc = null;

            // When more than one table has rows for the id, the later check wins, so crew takes
            // priority over ship and ship over captain.
            if (skill_l.Count > 0)
            {
                skill_desc = skill_l;
            }
            if (skill_2.Count > 0)
            {
                skill_desc = skill_2;
            }
            if (skill_3.Count > 0)
            {
                skill_desc = skill_3;
            }
            if (skill_desc == null)
            {
                return;
            }

            Transform skillroot = Util.FindChildRecursive(gameObject.transform, "Skill_Icon");
            if (skillroot == null)
            {
                return;
            }

            // All slots are reset to the "-" sprite first, so slots beyond the number of effects
            // do not keep icons from a previous card.
            for (int i = 0; i < skillroot.childCount; i++)
            {
                skillroot.GetChild(i).GetComponent<UISprite>().spriteName = "-";
            }
            int pos = 0;
            // The position is clamped to the last slot. With 3 slots and 5 effects, effects 3, 4
            // and 5 all write slot 2, and the fifth effect's icon remains.
            foreach (var dessc in skill_desc)
            {
                if (pos > (skillroot.childCount - 1))
                {
                    pos = skillroot.childCount - 1;
                }
                skillroot.GetChild(pos).GetComponent<UISprite>().spriteName = dessc.icon1;
                pos++;
            }
        }
        else
        {
            //=>선장스킬툴팁
            var skill_l = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
            var skill_2 = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
            var skill_3 = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
            List<CardSkillEffectDesc> skill_desc = null;

            if (skill_l.Count > 0)
            {
                skill_desc = skill_l;
            }
            if (skill_2.Count > 0)
            {
                skill_desc = skill_2;
            }
            if (skill_3.Count > 0)
            {
                skill_desc = skill_3;
            }
            if (skill_desc == null)
            {
                return;
            }

            Transform skillroot = Util.FindChildRecursive(gameObject.transform, "Skill_Icon");
            if (skillroot == null)
            {
                return;
            }

            for (int i = 0; i < skillroot.childCount; i++)
            {
                skillroot.GetChild(i).GetComponent<UISprite>().spriteName = "-";
            }
            int pos = 0;
            foreach (var dessc in skill_desc)
            {
                if (pos > (skillroot.childCount - 1))
                {
                    pos = skillroot.childCount - 1;
                }
                skillroot.GetChild(pos).GetComponent<UISprite>().spriteName = dessc.icon1;
                pos++;
            }
        }
    }

    /// <summary>
    /// Fills two icon slots for a dice: slot 0 for the base option and slot 1 for the added option.
    /// It assumes Skill_Icon has at least two children.
    /// </summary>
    void SetIconSkill_Dice(int _idx)
    {
        Transform skillroot = Util.FindChildRecursive(gameObject.transform, "Skill_Icon");

        // Ownership is decided by whether the player's diceList has an entry with this table id.
        DiceItem my_dice = MyUserData.instance.srvData.diceList.Find(p => p.ID == _idx);

        if (my_dice == null)
        {
            // An unowned dice shows the table's base option icon, plus a fixed "before" icon in
            // slot 1.
            MoveDiceDesc l_dice = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == _idx);
            OptCaptionDesc opt = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == l_dice.base_opt);
            skillroot.GetChild(0).GetComponent<UISprite>().spriteName = opt.opt_icon_mini;
            skillroot.GetChild(1).GetComponent<UISprite>().spriteName = "Icon_Skill_Dice_before";
        }
        else
        {
            // An owned dice clears both slots first, so a dice without added options shows "-" in
            // slot 1. Only the first entry of each option list is shown.
            skillroot.GetChild(0).GetComponent<UISprite>().spriteName = "-";
            skillroot.GetChild(1).GetComponent<UISprite>().spriteName = "-";
            if (my_dice.opts.base_list.Count > 0)
            {
                OptCaptionDesc opt = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == my_dice.opts.base_list[0].dice_opt);
                skillroot.GetChild(0).GetComponent<UISprite>().spriteName = opt.opt_icon_mini;
            }
            if (my_dice.opts.add_list.Count > 0)
            {
                OptCaptionDesc opt = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == my_dice.opts.add_list[0].dice_opt);
                skillroot.GetChild(1).GetComponent<UISprite>().spriteName = opt.opt_icon_mini;
            }
        }
    }

    /// <summary>
    /// 사용자 카드 정보 세팅
    /// </summary>
    public void SetMyCard(DiceItem _card)
    {
        // Fills the cell from an owned dice. It restores full color and takes sid and level from
        // the server item, then zeroes hp and gold.
        var data = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == _card.ID);
        if (data == null)
        {
            Util.Log("테이블에 꼭 있어야 하는 데이터가 없습니다.", LogOption.Error);
            return;
        }

        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = data.icon;
        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().GrayScale(false);
        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().color = Color.white;

        sid = _card.SID;
        level = _card.Lv;
        hp = 0;
        gold = 0;
        isMyCard = true;

        // The new badge follows MyUserData's new-card list for the current index. SetFocusOn
        // removes the entry once a list card is focused.
        if (MyUserData.instance.GetNewCardList().Contains(index))
        {
            Util.FindChildRecursive(gameObject, "Sprite_new").SetActive(true);
        }
        else
        {
            Util.FindChildRecursive(gameObject, "Sprite_new").SetActive(false);
        }
        SetIconSkill_Dice(_card.ID);
    }

    public void SetMyDeck(DeckData.DiceSlot _slot, DeckController _dc, string _type)
    {
        category = CATEGORY.my;
        type = _type;
        isMyCard = true;
        isMyDeck = true;

        // Resolves the slot's dice_sid against the player's diceList and copies SID, table ID and
        // level from the match.
        var my_card_info = MyUserData.instance.srvData.diceList.Find(p => p.SID == _slot.dice_sid);
        sid = my_card_info.SID;
        index = my_card_info.ID;
        level = my_card_info.Lv;
        seq = _slot.idx;

        // Cells can be refilled many times, and onClick.Add would stack another handler each time.
        // The delegate is therefore added only while the list is empty.
        if (Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().onClick.Count < 1)
        {
            EventDelegate evt = new EventDelegate(_dc, "OnClickDeckMyCard");
            evt.parameters[0] = Util.MakeParameter(this, typeof(CardController));
            Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().onClick.Add(evt);
        }

        // The character sprite and frame are reset before the type-specific setter runs, so a card
        // it cannot resolve shows blank instead of the previous card.
        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = string.Empty;
        Util.FindChildRecursive(gameObject, "Sprite_Frame").GetComponent<UISprite>().spriteName = "Frame_Character00";

        switch (_type)
        {
            case "captain":
                SetMyDeckCaptain(sid);
                break;
            case "ship":
                SetMyDeckShip(sid);
                break;
            case "dice":
                SetMyDeckDice(sid);
                break;
            case "crew":
                SetMyDeckCrew(sid);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Card-slot version of SetMyDeck. It resolves the slot's card_sid in the captain, ship or crew
    /// list matching _type, then follows the same binding and display steps as the dice overload.
    /// </summary>
    public void SetMyDeck(DeckData.CardSlot _slot, DeckController _dc, string _type)
    {
        // A type not listed here, including "dice", leaves sid, index and level as they were
        // before this call.
        switch (_type)
        {
            case "captain":
                {
                    var my_card = MyUserData.instance.srvData.captainCardList.Find(p => p.SID == _slot.card_sid);
                    sid = my_card.SID;
                    index = my_card.ID;
                    level = my_card.Lv;
                }
                break;
            case "ship":
                {
                    var my_card = MyUserData.instance.srvData.shipCardList.Find(p => p.SID == _slot.card_sid);
                    sid = my_card.SID;
                    index = my_card.ID;
                    level = my_card.Lv;
                }
                break;
            case "crew":
                {
                    var my_card = MyUserData.instance.srvData.crewCardList.Find(p => p.SID == _slot.card_sid);
                    sid = my_card.SID;
                    index = my_card.ID;
                    level = my_card.Lv;
                }
                break;
            default:
                break;
        }

        category = CATEGORY.my;
        type = _type;
        isMyCard = true;
        isMyDeck = true;
        seq = _slot.idx;

        if (Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().onClick.Count < 1)
        {
            EventDelegate evt = new EventDelegate(_dc, "OnClickDeckMyCard");
            evt.parameters[0] = Util.MakeParameter(this, typeof(CardController));
            Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().onClick.Add(evt);
        }

        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = string.Empty;
        Util.FindChildRecursive(gameObject, "Sprite_Frame").GetComponent<UISprite>().spriteName = "Frame_Character00";

        switch (_type)
        {
            case "captain":
                SetMyDeckCaptain(sid);
                break;
            case "ship":
                SetMyDeckShip(sid);
                break;
            case "dice":
                SetMyDeckDice(sid);
                break;
            case "crew":
                SetMyDeckCrew(sid);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Display for an owned dice looked up by server SID. It returns early, without touching the
    /// sprite, when the player lacks the SID or the dice table has no row for its ID.
    /// </summary>
    public void SetMyDeckDice(long _sid)
    {
        var my_dice = MyUserData.instance.srvData.diceList.Find(p => p.SID == _sid);

        if (my_dice == null)
        {
            return;
        }

        sid = my_dice.SID;
        index = my_dice.ID;
        level = my_dice.Lv;

        var card_info = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == index);

        if (my_dice == null)
        {
            return;
        }

        if (card_info == null)
        {
            return;
        }

        SetIconSkill_Dice(index);
        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = card_info.icon;
        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().GrayScale(false);
        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().color = Color.white;
    }

    /// <summary>
    /// Chooses the progress-bar animation. Below a value of 1 it plays the full-idle clip. At 1 it
    /// plays the full clip, or, when _isMax is true, the full-idle clip with the MAX foreground
    /// shown. Play with time 0 restarts the clip from its start on layer 0.
    /// </summary>
    void SetMaxProgress(bool _isMax)
    {
        Util.FindChildRecursive(gameObject, "Foreground_MAX").SetActive(false);

        Animator anim = null;
        string strAnimName = string.Empty;

        if (Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<UISlider>().value < 1.0f)
        {
            anim = Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<Animator>();
            strAnimName = "deck_progress_full_idle";
        }
        else
        {
            anim = Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<Animator>();
            strAnimName = "deck_progress_full";

            if (_isMax)
            {
                strAnimName = "deck_progress_full_idle";
                Util.FindChildRecursive(gameObject, "Foreground_MAX").SetActive(true);
            }
        }

        if (anim != null)
        {
            anim.Play(strAnimName, 0, 0.0f);
        }
    }

    /// <summary>
    /// 카드 사용했을때 표시
    /// </summary>
    public void SetUseOn()
    {
        // Taking the remainder first keeps this repeatable: depth 7 becomes 307, and calling again
        // gives 307 % 100 + 300 = 307 rather than 607.
        for (int i = 0; i < widgets.Length; i++)
        {
            widgets[i].depth %= 100;
            widgets[i].depth += 300;
        }
    }

    public void SetUseOff()
    {
        // A focused card keeps its focus band of 100; only SetFocusOff returns it to the base
        // band.
        if (null != goFocus)
            return;

        for (int i = 0; i < widgets.Length; i++)
        {
            widgets[i].depth %= 100;
        }
    }

    /// <summary>
    /// 카드 선택했을때 표시
    /// </summary>
    public void SetFocusOn()
    {
        // Builds the focus popup for this cell, sets its button captions and handlers, and raises
        // the cell's widgets into the 100 band. For list cards it then springs the scroll panel
        // back into range and clears the new-card badge.
        SoundManager.Instance.PlayEffect_ID("EF_51");

        // Deck-slot cells get the "_My" popup, and owned list cards not in the deck get the plain
        // popup. Unowned cards, and owned cards already in the deck, get the equip popup with its
        // Use button hidden.
        if (category == CATEGORY.my)
        {
            goFocus = ObjectLoader.Instance.MakeGO("UI/Lobby/Deck_Character_Select_My");
        }
        else
        {
            if (isMyCard)
            {
                if (isMyDeck)
                {
                    goFocus = ObjectLoader.Instance.MakeGO("UI/Lobby/Deck_Character_Select_equip");
                    Util.FindChildRecursive(goFocus, "Button_Use").SetActive(false);
                }
                else
                {
                    goFocus = ObjectLoader.Instance.MakeGO("UI/Lobby/Deck_Character_Select");
                }
            }
            else
            {
                goFocus = ObjectLoader.Instance.MakeGO("UI/Lobby/Deck_Character_Select_equip");
                Util.FindChildRecursive(goFocus, "Button_Use").SetActive(false);
            }
        }

        UIButton btnInfo = Util.FindChildRecursive(goFocus, "Button_Info").GetComponent<UIButton>();
        UIButton btnUse = Util.FindChildRecursive(goFocus, "Button_Use").GetComponent<UIButton>();

        // The popup instance is new, but Clear ensures exactly one handler per button regardless
        // of what the prefab carries.
        EventDelegate evtInfo = new EventDelegate(this, "OnClickInfo");
        btnInfo.onClick.Clear();
        btnInfo.onClick.Add(evtInfo);

        // If the player holds 2 of a maximum of 5, the label is caption_all_134. At or above the
        // maximum, it is caption_all_134 when the maximum is 0 and caption_all_131 otherwise. An
        // owned dice, other than index 40001001, shows caption_t_reroll in either case.
        int my_card_count = Util.GetCardCurCount_ID(index);
        int mac_card_count = Util.GetCardMaxCount_ID(index);
        if (my_card_count < mac_card_count)
        {
            btnInfo.GetComponentInChildren<UILabel>().text = Util.GetCaption("caption_all_134");
            if (type.Equals("dice") &&
               isMyCard == true &&
               index != 40001001)
            {
                btnInfo.GetComponentInChildren<UILabel>().text = Util.GetCaption("caption_t_reroll");
            }
        }
        else
        {
            if (mac_card_count < 1) //0일때는 획득이라고 표시
            {
                btnInfo.GetComponentInChildren<UILabel>().text = Util.GetCaption("caption_all_134");
            }
            else //1이상일 때는 업그레이드 인 경우만 표시
            {
                btnInfo.GetComponentInChildren<UILabel>().text = Util.GetCaption("caption_all_131");
            }


            if (type.Equals("dice") &&
               isMyCard == true &&
               index != 40001001)
            {
                btnInfo.GetComponentInChildren<UILabel>().text = Util.GetCaption("caption_t_reroll");
            }
        }

        btnUse.GetComponentInChildren<UILabel>().text = Util.GetCaption("caption_all_135");

        EventDelegate evtUse = new EventDelegate(this, "OnClickUse");
        btnUse.onClick.Clear();
        btnUse.onClick.Add(evtUse);

        // The popup is placed under a child named Deck_Character_Select when the cell has one,
        // otherwise under the cell itself.
        Transform parentBG = Util.FindChildRecursive(tran, "Deck_Character_Select");
        if (null == parentBG)
            parentBG = tran;

        Util.AttachTransform(goFocus, parentBG);

        // The focus band is 100 to 199, below the use band of 300 and above the base band of 0 to
        // 99.
        for (int i = 0; i < widgets.Length; i++)
        {
            widgets[i].depth %= 100;
            widgets[i].depth += 100;
        }

        // Turning the popup off and on makes Unity call OnDisable and then OnEnable on its
        // components after it has been re-parented.
        goFocus.SetActive(false);
        goFocus.SetActive(true);

        // Deck-slot cells stop here, so they never move the scroll panel and never clear the new
        // badge.
        if (category == CATEGORY.my)
        {
            return;
        }

        //===================화면위치 보정
        float dy = 0.0f;
        Transform trCurrent = tran;

        //---기준 위치를 보정				
        for (int i = 0; i < 3; ++i)
        {
            dy += trCurrent.localPosition.y;
            trCurrent = trCurrent.parent;
        }
        //---상한선(고정치를 쓰면 좀 빠듯하니 살짝만 길게)
        fHeight = 16 - (dy - 225.0f);
        //---하한선(고정치를 쓰면 좀 빠듯하니 살짝만 길게)
        fMinHeight = fHeight - 279;

        //---스프링 효과 발동: 상한선
        if (trCurrent.localPosition.y > fHeight)
        {
            //---붙어있는 스프링이 있다면 이동 타겟만 변경 한다.
            SpringPanel sp = trCurrent.GetComponent<SpringPanel>();
            if (sp == null)
            {
                sp = trCurrent.gameObject.AddComponent<SpringPanel>();
            }
            sp.target = new Vector3(0, fHeight, 0);
            sp.enabled = true;
        }
        //---스프링 효과 발동: 하한선
        if (trCurrent.localPosition.y < fMinHeight)
        {
            SpringPanel sp = trCurrent.GetComponent<SpringPanel>();
            if (sp == null)
            {
                sp = trCurrent.gameObject.AddComponent<SpringPanel>();
            }
            sp.target = new Vector3(0, fMinHeight, 0);
            sp.enabled = true;
        }

        //###New카드 표시 제거
        if (MyUserData.instance.GetNewCardList().Contains(index))
        {
            MyUserData.instance.RemoveCard(index);
            Util.FindChildRecursive(gameObject, "Sprite_new").SetActive(false);
            LobbyGUIManager.Instance.UpdateNewCard_Dot();
        }

        return;
    }

    /// <summary>
    /// Unloads the popup through ObjectLoader and returns every widget to the base band of 0 to 99.
    /// </summary>
    public void SetFocusOff()
    {
        if (goFocus != null)
        {
            ObjectLoader.Instance.Unload(goFocus);
        }

        for (int i = 0; i < widgets.Length; i++)
        {
            widgets[i].depth %= 100;
        }
    }

    /// <summary>
    /// The detail popup receives the card's table index as a string.
    /// </summary>
    void OnClickInfo()
    {
        PageManager.Instance.OpenPage("Popup_Character_Detail", index.ToString());
    }

    /// <summary>
    /// Only owned cards forward the use request, passing the table index to LobbyGUIManager.
    /// </summary>
    void OnClickUse()
    {
        if (!isMyCard)
        {
            return;
        }

        LobbyGUIManager.Instance.OnClickCardUse(index);
    }

    /// <summary>
    /// Marks a list cell as placed in the deck. The Check overlay and half alpha are applied only
    /// when the cell has a Check child; the flag is set either way.
    /// </summary>
    public void SetInMyDeckOn()
    {
        isMyDeck = true;
        //그림자처리
        GameObject goCheck = Util.FindChildRecursive(gameObject, "Check");
        if (goCheck != null)
        {
            goCheck.SetActive(true);
            Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().alpha = 0.5f;
        }
    }

    /// <summary>
    /// Undoes SetInMyDeckOn: it clears the flag and, when a Check child exists, hides it and
    /// restores full alpha.
    /// </summary>
    public void SetInMyDeckOff()
    {
        isMyDeck = false;

        GameObject goCheck = Util.FindChildRecursive(gameObject, "Check");
        //그림자처리
        if (goCheck != null)
        {
            goCheck.SetActive(false);
            Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().alpha = 1.0f;
        }
    }
}
