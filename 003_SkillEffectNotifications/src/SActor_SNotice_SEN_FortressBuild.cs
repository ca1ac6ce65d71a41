/*
 * Builds a fortress on a tile. A caster-dependent effect is shown on the tile, and Start_Skill
 * then asks InGameManager.SetBuild to build it for owner at level lv.
 */
using Protocol = DLL_Common.Protocol;
using UnityEngine;

public class SActor_SNotice_SEN_FortressBuild : SActor {
	Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_FortressBuild notice;
	DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public override void SetSUBNotice(ref string _json)
    {
		notice = Newtonsoft.Json.JsonConvert.DeserializeObject<Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_FortressBuild>( _json );
		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find( (DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == notice.efidx );

        PlaySUBActor();
    }

	protected override void PlaySUBActor()
    {	
		Transform transform = null;

		TileController tile = TileManager.Instance.GetTileController( notice.fort );
		transform = tile.transform;
		
		string eff;
		// When the local player cast it, the base script plays; when the opponent cast it, the sub
		// script plays.
		if ( notice.caster == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
		{
			eff = skill.eft_script;
		}
		else
		{
			eff = skill.eft_script_sub;
		}
		
		// No completion callback is passed here. CompleteSUBNotification goes to SetBuild in
		// Start_Skill instead, so the actor ends only when that callback is invoked.
		Util.ShowSkillEffect( Start_Skill, 
			eff, 
			transform, 
			55, 
			null );
    }

    protected override void Start_Skill()
    {
		InGameManager.Instance.SetBuild( notice.owner, notice.fort, notice.lv, new CompleteSubNotification( CompleteSUBNotification));
		
		if("quake".Equals(skill.eft_script_quake))
		{
			GameGUIManager.Instance.Quake();
		}
	}
}
