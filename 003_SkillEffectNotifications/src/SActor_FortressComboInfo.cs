/*
 * Plays a fortress combo notice on its tile. SetSUBNotice parses the JSON and starts play. The
 * combo is then applied either at once or after a tier effect, with Fortress_Combo as the apply
 * step and CompleteSUBNotification ending the actor.
 */
using DLL_Common;
using Protocol = DLL_Common.Protocol;
using UnityEngine;

public class SActor_FortressComboInfo : SActor {
	Protocol.GameRoom.FortressComboInfo notice;

	public override void SetSUBNotice ( ref string _json )
	{
		notice = Newtonsoft.Json.JsonConvert.DeserializeObject<Protocol.GameRoom.FortressComboInfo>( _json );

		PlaySUBActor();
	}

	protected override void PlaySUBActor()
	{
		TileController tile = TileManager.Instance.GetTileController( notice.idx );

		// If the tile already holds this combo or a higher one (for example tile 3, notice 3), the
		// combo is applied and the actor ends with no effect.
		if ( tile.combo >= notice.combo )
		{
			Start_Skill();

		    CompleteSUBNotification();
			
			return;
		}

        string eff = string.Empty;
		// Tiers are combo 2 for 01, 3 or 4 for 02, and 5 or more for 03. A combo of 1 or less
		// leaves eff as string.Empty.
		if( notice.combo > 1 && notice.combo < 3 )
		{
			eff = "FX_ingame_combo_01";
		}
		else if( notice.combo >=3 && notice.combo < 5 )
		{
			eff = "FX_ingame_combo_02";
		}
		else if( notice.combo >= 5 )
		{
			eff = "FX_ingame_combo_03";
		}

		Util.ShowSkillEffect( Start_Skill, eff, tile.transform, 9, CompleteSUBNotification );
	}

	protected override void Start_Skill()
	{
		InGameManager.Instance.Fortress_Combo(notice.owner, notice.idx, notice.combo, notice.combostat);
	}
}
