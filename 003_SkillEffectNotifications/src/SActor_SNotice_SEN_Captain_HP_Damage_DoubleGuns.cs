/*
 * Plays one shot of a double-gun attack on a captain. The horse model is the anchor, and the
 * script depends on the model's position and the shot's order. Start_Skill lowers health with the
 * same Me/You split and zero-damage rule as the other damage actors.
 */
using Protocol = DLL_Common.Protocol;
using UnityEngine;

public class SActor_SNotice_SEN_Captain_HP_Damage_DoubleGuns : SActor {
	Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Captain_HP_Damage_DoubleGuns notice;
	DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public override void SetSUBNotice(ref string _json)
    {
		notice = Newtonsoft.Json.JsonConvert.DeserializeObject<Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Captain_HP_Damage_DoubleGuns>( _json );
		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find( (DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == notice.efidx );

        PlaySUBActor();
    }

	protected override void PlaySUBActor()
    {
		Transform transform = null;
		if( notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
		{
			transform = GameGUIManager.Instance.GetHorseModelTran_Me();
		}
		else
		{
			transform = GameGUIManager.Instance.GetHorseModelTran_You();
		}

		string eff;
		// The model must have a parent. A negative parent local x picks the sub script; zero or
		// positive picks the base script.
		if (transform.parent.localPosition.x < 0)
		{
			eff = skill.eft_script_sub;
		}
		else
		{
			eff = skill.eft_script;
		}

		// Any shot after the first overrides the position choice: for example, orderid 2 uses the
		// finish script on either side.
		if( notice.orderid > 1 )
			eff = skill.eft_script_finish;

		Util.ShowSkillEffect( Start_Skill, eff, transform, 61, CompleteSUBNotification, true );
    }

    protected override void Start_Skill()
    {
		if( notice.post_hp <= 0 )
		{
			GameGUIManager.Instance.SetSlow( false );	
		}

		if ( notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
		{
			InGameManager.Instance.SetHealthMeDown( notice.post_hp, notice.dmg, null, true );
			// The hit reaction plays only for non-zero dmg.
			if ( notice.dmg != 0 )
				GameGUIManager.Instance.CaptainHit_Me();
		}
		else
		{
			InGameManager.Instance.SetHealthYouDown( notice.post_hp, notice.dmg, null, true );
			if ( notice.dmg != 0 )
				GameGUIManager.Instance.CaptainHit_You();
		}
	}
}
