/*
 * Resolves an earlier move-dice debuff by playing a follow-up effect on that debuff's existing
 * effect object, which is looked up in InGameManager.dicEffect by efseqid.
 */
using Protocol = DLL_Common.Protocol;
using UnityEngine;

public class SActor_SNotice_SEN_Debuff_MoveDice_AtEmenyPos : SActor {
	Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Debuff_MoveDice_AtEmenyPos notice;
	DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public override void SetSUBNotice(ref string _json)
    {
		notice = Newtonsoft.Json.JsonConvert.DeserializeObject<Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Debuff_MoveDice_AtEmenyPos>( _json );
		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find( (DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == notice.efidx );

        PlaySUBActor();
    }

	protected override void PlaySUBActor()
    {	
		// If no object is stored under efseqid, the actor finishes immediately without an effect.
		if( InGameManager.Instance.dicEffect.ContainsKey( notice.efseqid) == false )
		{
			CompleteSUBNotification();
			return;
		}

		GameObject effTarget = InGameManager.Instance.dicEffect[ notice.efseqid ];
		Debug.Log(notice.isHit);
		// A hit plays the rule's finish script and a miss plays finish_prepare. Both calls use the
		// same anchor and arguments.
		if( notice.isHit == true  )
		{
			Debug.Log(skill.eft_script_finish);
			Util.ShowSkillEffect( 
				Start_Skill, 
				skill.eft_script_finish,
				effTarget.transform,
				55,
				CompleteSUBNotification, 
				true, 
				true );			
		}
		else
		{
			Debug.Log(skill.eft_script_finish_prepare);
			Util.ShowSkillEffect( 
				Start_Skill, 
				skill.eft_script_finish_prepare,
				effTarget.transform,
				55,
				CompleteSUBNotification, 
				true, 
				true );
		}
    }

    protected override void Start_Skill()
    {
		// The outcome here is only the screen shake; the hit or miss shows only through the effect
		// chosen above.
		if("quake".Equals(skill.eft_script_quake))
		{
			GameGUIManager.Instance.Quake();
		}
	}
}
