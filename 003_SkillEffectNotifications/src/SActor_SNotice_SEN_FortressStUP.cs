/*
 * Plays a fortress-stat notice on tile fort. The rule's base script is shown there, then
 * Start_Skill forwards caster, fort and st to InGameManager; no quake check is made.
 */
using Protocol = DLL_Common.Protocol;
using UnityEngine;

public class SActor_SNotice_SEN_FortressStUP : SActor {
	Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_FortressStUP notice;
	DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public override void SetSUBNotice(ref string _json)
    {
		notice = Newtonsoft.Json.JsonConvert.DeserializeObject<Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_FortressStUP>( _json );
		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find( (DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == notice.efidx );

        PlaySUBActor();
    }

	protected override void PlaySUBActor()
    {	
		Transform transform = null;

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
		// This runs through the callback given to ShowSkillEffect, not directly from PlaySUBActor.
		InGameManager.Instance.SNotice_SEN_FortressStUP( notice.caster, notice.fort, notice.st );
	}
}
