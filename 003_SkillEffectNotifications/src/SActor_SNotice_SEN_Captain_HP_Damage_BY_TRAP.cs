/*
 * Plays trap damage to a captain. The rule's finish script is always shown on the struck captain's
 * horse model. Start_Skill lowers health for the local or opposing side, reacts to non-zero damage
 * and shakes the screen when the rule asks for it.
 */
using Protocol = DLL_Common.Protocol;
using UnityEngine;

public class SActor_SNotice_SEN_Captain_HP_Damage_BY_TRAP : SActor {
	Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Captain_HP_Damage_BY_TRAP notice;
	DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public override void SetSUBNotice(ref string _json)
    {
		notice = Newtonsoft.Json.JsonConvert.DeserializeObject<Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Captain_HP_Damage_BY_TRAP>( _json );
		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find( (DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == notice.efidx );

        PlaySUBActor();
    }

	protected override void PlaySUBActor()
    {	
		Transform transform = null;
		// who names the struck captain; a match with the local uid means the local side, and
		// anything else means the opponent.
		if( notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
		{
			transform = GameGUIManager.Instance.GetHorseModelTran_Me();
		}
		else
		{
			transform = GameGUIManager.Instance.GetHorseModelTran_You();
		}

		Util.ShowSkillEffect( Start_Skill, skill.eft_script_finish, transform, 55, CompleteSUBNotification );
    }

    protected override void Start_Skill()
    {
		// Slowing is cleared once post_hp is 0 or below, before health changes.
		if( notice.post_hp <= 0 )
		{
			GameGUIManager.Instance.SetSlow( false );	
		}

		if ( notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
		{
			InGameManager.Instance.SetHealthMeDown( notice.post_hp, notice.dmg, null, true );
			// A zero dmg still updates health but plays no hit reaction.
			if ( notice.dmg != 0 )
				GameGUIManager.Instance.CaptainHit_Me();
		}
		else
		{
			InGameManager.Instance.SetHealthYouDown( notice.post_hp, notice.dmg, null, true );
			if ( notice.dmg != 0 )
				GameGUIManager.Instance.CaptainHit_You();
		}
		
		if("quake".Equals(skill.eft_script_quake))
		{
			GameGUIManager.Instance.Quake();
		}
    }
}
