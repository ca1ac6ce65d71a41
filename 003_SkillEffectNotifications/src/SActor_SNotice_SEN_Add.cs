/*
 * Shows an added skill effect on the target chosen by the notice's target type, then registers the
 * effect. SetSUBNotice parses the JSON and finds the rule row whose efidx matches. PlaySUBActor
 * picks the anchor transform. Start_Skill forwards the notice fields, the rule's sub script and
 * its skill type to InGameManager.
 */
using DLL_Common;
using DLL_DataTables;
using DLL_DataTables.InGames;
using Protocol = DLL_Common.Protocol;
using UnityEngine;

public class SActor_SNotice_SEN_Add : SActor {
    Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Add notice;
    
	SkillEffectRuleDesc skill;

    public override void SetSUBNotice(ref string _json)
    {
        notice = Newtonsoft.Json.JsonConvert.DeserializeObject<Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Add>(_json);
        // PlaySUBActor reads the install script from this row, and Start_Skill reads the sub
        // script, skill type and quake flag, so the lookup must come first.
        skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find( ( SkillEffectRuleDesc p ) => p.efidx == notice.efidx );
        
		PlaySUBActor();
    }

	protected override void PlaySUBActor()
    {
		Transform transform = null;

		// Room and Monster targets leave transform null; only Captain and Tile targets set an
		// anchor.
		switch ( notice.t_type )
		{
		case DLL_Common.Enums.SkillEffect_TargetType.Room:
			break;
		case DLL_Common.Enums.SkillEffect_TargetType.Captain:

            // A t_idx equal to the local account uid selects the local captain's fx_dummy; any
            // other value selects the opponent's.
            if( notice.t_idx == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
            {
				transform = Util.FindChildRecursive( GameGUIManager.Instance.GetTransformCaptainMe(), "fx_dummy" );
            }
            else
            {
				transform = Util.FindChildRecursive( GameGUIManager.Instance.GetTransformCaptainYou(), "fx_dummy" );
            }
			break;
		case DLL_Common.Enums.SkillEffect_TargetType.Tile:
			TileController tile = TileManager.Instance.GetTileController((int)notice.t_idx);
            transform = tile.transform;
			break;
		case DLL_Common.Enums.SkillEffect_TargetType.Monster:
			break;
		}

		Util.ShowSkillEffect( Start_Skill, skill.eft_script_install, transform, 55, CompleteSUBNotification );
    }

    protected override void Start_Skill()
    {
		InGameManager.Instance.SNotice_SEN_Add( notice.t_type, notice.caster, notice.t_idx, notice.efidx, notice.curturn, notice.maxturn, notice.wise, notice.efseqid, skill.eft_script_sub, skill.skilltype );
			
		// The literal is the receiver, so a null eft_script_quake only fails the test.
		if("quake".Equals(skill.eft_script_quake))
		{
			GameGUIManager.Instance.Quake();
		}
	}
}
