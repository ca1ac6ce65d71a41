/*
 * Plays direct damage to a captain. The effect script is picked by stype and anchored on the
 * struck captain's horse model. Start_Skill lowers that side's health and plays the hit reaction
 * for non-zero damage.
 */
using Protocol = DLL_Common.Protocol;
using UnityEngine;

public class SActor_SNotice_SEN_Captain_HP_Damage : SActor {
	Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Captain_HP_Damage notice;
	DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public override void SetSUBNotice(ref string _json)
    {
		notice = Newtonsoft.Json.JsonConvert.DeserializeObject<Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Captain_HP_Damage>( _json );
		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find( (DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == notice.efidx );

        PlaySUBActor();
    }

	protected override void PlaySUBActor()
    {	
		string script;
		// An stype of 7 takes the rule's finish script; any other stype takes the base script.
		if ( notice.stype == 7 )
			script = skill.eft_script_finish;
		else
			script = skill.eft_script;
		
		Transform transform = null;
		if( notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
		{
			transform = GameGUIManager.Instance.GetHorseModelTran_Me();
		}
		else
		{
			transform = GameGUIManager.Instance.GetHorseModelTran_You();
		}

		Util.ShowSkillEffect( Start_Skill, script, transform, 55, CompleteSUBNotification, true );
    }

    protected override void Start_Skill()
    {
		// A post_hp of 0 or less turns slowing off before the health update.
		if( notice.post_hp <= 0 )
		{
			GameGUIManager.Instance.SetSlow( false );	
		}
		
		if ( notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
		{
			// With dmg 0 the health call still runs, but CaptainHit_Me is skipped.
			InGameManager.Instance.SetHealthMeDown( notice.post_hp, notice.dmg, null, true );
			if ( notice.dmg != 0 )
				GameGUIManager.Instance.CaptainHit_Me();
		}
		else
		{
			InGameManager.Instance.SetHealthYouDown( notice.post_hp, notice.dmg, null, true );
			if ( notice.dmg != 0 )
				GameGUIManager.Instance.CaptainHit_You();
		}
		// Writing the comparison this way keeps a null quake field from throwing; the test is
		// simply false.
		if("quake".Equals(skill.eft_script_quake))
		{
			GameGUIManager.Instance.Quake();
		}
    }
}
