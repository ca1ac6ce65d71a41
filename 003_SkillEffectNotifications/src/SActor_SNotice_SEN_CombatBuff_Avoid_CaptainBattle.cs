/*
 * Shows a captain's avoid buff on the tile where that captain sits. Start_Skill only handles the
 * optional screen shake, so the visual effect is the whole outcome.
 */
using Protocol = DLL_Common.Protocol;
using UnityEngine;

public class SActor_SNotice_SEN_CombatBuff_Avoid_CaptainBattle : SActor {
	Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_CombatBuff_Avoid_CaptainBattle notice;
	DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public override void SetSUBNotice(ref string _json)
    {
		notice = Newtonsoft.Json.JsonConvert.DeserializeObject<Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_CombatBuff_Avoid_CaptainBattle>( _json );
		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find( (DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == notice.efidx );

        PlaySUBActor();
    }

	protected override void PlaySUBActor()
    {
		// -1 is never used; both branches overwrite it with the caster's seat index.
		int seatidx = -1;
		if( notice.caster == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
		{
			seatidx = GameGUIManager.Instance.GetSeqCaptinMe();
		}
		else
		{
			seatidx = GameGUIManager.Instance.GetSeqCaptinYou();
		}

		Transform captionTran = TileManager.Instance.GetTileTransform( seatidx );
		// If the seat has no tile transform, the actor completes at once and shows nothing.
		if( captionTran == null )
		{
			CompleteSUBNotification();
		}
		else
		{
			Util.ShowSkillEffect( Start_Skill, 
				skill.eft_script_finish,
				captionTran,
				55,
				CompleteSUBNotification,
				false,
				false );
		}
    }

    protected override void Start_Skill()
    {
		if("quake".Equals(skill.eft_script_quake))
		{
			GameGUIManager.Instance.Quake();
		}
	}
}
