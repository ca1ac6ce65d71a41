/*
 * Plays a smash hit on a captain. stype picks the script, and the struck captain's horse model
 * anchors it. Start_Skill lowers that side's health and shakes the screen if the rule's quake
 * field equals "quake".
 */
using Protocol = DLL_Common.Protocol;
using UnityEngine;

public class SActor_SNotice_SEN_Captain_HP_Damage_Smash : SActor {
	Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Captain_HP_Damage_Smash notice;
	DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public override void SetSUBNotice(ref string _json)
    {
		notice = Newtonsoft.Json.JsonConvert.DeserializeObject<Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Captain_HP_Damage_Smash>( _json );
		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find( (DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == notice.efidx );

        PlaySUBActor();
    }

	protected override void PlaySUBActor()
    {	
		string script;
		// An stype of 7 selects the finish script; any other value uses the base script.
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
		
		Debug.Log(transform.gameObject.name);

		Util.ShowSkillEffect( Start_Skill, script, transform, 55, CompleteSUBNotification, true );
    }

    protected override void Start_Skill()
    {
		// Slowing is turned off when post_hp is 0 or less.
		if( notice.post_hp <= 0 )
		{
			GameGUIManager.Instance.SetSlow( false );	
		}
		
		if ( notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
		{
			// No CaptainHit call is made here; only the side's health-down call runs.
			InGameManager.Instance.SetHealthMeDown( notice.post_hp, notice.dmg, null, true );
		}
		else
		{
			InGameManager.Instance.SetHealthYouDown( notice.post_hp, notice.dmg, null, true );
		}
		if("quake".Equals(skill.eft_script_quake))
		{
			GameGUIManager.Instance.Quake();
		}
    }
}
