/*
 * Handles a crew card change notice. The effect plays over the caster's card, and Start_Skill
 * swaps the card in the button manager. When the effect finishes, the Ingame_Skill_Legend page is
 * closed before the notification completes.
 */
using UnityEngine;
using DLL_DataTables.InGames;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;

public class SActor_SNotice_SEN_WuKong_Canage_CrewCard : SActor
{
    private SNotice_SEN_WuKong_Canage_CrewCard notice;
    private SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_WuKong_Canage_CrewCard() : base() { }

    public override void SetSUBNotice(ref string _json)
    {
        this.notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_WuKong_Canage_CrewCard>(_json);
        this.skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => (p.efidx == notice.efidx));

        this.PlaySUBActor();
    }

    protected override void PlaySUBActor()
    {
        Transform markA = null;

        // The local caster's card is found by card type and slot; for the opponent a single card
        // transform is used.
        if (notice.caster == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            markA = GameGUIManager.Instance.buttonManager.GetCardTransform_Me(DLL_Common.Enums.RewardType.CARD_CREW, notice.slotidx);
        }
        else
        {
            markA = GameGUIManager.Instance.GetCardTransform_You();
        }

        Debug.Log(markA);
        Util.ShowSkillEffect(Start_Skill, skill.eft_script_sub, markA, -1, CompleteChangCaard, true);
    }

    protected override void Start_Skill()
    {
        // Replaces the crew card in slotidx with newCardidx at level lv, passing sidx along.
        GameGUIManager.Instance.buttonManager.ChangCard(DLL_Common.Enums.RewardType.CARD_CREW, notice.slotidx, notice.newCardidx, notice.lv, notice.sidx);
    }

    /// <summary>
    /// Closes the page named Ingame_Skill_Legend, the same name SActor_SNotice_SEN_WuKong_Direction
    /// opens, then completes the notification.
    /// </summary>
    private void CompleteChangCaard()
    {
        PageManager.Instance.ClosePage("Ingame_Skill_Legend");
        CompleteSUBNotification();
    }
}
