/*
 * Handles a shark-and-magnet trap notice. The JSON is deserialized and the skill rule with the
 * same efidx is looked up. The rule's main effect script, not its install script, then plays at
 * the notice's tile. Start_Skill, called from that effect, passes the notice and the sub script to
 * InGameManager's shark-and-magnet handler and shakes the screen for "quake".
 */
using UnityEngine;
using DLL_DataTables.InGames;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;

public class SActor_SNotice_SEN_Trap_SharkAndMagnet : SActor
{
    private SNotice_SEN_Trap_SharkAndMagnet notice;
    private SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_Trap_SharkAndMagnet() : base() { }

    public override void SetSUBNotice(ref string _json)
    {
        this.notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_Trap_SharkAndMagnet>(_json);
        this.skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => (p.efidx == notice.efidx));

        this.PlaySUBActor();
    }

    protected override void PlaySUBActor()
    {
        Transform mark = null;
        TileController tileController = TileManager.Instance.GetTileController(notice.tileidx);
        mark = tileController.transform;

        // CompleteSUBNotification is handed over as the effect's completion callback.
        Util.ShowSkillEffect(Start_Skill, skill.eft_script, mark, 55, CompleteSUBNotification);
    }

    protected override void Start_Skill()
    {
        InGameManager.Instance.SNotice_SEN_Trap_SharkAndMagnet(notice.efseqid, notice.caster, notice.tileidx, skill.efidx, skill.eft_script_sub);

        if ("quake" == skill.eft_script_quake)
        {
            GameGUIManager.Instance.Quake();
        }
    }
}
