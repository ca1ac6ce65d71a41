/*
 * Handles a shark-and-gold-burn trap notice. It deserializes the JSON, finds the skill rule with
 * the same efidx and shows the install effect at the notice's tile, with CompleteSUBNotification
 * as the completion callback. When the effect calls Start_Skill, it forwards the notice to
 * InGameManager's shark-trap handler and shakes the screen if the rule asks for "quake".
 */
using UnityEngine;
using DLL_DataTables.InGames;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;

public class SActor_SNotice_SEN_Trap_SharkAndGoldBurn : SActor
{
    private SNotice_SEN_Trap_SharkAndGoldBurn notice;
    private SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_Trap_SharkAndGoldBurn() : base() { }

    public override void SetSUBNotice(ref string _json)
    {
        this.notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_Trap_SharkAndGoldBurn>(_json);
        this.skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => (p.efidx == notice.efidx));

        this.PlaySUBActor();
    }

    protected override void PlaySUBActor()
    {
        Transform mark = null;
        TileController tileController = TileManager.Instance.GetTileController(notice.tileidx);
        // The tile's transform is the anchor the effect plays on.
        mark = tileController.transform;

        Util.ShowSkillEffect(Start_Skill, skill.eft_script_install, mark, 55, CompleteSUBNotification);
    }

    protected override void Start_Skill()
    {
        InGameManager.Instance.SNotice_SEN_Trap_Shark(notice.efseqid, notice.caster, notice.tileidx, skill.efidx, skill.eft_script_sub);

        // Only the exact rule value "quake" triggers the shake.
        if ("quake" == skill.eft_script_quake)
        {
            GameGUIManager.Instance.Quake();
        }
    }
}
