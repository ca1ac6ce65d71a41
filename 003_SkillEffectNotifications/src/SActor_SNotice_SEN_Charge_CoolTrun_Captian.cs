/*
 * Shows a charge effect on a captain's character sprite in the UI. Start_Skill then passes caster,
 * cardidx and post_v to InGameManager, and CompleteSUBNotification ends the actor.
 */
using Protocol = DLL_Common.Protocol;
using UnityEngine;

public class SActor_SNotice_SEN_Charge_CoolTrun_Captian : SActor {
	Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Charge_CoolTrun_Captian notice;
	DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public override void SetSUBNotice(ref string _json)
    {
		notice = Newtonsoft.Json.JsonConvert.DeserializeObject<Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Charge_CoolTrun_Captian>( _json );
		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find( (DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == notice.efidx );

        PlaySUBActor();
    }

	protected override void PlaySUBActor()
    {	
		Transform transform;
		// The sprite is found by name in two steps: the "me" or "other" branch under the UI root,
		// then its "Sprite_Character" child. The caster's uid picks the branch.
		if ( notice.caster == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
		{
			transform = Util.FindChildRecursive( Util.FindChildRecursive( GameGUIManager.Instance.ui, "me" ), "Sprite_Character" ).transform;
		}
		else
		{
			transform = Util.FindChildRecursive( Util.FindChildRecursive( GameGUIManager.Instance.ui, "other" ), "Sprite_Character" ).transform;
		}

		Util.ShowSkillEffect( Start_Skill, skill.eft_script, transform, -1, CompleteSUBNotification );
    }

    protected override void Start_Skill()
    {
		// The card's new value comes from the notice as post_v; no value is computed here.
		InGameManager.Instance.SNotice_SEN_Charge_CoolTrun_Captian( notice.caster, notice.cardidx, notice.post_v );
		
		if("quake".Equals(skill.eft_script_quake))
		{
			GameGUIManager.Instance.Quake();
		}
	}
}
