/*
 * Plays a heal on a captain. The heal reaction starts on the healed side before the effect is
 * shown. Start_Skill then passes post_hp and heal to that side's health-up call and checks the
 * quake flag.
 */
using Protocol = DLL_Common.Protocol;
using UnityEngine;

public class SActor_SNotice_SEN_Captain_HP_Healing : SActor {
	Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Captain_HP_Healing notice;
	DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public override void SetSUBNotice(ref string _json)
    {
		notice = Newtonsoft.Json.JsonConvert.DeserializeObject<Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Captain_HP_Healing>( _json );
		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find( (DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == notice.efidx );

        PlaySUBActor();
    }

	protected override void PlaySUBActor()
    {	
		Transform transform;
		// CaptainHeal_* is called here, ahead of ShowSkillEffect, not in Start_Skill alongside the
		// health change.
		if ( notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
		{
			transform = GameGUIManager.Instance.GetHorseModelTran_Me();
			InGameManager.Instance.CaptainHeal_Me();
		}
		else
		{
			transform = GameGUIManager.Instance.GetHorseModelTran_You();
			InGameManager.Instance.CaptainHeal_You();
		}	

		Util.ShowSkillEffect( Start_Skill, skill.eft_script, transform, 55, CompleteSUBNotification );
    }

    protected override void Start_Skill()
    {
		if ( notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
		{
			// post_hp and heal are passed on unchanged; no clamping happens here.
			InGameManager.Instance.SetHealthMeUp( notice.post_hp, notice.heal );
		}
		else
		{
			InGameManager.Instance.SetHealthYouUp( notice.post_hp, notice.heal );
		}
		
		if("quake".Equals(skill.eft_script_quake))
		{
			GameGUIManager.Instance.Quake();
		}
    }
}
