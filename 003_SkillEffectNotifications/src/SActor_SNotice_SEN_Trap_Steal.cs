/*
 * Handles a trap-steal notice aimed at a trap already placed on the board. The placed effect
 * object is looked up in InGameManager.dicEffect by the notice's sequence id. The skill effect
 * plays on that object's first grandchild. Start_Skill then moves the trap's AttachEffect from the
 * previous owner to the new one.
 */
using UnityEngine;
using DLL_DataTables.InGames;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;

public class SActor_SNotice_SEN_Trap_Steal : SActor
{
    private SNotice_SEN_Trap_Steal notice;
    private SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_Trap_Steal() : base() { }

    public override void SetSUBNotice(ref string _json)
    {
        this.notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_Trap_Steal>(_json);
        this.skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => (p.efidx == notice.efidx));

        this.PlaySUBActor();
    }

    protected override void PlaySUBActor()
    {
        Transform mark = null;
        // Only placed effects recorded under efseqid can be targeted; the first child of the first
        // child serves as the anchor.
        if (InGameManager.Instance.dicEffect.ContainsKey(notice.efseqid))
        {
            mark = InGameManager.Instance.dicEffect[notice.efseqid].transform.GetChild(0).GetChild(0);
        }

        // With no anchor, no effect plays and the notification completes at once.
        if (null == mark)
        {
            CompleteSUBNotification();
            return;
        }

        Util.ShowSkillEffect(Start_Skill, skill.eft_script, mark, 55, CompleteSUBNotification);
    }

    protected override void Start_Skill()
    {
        AttachEffect effect = InGameManager.Instance.dicEffect[notice.efseqid].GetComponent<AttachEffect>();

        // An object without AttachEffect skips the owner change but still gets the quake check.
        if (null != effect)
        {
            effect.OwnerChange(notice.pre_owner, notice.steal_owner);
        }

        if ("quake" == skill.eft_script_quake)
        {
            GameGUIManager.Instance.Quake();
        }
    }
}
