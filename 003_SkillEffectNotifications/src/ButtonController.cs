/*
 * Drives one in-game skill card button through idle, selected and used states by playing Animator
 * layers, toggling its collider and sprites, and showing the skill range through GameGUIManager.
 * Init wires the click handler and the localized use sprite, and subclasses fill skills, skillDesc
 * and the cooldown fields that CheckSkill reads. A first click selects the card and shows its
 * range. A second click, or Click_Target on a tile, hands off to the subclass UseCard or UseTarget
 * and then cancels every button. Layer 0 carries the select animations, layer 1 the usable,
 * disabled or used look, and layer 2 the selected-idle overlay, while the "able" bool records
 * whether the card is currently usable.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using DLL_Common.UserAssets;
using DLL_DataTables.UserAssets;
using DLL_DataTables.InGames;
using DLL_Common;
using DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;
using DLL_DataTables;
using SystemLanguage = DLL_Common.Enums.SystemLanguage;


public class ButtonController : MonoBehaviour
{
    public int slot;			//슬롯에서의 위치.
    public int level;			//카드 레벨.
    public int cidx;			//카드 인덱스
    protected long sid;			//스킬ID(long서버와맞춤)
    public RewardType type;		//카드 타입.
    public STATE_BT state;		//버튼상태.
    protected Animator anim;
    private UIButton bt;
    /// <summary>
    /// Effect rows for the card's skill; nothing here fills it, and CheckSkill returns false while
    /// it is null.
    /// </summary>
    protected List<CardSkillEffectDesc> skills;
    private GameObject goUseSprite;
    /// <summary>
    /// Description panel under the GUI root rather than under this button, so every button finds
    /// and toggles the same object by name.
    /// </summary>
    private GameObject goSkillAll;
    protected string skillDesc;
    /// <summary>
    /// Cooldown progress: CheckSkill treats the card as ready only once cool_cur reaches cool_max,
    /// so with both left at zero by Init the card is ready at once.
    /// </summary>
    public int cool_cur;
    public int cool_max;

    private BoxCollider collider;

    public Transform model;

	/// <summary>
	/// When false, CheckSkill reports no usable target whatever the cooldown or state.
	/// </summary>
	public bool turn_skill = true;

    /// <summary>
    /// used is sticky: Set_Idle, Set_SIdle and End_Cancel return early on it, and only
    /// SetCardState(false) brings a card back to idle.
    /// </summary>
    public enum STATE_BT
    {
        idle,
        select,
        used,
    }

    /// <summary>
    /// Resets the cooldown to 0/0 and copies the card identity from the deck slot before any
    /// lookups use it.
    /// </summary>
    public virtual void Init(int _snum, DeckData.CardSlot _slot)
    {
        cool_cur = 0;
        cool_max = 0;
        slot = _snum;
        level = _slot.card_lv;
        cidx = _slot.card_idx;
        sid = _slot.card_sid;
        anim = this.gameObject.GetComponentInChildren<Animator>();
        bt = this.gameObject.GetComponentInChildren<UIButton>();

        // The handler list is cleared first so that calling Init again does not stack duplicate
        // OnClickCard handlers; the delegate finds OnClickCard by its name.
        EventDelegate dele = new EventDelegate(this, "OnClickCard");
        bt.onClick.Clear();
        bt.onClick.Add(dele);

        // Hidden here so the shared description panel starts closed; Set_Select shows it.
        goSkillAll = Util.FindChildRecursive(GameGUIManager.Instance.ui, "SKill_All");
        goSkillAll.SetActive(false);

        collider = Util.FindChildRecursive(this.gameObject, "button").GetComponent<BoxCollider>();
        goUseSprite = Util.FindChildRecursive(this.gameObject, "Sprite_Btn_Use");

        // Picks the localized use sprite; Phillipine and any unlisted language fall back to the
        // English one. The chosen name is applied as a sprite name on Sprite_Use, not used to find
        // an object.
        string textObjectName = "Text_Btn_Use_Eng";
        switch (MonoSingleton<MyUserData>.instance.language)
        {
            case SystemLanguage.Korean:         textObjectName = "Text_Btn_Use_Kor"; break;
            case SystemLanguage.English:        textObjectName = "Text_Btn_Use_Eng"; break;
            case SystemLanguage.Portuguese:     textObjectName = "Text_Btn_Use_Por"; break;
            case SystemLanguage.Spanish:        textObjectName = "Text_Btn_Use_Spa"; break;
            case SystemLanguage.German:         textObjectName = "Text_Btn_Use_Ger"; break;
            case SystemLanguage.French:         textObjectName = "Text_Btn_Use_Fra"; break;
            case SystemLanguage.Russian:        textObjectName = "Text_Btn_Use_Rus"; break;
            case SystemLanguage.ChineseSimplified:      textObjectName = "Text_Btn_Use_ChaCN"; break;
            case SystemLanguage.ChineseTraditional:     textObjectName = "Text_Btn_Use_ChaTW"; break;
            case SystemLanguage.Indonesian:      textObjectName = "Text_Btn_Use_Ind"; break;
            case SystemLanguage.Vietnamese:        textObjectName = "Text_Btn_Use_Vie"; break;
            case SystemLanguage.Thai:           textObjectName = "Text_Btn_Use_Tha"; break;
            case SystemLanguage.Japanese:       textObjectName = "Text_Btn_Use_Jpn"; break;
            case SystemLanguage.Phillipine:     textObjectName = "Text_Btn_Use_Eng"; break;
            default:                            textObjectName = "Text_Btn_Use_Eng"; break;
        }
        Util.FindChildRecursive(this.gameObject, "Sprite_Use").GetComponent<UISprite>().spriteName = textObjectName;
    }

    /// <summary>
    /// 레벨에 해당하는 스킬아이콘 재설정.
    /// </summary>
    protected void ChangeIconSkill(int _cidx, int _level, long _sid)
    {
        // The new identity is stored before the lookups, so later calls that read cidx, level or
        // sid act on the replacement card.
        cidx = _cidx;
        level = _level;
        sid = _sid;
        // A result of -1 means no skill for this level, so the first branch falls back to the
        // card's level-1 skill id; both branches then search all three effect tables in the same
        // way.
        int skill_id = Util.GetCardSkill_ID_Level(_cidx, _level);
        List<CardSkillEffectDesc> skill1 = new List<CardSkillEffectDesc>();
        List<CardSkillEffectDesc> skill2 = new List<CardSkillEffectDesc>();
        List<CardSkillEffectDesc> skill3 = new List<CardSkillEffectDesc>();
        List<CardSkillEffectDesc> slist = null;
        if (skill_id == -1) //스킬ID가 없다면 1레벨 스킬을 보여준다.
        {
            skill_id = Util.GetCardLv1Skill_ID(_cidx);
            skill1 = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
            skill2 = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
            skill3 = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
        }
        else
        {
            skill1 = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
            skill2 = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
            skill3 = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
        }

        // Later tables win: if the id matches rows in several tables, crew overrides ship, which
        // overrides captain, for both type and the icon list. With no match at all, type is left
        // unchanged and nothing is redrawn.
        if (skill1.Count > 0)
        {
            type = RewardType.CARD_CAPTAIN;
            slist = skill1;
        }
        if (skill2.Count > 0)
        {
            type = RewardType.CARD_SHIP;
            slist = skill2;
        }
        if (skill3.Count > 0)
        {
            type = RewardType.CARD_CREW;
            slist = skill3;
        }

        if (slist == null) return;

        Transform parent = Util.FindChildRecursive(this.gameObject.transform, "Skill_Icon");
        if (parent == null) return;

        // Every icon is blanked with the "-" sprite first, so icons from a previous skill do not
        // linger in unused slots.
        for (int i = 0; i < parent.childCount; i++)
        {
            parent.GetChild(i).GetComponent<UISprite>().spriteName = "-";
        }
        int j = 0;
        foreach (var item in slist)
        {
            // The index clamps at the last icon slot, so extra effects keep overwriting it; with 3
            // slots and 5 effects, slot 2 ends up showing the fifth effect's icon.
            if (j > parent.childCount - 1) j = parent.childCount - 1;
            parent.GetChild(j).GetComponent<UISprite>().spriteName = item.icon1;
            j++;
        }
    }

    /// <summary>
    /// Same lookup and icon fill as ChangeIconSkill, but the id comes from the card's current skill
    /// and the stored cidx, level and sid are left as they are.
    /// </summary>
    protected void SetIconSkill(int _cidx)
    {
        int skill_id = Util.GetCardCurSkill_ID(_cidx);
        List<CardSkillEffectDesc> skill1 = new List<CardSkillEffectDesc>();
        List<CardSkillEffectDesc> skill2 = new List<CardSkillEffectDesc>();
        List<CardSkillEffectDesc> skill3 = new List<CardSkillEffectDesc>();
        List<CardSkillEffectDesc> slist = null;
        if (skill_id == -1) //스킬ID가 없다면 1레벨 스킬을 보여준다.
        {
            skill_id = Util.GetCardLv1Skill_ID(_cidx);
            skill1 = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
            skill2 = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
            skill3 = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
        }
        else
        {
            skill1 = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
            skill2 = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
            skill3 = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
        }

        if (skill1.Count > 0)
        {
            type = RewardType.CARD_CAPTAIN;
            slist = skill1;
        }
        if (skill2.Count > 0)
        {
            type = RewardType.CARD_SHIP;
            slist = skill2;
        }
        if (skill3.Count > 0)
        {
            type = RewardType.CARD_CREW;
            slist = skill3;
        }

        if (slist == null) return;

        Transform parent = Util.FindChildRecursive(this.gameObject.transform, "Skill_Icon");
        if (parent == null) return;

        for (int i = 0; i < parent.childCount; i++)
        {
            parent.GetChild(i).GetComponent<UISprite>().spriteName = "-";
        }
        int j = 0;
        foreach (var item in slist)
        {
            if (j > parent.childCount - 1) j = parent.childCount - 1;
            parent.GetChild(j).GetComponent<UISprite>().spriteName = item.icon1;
            j++;
        }
    }

    public virtual void OnClickCard()
    {
        // While buttons are locked, clicks are ignored and the state is left unchanged.
        if (GameGUIManager.Instance.IsLockButtons()) return;
        
        if (state == STATE_BT.select) //현재 선택상태였다면 스킬 사용하기.
        {
            if (MonoSingleton<WebSocketGameManager>.instance.IsMyTurn()){
                this.UseCard();
            }else{
                // Out of turn the card is not used; a response object is built locally, and only
                // its rt value reaches OnCanNotUseSkill.
                CommonErrorResponse pktt = new CommonErrorResponse ();
                pktt.reqn = 0;
			    pktt.emsg = null;
			    pktt.rt = 7;
                InGameManager.Instance.OnCanNotUseSkill (pktt.rt);
            }
            // Whether or not the card was used, the range display is cleared and all buttons are
            // cancelled afterwards.
            GameGUIManager.Instance.SetSkillRangeOff();
            GameGUIManager.Instance.AllButtonCancle();
        }
        else
        {
            Set_Select();
        }
    }

    /// <summary>
    /// Leaves selection and, if the card is still usable and not used, restores the turn hints.
    /// "able" is read only once the Animator is initialized, so one that is not ready yet counts as
    /// unusable.
    /// </summary>
    public virtual void Set_Cancel()
    {
        if (state == STATE_BT.select)
        {
            state = STATE_BT.idle;
            anim.Play("Captain_skill_btn_selcet_cancel", 0, 0f);
            anim.Play("Captain_skill_btn_selcet_disable_idle", 2, 0f);
            SoundManager.Instance.PlayEffect_ID("EF_39", false, false);
        }
        bool b = false;
        if (anim.isInitialized)
            b = anim.GetBool("able");
        if (b && state != STATE_BT.used)
        {
            // Crew cards also turn the deck guide talk for this slot back on.
            if (type == RewardType.CARD_CREW) {
                GameGUIManager.Instance.buttonManager.GuideDeckTalk_On(slot);
            }
            GameGUIManager.Instance.ShowSkillTime_NoSound();
        }
        goSkillAll.SetActive(false);
        GameGUIManager.Instance.SetSkillRangeOff();
    }

    /// <summary>
    /// Marks the card usable: layer 1 plays the able start, "able" is set true and the turn timer
    /// reappears. A card that was selected first plays the cancel animation on layer 0.
    /// </summary>
    public virtual void Set_Idle()
    {
        if (state == STATE_BT.used) return;
        if (state == STATE_BT.select)
        {
            anim.Play("Captain_skill_btn_selcet_cancel", 0, 0f);
        }
        state = STATE_BT.idle;
        anim.Play("Captain_skill_btn_use_able_start", 1, 0f);
        anim.SetBool("able", true);
        anim.Play("Captain_skill_btn_selcet_disable_idle", 2, 0f);
        if (type == RewardType.CARD_CREW) {
                GameGUIManager.Instance.buttonManager.GuideDeckTalk_On(slot);
        }
        GameGUIManager.Instance.ShowSkillTime_NoSound();
    }

    /// <summary>
    /// Same as Set_Idle but marks the card unusable by setting "able" false, and shows neither the
    /// guide talk nor the timer.
    /// </summary>
    public virtual void Set_SIdle()
    {
        if (state == STATE_BT.used) return;
        if (state == STATE_BT.select)
        {
            anim.Play("Captain_skill_btn_selcet_cancel", 0, 0f);
        }
        state = STATE_BT.idle;
        anim.Play("Captain_skill_btn_use_disable", 1, 0f);
        anim.SetBool("able", false);
        anim.Play("Captain_skill_btn_selcet_disable_idle", 2, 0f);
    }

    /// <summary>
    /// Disabling the collider blocks further clicks. The skill page opens with cidx as its
    /// parameter and then receives the card level through PlaySkillCharacter_Me, with no error if
    /// nothing handles that message.
    /// </summary>
    public virtual void Set_Use(DelegateClose _dele = null)
    {
        collider.enabled = false;
        state = STATE_BT.used;
        anim.Play("Captain_skill_btn_used", 1, 0f);
        
        PageManager.Instance.OpenPageParam<int>("Ingame_Character_Skill", cidx, _dele);
        PageManager.Instance.GetPageGameObject("Ingame_Character_Skill").SendMessage("PlaySkillCharacter_Me", level, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// Restores the state without transitions: a normalized time of 1 starts each animation at its
    /// end, so the button snaps to the final idle or used pose.
    /// </summary>
    public virtual void SetCardState(bool _used)
    {
        if (!_used)
        {
            collider.enabled = true;
            state = STATE_BT.idle;
            anim.Play("Captain_skill_btn_selcet_cancel", 0, 1f);
            anim.Play("Captain_skill_btn_selcet_disable_idle", 2, 1f);
        }
        else
        {
            collider.enabled = false;
            state = STATE_BT.used;
            anim.Play("Captain_skill_btn_used", 1, 1f);
        }
    }

    /// <summary>
    /// Empty hooks here; the captain subclass overrides them to send the skill request.
    /// </summary>
    public virtual void UseCard()
    {
    }
    public virtual void UseTarget(int _seq)
    {
    }

    /// <summary>
    /// Selection is entered even when "able" is false; in that case only the use sprite and the
    /// layer 2 overlay differ. The button manager is told which card was clicked, the range is
    /// drawn from skills, and the shared panel shows skillDesc.
    /// </summary>
    public virtual void Set_Select()
    {
        state = STATE_BT.select;
        anim.Play("Captain_skill_btn_selcet", 0, 0f);
        if (anim.GetBool("able"))
        {
            anim.Play("Captain_skill_btn_selcet_idle", 2, 0f);
            goUseSprite.SetActive(true);
        }
        else
        {
            anim.Play("Captain_skill_btn_selcet_disable_idle", 2, 0f);
            goUseSprite.SetActive(false);
        }
        SoundManager.Instance.PlayEffect_ID("EF_110", false, false);
        GameGUIManager.Instance.buttonManager.ClickCard(this);
        // Buttons on layer 10 use the tutorial range display instead of the normal one.
        if (this.gameObject.layer == 10)
        {
            GameGUIManager.Instance.SetSkillRange_Tutorial(ref skills);
        }
        else
        {
            GameGUIManager.Instance.SetSkillRange(ref skills);
        }
        goSkillAll.SetActive(true);
        goSkillAll.transform.GetChild(0).GetComponent<UILabel>().text = skillDesc;
        GameGUIManager.Instance.buttonManager.GuideDeckTalk_Off() ;
        GameGUIManager.Instance.HideSkillTime_NoSound();
    }

    /// <summary>
    /// Replays the unselected look for a card that is neither selected nor used, choosing layer 1's
    /// able or disabled animation from the "able" bool.
    /// </summary>
    public virtual void End_Cancel()
    {
        if (state == STATE_BT.select) return;
        if (state == STATE_BT.used) return;

        anim.Play("Captain_skill_btn_selcet_cancel", 0, 0f);
        anim.Play("Captain_skill_btn_selcet_disable_idle", 2, 0f);
        if (anim.GetBool("able"))
        {
            anim.Play("Captain_skill_btn_use_able_start", 1, 0f);
        }
        else
        {
            if (cidx == 2005) Debug.Log(state);
            anim.Play("Captain_skill_btn_use_disable", 1, 0f);
        }
    }
    /// <summary>
    /// Hands this button to the button manager's End_Cancel.
    /// </summary>
    private void OnCompleteSkillCancel()
    {
        GameGUIManager.Instance.buttonManager.End_Cancel(this);
    }

    /// <summary>
    /// A tap on a tile counts only while this card is selected; the tile sequence goes to
    /// UseTarget, and then the range and every button are cancelled, as after a second click.
    /// </summary>
    public virtual void Click_Target(int _seq)
    {
        if (GameGUIManager.Instance.IsLockButtons()) return;

        if (state != STATE_BT.select) return;

        UseTarget(_seq);
        
        GameGUIManager.Instance.SetSkillRangeOff();
        GameGUIManager.Instance.AllButtonCancle();
    }

    /// <summary>
    /// Cooldown hooks are empty here, so a button without overrides keeps the cool_cur and cool_max
    /// values set by Init.
    /// </summary>
    public virtual void Set_CoolTurn(int _cur, int _max)
    {
    }

    public virtual void Set_CoolTurn(int _cur)
    {
    }
    public virtual void Set_CoolTurnMax()
    {
    }
    public virtual void Set_CoolTurnInit()
    {
    }

    /// <summary>
    /// 타일에 맞는 타겟을 찾을수 있는지 찾기.
    /// </summary>
    public bool CheckSkill()
    {

		// The checks run in this order: turn flag, loaded skills, cooldown, then used state. Any
		// failure returns false before the tiles are examined.
		if (turn_skill ==false) return false;

        if (skills == null) return false;

        if (cool_cur < cool_max) { 
            return false;
        }
        if(state ==STATE_BT.used ) return false;

        bool canskill = false;

        // rng is the bitwise union of every effect's range mask, so each effect is tested against
        // the combined range rather than only its own.
        int tile_count = TileManager.Instance.GetTileCount();
        int rng = 0;
        foreach (CardSkillEffectDesc item in skills)
        {
            rng |= Util.CalculateRange(item.rangetype, item.rangeinfo);
        }
        foreach (var item in skills)
        {
            // Each effect's trimmed eftype names a rule whose target type, team and skill type
            // select the candidate tile sequences; the first effect with a candidate inside the
            // range makes the skill usable.
            string skill_type = item.eftype.Trim();
            SkillEffectRuleDesc effect = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => p.effectname.Equals(skill_type));

            canskill = CheckTarget(GameGUIManager.Instance.GetSelect(effect.targettype, effect.teamspec, effect.skilltype), tile_count, rng);
            if (canskill) break;
        }

        return canskill;
    }

    /// <summary>
    /// Each set bit in range is an offset from my captain's tile, with bit 15 meaning offset zero;
    /// for example, bit 13 from seq 5 gives seq 3.
    /// </summary>
    private bool CheckTarget(List<int> skill, int _maxTilesCount, int range)
    {
        bool _canskill = false;
        for (int bit = 0; bit < 32; bit++)
        {
            if (0 < (range & (1 << bit)))
            {
                int tarseq = GameGUIManager.Instance.GetSeqCaptinMe() + (bit - 15);
                // Sequences wrap around the board. With 20 tiles, seq 1 with bit 13 gives -1,
                // which becomes 18; any value above 18 drops by 19, so seq 18 with bit 17 gives
                // 20, which becomes 1.
                if (tarseq < 0)
                {
                    tarseq = _maxTilesCount- 1 + tarseq;
                }
                if (tarseq > (_maxTilesCount- 1) - 1)
                {
                    tarseq = tarseq - (_maxTilesCount- 1);
                }

				// Out of turn no sequence is matched, so CheckTarget returns false.
				if (MonoSingleton<WebSocketGameManager>.instance.IsMyTurn()){
					foreach (var item_sequence in skill)
					{
						if (item_sequence == tarseq)
						{
							_canskill = true;
							break;
						}
					}
				}
            }
        }

        return _canskill;
    }

    /// <summary>
    /// Swaps in a new card: icons and type are redrawn for the new id and level, the card is forced
    /// usable, and SetCardState(false) snaps it to idle even if it had been used.
    /// </summary>
    public virtual void ChangeCard(int _cidx, int _level, long _sid)
    {
        ChangeIconSkill(_cidx, _level, _sid);
        anim.SetBool("able", true);
        anim.Play("Captain_skill_btn_use_disable", 1, 0f);
        SetCardState(false);
        SoundManager.Instance.PlayEffect_ID("EF_1083", false, false);
    }



}
