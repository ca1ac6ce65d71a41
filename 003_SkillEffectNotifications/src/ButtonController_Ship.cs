/*
 * Configures a ship skill card button whose skill charges over turns. Init reads the ship card and
 * its level row, builds skillDesc from the matching skill effects, draws divider lines on the
 * yellow gauge and sets cool_max to the level's as_chargup. The Set_CoolTurn methods then fill the
 * yellow bar as cur over max and play a sound once it is full. Using the card asks InGameManager
 * to fire the ship skill, with or without a target sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DLL_Common;
using DLL_Common.Protocol.GameRoom.CommandRequests;
using DLL_Common.UserAssets;
using DLL_DataTables._CommonClasses;
using DLL_DataTables.UserAssets;
using DLL_DataTables._Manager;
using UnityEngine;

public class ButtonController_Ship : ButtonController {
	UISlider progress_y;
	UISlider progress_v;

	public override void Init (int _snum, DeckData.CardSlot _slot) {
		progress_y = Util.FindChildRecursive(gameObject, "Progress Bar_yellow").GetComponent<UISlider>();
		progress_v = Util.FindChildRecursive(gameObject, "Progress Bar_violet").GetComponent<UISlider>();

		base.Init(_snum, _slot);

		ShipCardDesc card_desc = ConfigData.theShipCardDataTable.card_list.Find (p => p.cidx == _slot.card_idx);
		ShipCardLevelStatDesc card_level = ConfigData.theShipCardDataTable.card_lvlist.Find (p => p.cidx == _slot.card_idx && p.lv == _slot.card_lv);
		skills = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll (p => p.sid == card_level.as_id);

		GameObject go = Util.FindChildRecursive(gameObject,"SKill_ship");
		Util.FindChildRecursive(gameObject, "Sprite_Character_empty").GetComponent<UISprite>().spriteName = card_desc.icon;
		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = card_desc.icon;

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
        string str = Util.GetCaption(card_desc.c_skill_name) + string.Format("(Lv{0})", _slot.card_lv);
        string desc = Util.sb.ToString();
        skillDesc = desc;

        Transform gageRoot = Util.FindChildRecursive(progress_y.transform, "Sprite_gageBg");

        float w = 0;

        // Splits an 80-unit gauge into as_chargup segments and places as_chargup - 1 divider
        // lines, starting at -40 and shifted 2 units right. For as_chargup 4, w = 20 and the lines
        // sit at x = -18, 2 and 22; for 1 or less, no lines are made.
        w = 80.0f / (float) card_level.as_chargup;

        for (int i = 1; i < card_level.as_chargup; i++) {
        	GameObject go_line = ObjectLoader.Instance.MakeGO("GAGE_LINE");
        	go_line.transform.parent = gageRoot;
        	go_line.transform.localScale = Vector3.one;
        	go_line.transform.localRotation = Quaternion.identity;
        	go_line.transform.localPosition = new Vector3(- 40.0f + w * i + 2, 0, 0);
        	// Toggling the object off and on makes Unity run its disable and enable callbacks
        	// again after it has been reparented.
        	go_line.SetActive(false);
        	go_line.SetActive(true);
        }
        
        this.cool_max = card_level.as_chargup;
		
		progress_y.value = 0;
		progress_v.value = 0;

		SetIconSkill(_slot.card_idx);
	}

	public override void UseCard() {
		InGameManager.Instance.UsingSkill_Ship(sid);
	}

	public override void UseTarget(int _seq) {
		InGameManager.Instance.UsingSkill_ShipTarget(sid, _seq);
	}

	public override void Set_Use(DelegateClose _dele = null) {
	}

	/// <summary>
	/// Stores both values and sets the bar to their ratio, e.g. 2 of 4 gives 0.5. A current value
	/// of 0 forces an empty bar, and reaching or passing the maximum plays EF_36 on every such
	/// call.
	/// </summary>
	public override void Set_CoolTurn(int _cur, int _max) {
        cool_cur = _cur;
        cool_max = _max;
		progress_y.value = (float) cool_cur / (float) cool_max;

		if (_cur == 0) {
			progress_y.value = 0;
		}

        if (cool_cur >= cool_max)
        {
            SoundManager.Instance.PlayEffect_ID("EF_36");
        }
	}

	/// <summary>
	/// Same as the two-argument overload but keeps the cool_max set by Init or by a previous call.
	/// </summary>
	public override void Set_CoolTurn(int _cur) {
        cool_cur = _cur;
        progress_y.value = (float) cool_cur / (float) cool_max;

		if (_cur == 0) {
			progress_y.value = 0;
		}

        if (cool_cur >= cool_max)
        {
            SoundManager.Instance.PlayEffect_ID("EF_36");
        }
	}

	public override void Set_CoolTurnMax() {
        cool_cur = cool_max;
        progress_y.value = 1f;
        SoundManager.Instance.PlayEffect_ID("EF_36");
	}

	public override void Set_CoolTurnInit() {
        // Resets the count to -1, one below an empty charge of 0, and empties the bar without
        // playing a sound.
        cool_cur = -1;
        progress_y.value = 0;
    }
}
