/*
 * Configures a crew skill card button from the data tables. Init takes the card index and level
 * from the deck slot, and ChangeCard takes them as arguments, but both run the same steps. They
 * find the card row by cidx, put its icon on both character sprites and pick the normal or
 * four-star frame set by grade. They then find the level row for that cidx and level, and build
 * skillDesc from every skill effect row whose sid equals that row's as_id. The cool-turn overrides
 * are empty, so a crew button shows no charge progress, and using it simply asks InGameManager to
 * fire the crew skill.
 */
using System.Collections.Generic;
using System.Linq;
using DLL_Common;
using DLL_Common.Protocol.GameRoom.CommandRequests;
using DLL_Common.UserAssets;
using DLL_DataTables.UserAssets;
using DLL_DataTables._Manager;
using UnityEngine;

public class ButtonController_Crew : ButtonController {
	/// <summary>
	/// Re-skins an existing button for a different card or level after base.ChangeCard has run; if
	/// no card row matches _cidx, it returns early and leaves the visuals untouched.
	/// </summary>
	public override void ChangeCard (int _cidx, int _level, long _sid) {
		base.ChangeCard(_cidx, _level, _sid);
        CrewCardDesc card_desc = ConfigData.theCrewCardDataTable.card_list.Find (p => p.cidx == _cidx);
        if (card_desc == null) return;

        int grade = card_desc.grade;

        Util.FindChildRecursive(gameObject, "Sprite_Character_empty").GetComponent<UISprite>().spriteName = card_desc.icon;
        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = card_desc.icon;

        string frame = string.Empty;
        string disable_frame = string.Empty;
        string click_frame = string.Empty;
        string dis_bg = string.Empty;
        // Grades 1 to 3 use the plain frame set and the normal idle effect. Grade 4 or higher,
        // e.g. grade 5, uses the 4star sprites and switches on the legend idle effect instead, so
        // exactly one of the two idle effects is active.
        if (grade < 4) {
            frame = "Frame_Character";
            disable_frame = "Frame_Character_dis";
            click_frame = "Frame_Character_w";
            dis_bg = "Frame_Character_dis";
            Util.FindChildRecursive(gameObject, "FX_skill_card_able_idle").SetActive(true);
            Util.FindChildRecursive(gameObject, "FX_skill_card_able_idle_legend").SetActive(false);
        }
        else {
            frame = "Frame_Character_4star01";
            disable_frame = "Frame_Character_4star_dis";
            click_frame = "Frame_Character_4star_w";
            dis_bg = "Frame_Character_4star_dis";
            Util.FindChildRecursive(gameObject, "FX_skill_card_able_idle").SetActive(false);
            Util.FindChildRecursive(gameObject, "FX_skill_card_able_idle_legend").SetActive(true);
        }
        Util.FindChildRecursive(gameObject, "Sprite_Frame").GetComponent<UISprite>().spriteName = frame;
        Util.FindChildRecursive(gameObject, "dis_Frame").GetComponent<UISprite>().spriteName = disable_frame;
        // The empty-slot frame reuses the regular frame name, and the empty background reuses the
        // disabled frame name.
        Util.FindChildRecursive(gameObject, "empty").GetComponent<UISprite>().spriteName = frame;
        Util.FindChildRecursive(gameObject, "Sprite_Click_Glow").GetComponent<UISprite>().spriteName = click_frame;
        Util.FindChildRecursive(gameObject, "Sprite_Bg_empty").GetComponent<UISprite>().spriteName = dis_bg;
        int idx = _cidx;
        int lv = _level;
        // Level rows are keyed by card index and level together; the as_id of the matching row is
        // the skill set id that links to the skill effect table.
        CrewCardLevelStatDesc level = ConfigData.theCrewCardDataTable.card_lvlist.Find (p => p.cidx == idx && p.clv == lv);
        int sid = level.as_id;
        this.skills = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll (p => p.sid == sid);
        // Util.sb is a shared builder, so it is emptied before appending. Each effect's localized
        // caption is formatted with ev1 to ev5 and appended with no separator; e.g. a caption
        // "{0}%" with ev1 = 10 adds "10%".
        Util.sb.Remove(0, Util.sb.Length);
        foreach (CardSkillEffectDesc data in this.skills) {
            Util.sb.Append(string.Format(Util.GetCaption(data.c_ingame_skill_desc), new object[]{
                data.ev1,
                data.ev2,
                data.ev3,
                data.ev4,
                data.ev5
            }));
        }
        string str = Util.GetCaption(card_desc.c_skill_name) + string.Format("(Lv{0})", lv);
        string desc = Util.sb.ToString();
        this.skillDesc = desc;
        SetIconSkill(_cidx);
    }

	public override void Init (int _snum, DeckData.CardSlot _slot) {
		base.Init(_snum, _slot);

		// Caches the character sprite transform as the button's model before any table lookup, so
		// it is set even when the card row is missing.
		model = Util.FindChildRecursive(gameObject, "Sprite_Character").transform;

        int grade = 1;
        CrewCardDesc card_desc = ConfigData.theCrewCardDataTable.card_list.Find (p => p.cidx == _slot.card_idx);
        // An unknown card index leaves the button as base.Init left it, as ChangeCard does.
        if (card_desc == null) return;
        grade = card_desc.grade;
        
        Util.FindChildRecursive(gameObject, "Sprite_Character_empty").GetComponent<UISprite>().spriteName = card_desc.icon;
        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = card_desc.icon;

        string frame = string.Empty;
        string disable_frame = string.Empty;
        string click_frame = string.Empty;
        string dis_bg = string.Empty;
        if (grade < 4) {
            frame = "Frame_Character";
            disable_frame = "Frame_Character_dis";
            click_frame = "Frame_Character_w";
            dis_bg = "Frame_Character_dis";
            Util.FindChildRecursive(gameObject, "FX_skill_card_able_idle").SetActive(true);
            Util.FindChildRecursive(gameObject, "FX_skill_card_able_idle_legend").SetActive(false);
        }
        else {
            frame = "Frame_Character_4star01";
            disable_frame = "Frame_Character_4star_dis";
            click_frame = "Frame_Character_4star_w";
            dis_bg = "Frame_Character_4star_dis";
            Util.FindChildRecursive(gameObject, "FX_skill_card_able_idle").SetActive(false);
            Util.FindChildRecursive(gameObject, "FX_skill_card_able_idle_legend").SetActive(true);
        }
        Util.FindChildRecursive(gameObject, "Sprite_Frame").GetComponent<UISprite>().spriteName = frame;
        Util.FindChildRecursive(gameObject, "dis_Frame").GetComponent<UISprite>().spriteName = disable_frame;
        Util.FindChildRecursive(gameObject, "empty").GetComponent<UISprite>().spriteName = frame;
        Util.FindChildRecursive(gameObject, "Sprite_Click_Glow").GetComponent<UISprite>().spriteName = click_frame;
        Util.FindChildRecursive(gameObject, "Sprite_Bg_empty").GetComponent<UISprite>().spriteName = dis_bg;

        // Same lookup chain as ChangeCard, with the index and level read from the slot instead of
        // passed in.
        int idx = _slot.card_idx;
        int lv = _slot.card_lv;
        CrewCardLevelStatDesc level = ConfigData.theCrewCardDataTable.card_lvlist.Find (p => p.cidx == idx && p.clv == lv);
        int sid = level.as_id;

        skills = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll (p => p.sid == sid);
        Util.sb.Remove(0, Util.sb.Length);
		foreach (CardSkillEffectDesc data in skills) {
            Util.sb.Append(string.Format(Util.GetCaption(data.c_ingame_skill_desc), new object[]{
                data.ev1,
                data.ev2,
                data.ev3,
                data.ev4,
                data.ev5
            }));
        }
        string str = Util.GetCaption(card_desc.c_skill_name) + string.Format("(Lv{0})", lv);
        string desc = Util.sb.ToString();
        skillDesc = desc;

        SetIconSkill(_slot.card_idx);
    }

    /// <summary>
    /// Passes the button's sid member to InGameManager; it is a different variable from the local
    /// sid computed from as_id in Init or ChangeCard.
    /// </summary>
    public override void UseCard() {
        var inGameManager = InGameManager.Instance;
        inGameManager.UsingSkill_Crew(sid);
    }

    /// <summary>
    /// Crew skills take no target, so the sequence number is ignored and the call goes through
    /// UseCard.
    /// </summary>
    public override void UseTarget(int _seq) {
        UseCard();
    }

    /// <summary>
    /// Crew buttons track no charge, so all four cool-turn overrides do nothing.
    /// </summary>
    public override void Set_CoolTurn(int _cur, int _max) {

    }

    public override void Set_CoolTurn(int _cur) {

    }

    public override void Set_CoolTurnMax() {

    }

    public override void Set_CoolTurnInit() {  

    }
}
