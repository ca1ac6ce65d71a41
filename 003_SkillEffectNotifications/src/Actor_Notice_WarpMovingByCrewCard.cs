/*
 * Plays a server notice that jumps a captain to a tile through a crew-card skill. The steps run in
 * order: an optional effect on the piece, the jump, an optional landing effect with a screen
 * quake, a reset and captain-fight move for both sides, then nested notifications. Each step
 * starts the next through its completion callback. PlayActor looks up the skill row once and keeps
 * it in a field, so later steps can tell whether the effects exist.
 */
using DLL_Common;
using DLL_DataTables.InGames;
using UnityEngine;

public class Actor_Notice_WarpMovingByCrewCard : Actor
{
    private DLL_Common.Protocol.GameRoom.Notice_WarpMovingByCrewCard notice;
    private SkillEffectRuleDesc skill;

    public Actor_Notice_WarpMovingByCrewCard() : base()
    {
    }

    public override void SetNotice<T>(T _notice)
    {
        this.notice = _notice as DLL_Common.Protocol.GameRoom.Notice_WarpMovingByCrewCard;

        PlayActor();
    }

    private void PlayActor()
    {
        // Find returns null when no effect row has this efidx. In that case both visual effects
        // are skipped and the chain goes straight to the next step.
        skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => p.efidx == notice.efidx);
        if (skill == null)
        {
            CompleteStartEffect();
        }
        else
        {
            Transform att = null;
            if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
                att = GameGUIManager.Instance.GetHorseModelTran_Me();
            else
                att = GameGUIManager.Instance.GetHorseModelTran_You();
            Util.ShowSkillEffect(null, skill.eft_script_sub, att, -1, CompleteStartEffect, false, false);
        }


    }

    private void CompleteStartEffect()
    {
        if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
            InGameManager.Instance.JumpCaptain_Me(notice.totile, CompleteFreeMoveArrive);
        else
            InGameManager.Instance.JumpCaptain_Other(notice.totile, CompleteFreeMoveArrive);
    }

    private void CompleteFreeMoveArrive()
    {
        if (skill == null)
        {
            CompleteDustQuake();
        }
        else
        {
            Transform att = TileManager.Instance.GetTileTransform(notice.totile);
            Util.ShowSkillEffect(null, skill.eft_script_finish_prepare, att, -1, CompleteDustQuake, false, false);
            // The quake starts at the same time as the landing effect, not after it ends.
            GameGUIManager.Instance.Quake();
        }
    }

    private void CompleteDustQuake()
    {
        if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
            InGameManager.Instance.ReSetOrgMove_Me();
        else
            InGameManager.Instance.ReSetOrgMove_You();

        if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            // Both pieces move, but only the acting player's move carries the callback, so the
            // chain continues exactly once, after that side finishes.
            InGameManager.Instance.MoveCaptainFight_Me(CompleteCaptainFightMove);
            InGameManager.Instance.MoveCaptainFight_Other(null);
        }
        else
        {
            InGameManager.Instance.MoveCaptainFight_Me(null);
            InGameManager.Instance.MoveCaptainFight_Other(CompleteCaptainFightMove);
        }

    }

    private void CompleteCaptainFightMove()
    {
        GameNotificationManager.Instance.SubNotification(notice.notilist, CompleteMainNoti);
    }

    private void CompleteMainNoti()
    {
        // This is reached only after the nested notifications in notilist have played.
        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}
