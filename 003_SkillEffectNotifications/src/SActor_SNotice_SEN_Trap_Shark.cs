/*
 * Turns a shark-trap skill notice from JSON into a played effect. SetSUBNotice deserializes the
 * notice, finds the matching skill rule by efidx and starts playback. The install effect is shown
 * on the notice's tile, with CompleteSUBNotification as its completion callback. Start_Skill hands
 * the notice to InGameManager and may shake the screen.
 */
using UnityEngine;
using DLL_DataTables.InGames;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;

public class SActor_SNotice_SEN_Trap_Shark : SActor
{
    private SNotice_SEN_Trap_Shark notice;
    private SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_Trap_Shark() : base() { }

    public override void SetSUBNotice(ref string _json)
    {
        this.notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_Trap_Shark>(_json);
        // The rule is matched on efidx; skill stays null if no rule carries that value.
        this.skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => (p.efidx == notice.efidx));

        this.PlaySUBActor();
    }

    protected override void PlaySUBActor()
    {
        Transform mark = null;
        TileController tileController = TileManager.Instance.GetTileController(notice.tileidx);
        mark = tileController.transform;

        Util.ShowSkillEffect(Start_Skill, skill.eft_script_install, mark, 55, CompleteSUBNotification);
    }

    protected override void Start_Skill()
    {
        // Passes the sub effect script name along with the notice's sequence id, caster and tile.
        InGameManager.Instance.SNotice_SEN_Trap_Shark(notice.efseqid, notice.caster, notice.tileidx, skill.efidx, skill.eft_script_sub);

        if("quake" == skill.eft_script_quake)
        {
            GameGUIManager.Instance.Quake();
        }
    }
}
