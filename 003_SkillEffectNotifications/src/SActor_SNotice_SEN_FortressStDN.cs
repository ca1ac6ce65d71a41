/*
 * Plays a fortress-stat notice on tile fort. The rule's base script is shown on that tile, and
 * Start_Skill passes caster, fort and st to InGameManager before an optional screen shake.
 */
using Protocol = DLL_Common.Protocol;
using UnityEngine;

public class SActor_SNotice_SEN_FortressStDN : SActor {
	Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_FortressStDN notice;
	DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public override void SetSUBNotice(ref string _json)
    {
		notice = Newtonsoft.Json.JsonConvert.DeserializeObject<Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_FortressStDN>( _json );
		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find( (DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == notice.efidx );

        PlaySUBActor();
    }

	protected override void PlaySUBActor()
    {	
		Transform transform = null;

		// fort is used as the tile index, and a tile must exist for it because tile.transform is
		// read directly.
		TileController tile = TileManager.Instance.GetTileController( notice.fort );
		transform = tile.transform;
		
		Util.ShowSkillEffect( Start_Skill, 
			skill.eft_script, 
			transform, 
			55, 
			CompleteSUBNotification );	
    }

    protected override void Start_Skill()
    {
		// st is forwarded as received from the notice.
		InGameManager.Instance.SNotice_SEN_FortressStDN( notice.caster, notice.fort, notice.st );
		
		if("quake".Equals(skill.eft_script_quake))
		{
			GameGUIManager.Instance.Quake();
		}
	}
}
