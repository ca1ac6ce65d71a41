/*
 * Starts a captain-against-captain fight. It clears the skill range, cancels, locks and idles
 * buttons, moves both captains, then readies the dice fight and completes the notice.
 */
using UnityEngine;
using DLL_Common.Protocol.GameRoom;
using DLL_Common;

public class Actor_Notice_RollCombatDiceForCaptainCombatAsk : Actor
{

    Notice_RollCombatDiceForCaptainCombatAsk notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_RollCombatDiceForCaptainCombatAsk;
        PlayActor();
    }

    protected override void PlayActor()
    {
        GameGUIManager.Instance.SetSkillRangeOff();
        GameGUIManager.Instance.AllButtonCancle();
        GameGUIManager.Instance.LockButtons();
        GameGUIManager.Instance.buttonManager.All_SIdle();

        // Both captains are moved, but only the offencer's move carries the callback. So readying
        // the dice waits on the attacker's move, and the other move, given null, is not waited
        // for.
        if (notice.offencer == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            InGameManager.Instance.MoveCaptainFight_Me(() =>
            {
                CompleteCaptainFightMove();
            });
            InGameManager.Instance.MoveCaptainFight_Other(null);
        }
        else
        {
            InGameManager.Instance.MoveCaptainFight_Me(null);
            InGameManager.Instance.MoveCaptainFight_Other(() =>
            {
                CompleteCaptainFightMove();
            });
        }
    }

    void CompleteCaptainFightMove()
    {
        InGameManager.Instance.ReadyDiceFightCaptain(notice, () =>
        {
            CompleteMainNotification();
        });
    }

    void CompleteMainNotification()
    {
        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}
