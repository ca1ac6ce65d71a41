using DLL_Common.Protocol.GameRoom;
using UnityEngine;

/// <summary>
/// Plays a boss combat result: the boss's notices, the result in the boss popup, the boss's death
/// when it was killed, the slayer's walk back to the enter tile and the slayer's notices, then
/// unlocks input and acknowledges.
/// </summary>
public class Actor_Notice_BossCombat : Actor
{
    Notice_BossCombat notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_BossCombat;
        PlayActor();
    }

    protected override void PlayActor()
    {
        GameNotificationManager.Instance.SubNotification(notice.pre_notilist, () => { CompletePreSubNoti(); });
    }

    void CompletePreSubNoti()
    {
        InGameManager.Instance.ResultBossFight(notice, () => { CompleteFight(); });
    }

    void CompleteFight()
    {
        if (notice.bossKill)
        {
            if (notice.slayer_dice.owner == MyUserData.instance.srvData.accPrimeIf.uid && notice.takenBossMedals > 0)
            {
                GameGUIManager.Instance.BossMedalGet_Attack();
            }

            InGameManager.Instance.BossKill(() => { CompleteBoss(); });
        }
        else
        {
            CompleteBoss();
        }
    }

    void CompleteBoss()
    {
        if (notice.slayer_dice.owner == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            InGameManager.Instance.MoveCaptainEnter_Me(() => { CompleteEnter(); });
        }
        else
        {
            InGameManager.Instance.MoveCaptainEnter_Other(() => { CompleteEnter(); });
        }
    }

    void CompleteEnter()
    {
        GameNotificationManager.Instance.SubNotification(notice.notilist, () => { CompleteMainNoti(); });
    }

    void CompleteMainNoti()
    {
        GameGUIManager.Instance.UnLockButtons();
        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}
