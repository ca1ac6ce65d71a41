/*
 * Opens the Ingame_Skill_Legend page and plays the rule's finish-prepare script on its controller.
 * Unlike the other actors here, it does not override Start_Skill, and CompleteSUBNotification goes
 * straight to PlayLegendSkill.
 */
using UnityEngine;

using DLL_DataTables.InGames;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;

public class SActor_SNotice_SEN_WuKong_Direction : SActor
{
    private SNotice_SEN_WuKong_Direction notice;
    private SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_WuKong_Direction() : base() { }

    public override void SetSUBNotice(ref string _json)
    {
        this.notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_WuKong_Direction>(_json);
        this.skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => (p.efidx == notice.efidx));

        this.PlaySUBActor();
    }

	protected override void PlaySUBActor()
	{
		PageManager.Instance.OpenPage("Ingame_Skill_Legend", string.Empty, null);

		// Relies on the page object existing right after OpenPage and carrying the legend
		// controller.
		PageController_Ingame_Skill_Legend temp = PageManager.Instance.GetPageGameObject("Ingame_Skill_Legend").GetComponent<PageController_Ingame_Skill_Legend>();
		temp.PlayLegendSkill(skill.eft_script_finish_prepare, CompleteSUBNotification);
	}
}
