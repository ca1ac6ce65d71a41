/*
 * Handles a warp notice. The effect plays on the captain model of the player named in who, and
 * Start_Skill starts GameGUIManager's SmashCaptain from fromtile to totile. Completion is handed
 * to SmashCaptain instead of the effect, so this notification ends when that move does.
 */
using UnityEngine;
using DLL_DataTables.InGames;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;

public class SActor_SNotice_SEN_WarpEnemyToRanRangePos : SActor
{
    private SNotice_SEN_WarpEnemyToRanRangePos notice;
    private SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_WarpEnemyToRanRangePos() : base() { }

    public override void SetSUBNotice(ref string _json)
    {
        this.notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_WarpEnemyToRanRangePos>(_json);
        this.skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => (p.efidx == notice.efidx));

        this.PlaySUBActor();
    }

    protected override void PlaySUBActor()
    {
        Transform mark = null;

        // who equal to the local account uid picks the local player's model; any other value picks
        // the opponent's.
        if (notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            mark = GameGUIManager.Instance.GetHorseModelTran_Me();
        }
        else
        {
            mark = GameGUIManager.Instance.GetHorseModelTran_You();
        }

        // The completion argument is null here because SmashCaptain receives
        // CompleteSUBNotification instead.
        Util.ShowSkillEffect(Start_Skill, skill.eft_script, mark, 55, null, true);
    }

    protected override void Start_Skill()
    {
        GameGUIManager.Instance.SmashCaptain(notice.who, notice.fromtile, notice.totile, CompleteSUBNotification);

        if ("quake" == skill.eft_script_quake)
        {
            GameGUIManager.Instance.Quake();
        }
    }
}
