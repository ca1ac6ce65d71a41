/*
 * Plays a trap hit that costs a captain both health and gold. After parsing the notice and finding
 * its rule row, the finish script is shown on the struck captain's horse model. Start_Skill then
 * applies the health drop and the gold drop to the local or the opposing side.
 */
using Protocol = DLL_Common.Protocol;
using UnityEngine;

public class SActor_SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP : SActor {
	Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP notice;
	DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public override void SetSUBNotice(ref string _json)
    {
		notice = Newtonsoft.Json.JsonConvert.DeserializeObject<Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP>( _json );
		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find( (DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == notice.efidx );

        PlaySUBActor();
    }

	protected override void PlaySUBActor()
    {	
		Transform transform = null;
		// A who equal to the local uid selects the local horse model; every other uid selects the
		// opponent's.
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
		// Once post_hp reaches 0 or below, slowing is switched off before the health change is
		// applied.
		if( notice.post_hp <= 0 )
		{
			GameGUIManager.Instance.SetSlow( false );	
		}

		if ( notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
		{
			// Health is lowered even when dmg is 0; only CaptainHit_Me is skipped in that case,
			// while the gold drop and its reaction run every time.
			InGameManager.Instance.SetHealthMeDown( notice.post_hp, notice.dmg, null, true );
			if ( notice.dmg != 0 )
				GameGUIManager.Instance.CaptainHit_Me();
			InGameManager.Instance.SetGoldMeDown( notice.post_gold, notice.gold );
			GameGUIManager.Instance.CaptainGoldDown_Me();
		}
		else
		{
			InGameManager.Instance.SetHealthYouDown( notice.post_hp, notice.dmg, null, true );
			if ( notice.dmg != 0 )
				GameGUIManager.Instance.CaptainHit_You();
			InGameManager.Instance.SetGoldYouDown( notice.post_gold, notice.gold );
			GameGUIManager.Instance.CaptainGoldDown_You();
		}
		if("quake".Equals(skill.eft_script_quake))
		{
			GameGUIManager.Instance.Quake();
		}
	}
}
