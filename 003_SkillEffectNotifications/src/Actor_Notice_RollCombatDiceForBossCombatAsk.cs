/*
 * Sets up a boss dice fight. It turns off the skill range, then cancels, locks and idles all
 * buttons. It moves the local or the other captain to the boss, chosen by comparing who.uid with
 * the local account uid. Then the boss talk plays, the dice fight is readied with the notice, and
 * the notice completes. Each step starts in the previous step's callback, so the order is fixed.
 */
using UnityEngine;
using DLL_Common.Protocol.GameRoom;
using DLL_Common;
using DG.Tweening;

public class Actor_Notice_RollCombatDiceForBossCombatAsk : Actor
{

    Notice_RollCombatDiceForBossCombatAsk notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_RollCombatDiceForBossCombatAsk;
        PlayActor();
    }

    protected virtual void PlayActor()
    {
        GameGUIManager.Instance.SetSkillRangeOff();
        GameGUIManager.Instance.AllButtonCancle();
        GameGUIManager.Instance.LockButtons();
        GameGUIManager.Instance.buttonManager.All_SIdle();

        if (notice.who.uid == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            InGameManager.Instance.MoveCaptainBoss_Me(() =>
            {
                CompleteMoveBoss();
            });
        }
        else
        {
            InGameManager.Instance.MoveCaptainBoss_Other(() =>
            {
                CompleteMoveBoss();
            });
        }

        
    }

    void CompleteMoveBoss()
    {
        InGameManager.Instance.BossTalk(() =>
        {
            CompleteTalkNotification();
        });

    }

   

    void CompleteTalkNotification()
    {
        InGameManager.Instance.ReadyDiceFightBoss(notice, () => 
        {
            CompleteMainNotification();
        });
    }

    void CompleteMainNotification()
    {
        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}
