/*
 * Handles a captain HP damage notice. The effect plays on the damaged captain's model. Start_Skill
 * applies the new HP and the damage to the matching side through InGameManager, flashes a hit if
 * the damage is non-zero, and shakes the screen for "quake".
 */
using UnityEngine;
using DLL_DataTables.InGames;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;

public class SActor_SNotice_SEN_WuKong_Captain_HP_Damage : SActor
{
    private SNotice_SEN_WuKong_Captain_HP_Damage notice;
    private SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_WuKong_Captain_HP_Damage() : base() { }

    public override void SetSUBNotice(ref string _json)
    {
        this.notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_WuKong_Captain_HP_Damage>(_json);
        this.skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => (p.efidx == notice.efidx));

        this.PlaySUBActor();
    }

    protected override void PlaySUBActor()
    {
        Transform mark = null;

        // who equal to the local uid means the local captain took the damage; any other value
        // means the opponent did.
        if (notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            mark = GameGUIManager.Instance.GetHorseModelTran_Me();
        }
        else
        {
            mark = GameGUIManager.Instance.GetHorseModelTran_You();
        }

        Util.ShowSkillEffect(Start_Skill, skill.eft_script, mark, -1, CompleteSUBNotification);
    }

    protected override void Start_Skill()
    {
        // A post_hp at or below zero, for example 0 or -5, calls SetSlow(false) before the HP
        // update.
        if(0 >= notice.post_hp)
            GameGUIManager.Instance.SetSlow(false);

        if(notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            // post_hp and dmg come straight from the notice; the null and true arguments are
            // passed through unchanged.
            InGameManager.Instance.SetHealthMeDown(notice.post_hp, notice.dmg, null, true);
            // Zero damage updates HP without the hit flash.
            if (0 != notice.dmg)
            {
                GameGUIManager.Instance.CaptainHitFlat_Me();
            }
        }
        else
        {
            InGameManager.Instance.SetHealthYouDown(notice.post_hp, notice.dmg, null, true);
            if (0 != notice.dmg)
            {
                GameGUIManager.Instance.CaptainHitFlat_You();
            }
        }

        if ("quake" == skill.eft_script_quake)
        {
            GameGUIManager.Instance.Quake();
        }
    }
}
