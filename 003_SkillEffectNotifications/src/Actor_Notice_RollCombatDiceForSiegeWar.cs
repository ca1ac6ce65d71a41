/*
 * After the notice's sub-notifications finish, plays the siege-war dice result with the same
 * captain-fight result calls used in captain combat, then completes the notice. The local path,
 * chosen when dice.owner equals the local uid, also passes the critical flag.
 */
using UnityEngine;
using DLL_Common.Protocol.GameRoom;
using DLL_Common;

public class Actor_Notice_RollCombatDiceForSiegeWar : Actor
{
    Notice_RollCombatDiceForSiegeWar notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_RollCombatDiceForSiegeWar;
        PlayActor();
    }

    protected override void PlayActor()
    {

        GameNotificationManager.Instance.SubNotification(notice.notilist, () =>
        {
            CompleteSubNoti();
        });
    }

    void CompleteSubNoti()
    {
        if (notice.dice.owner == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            InGameManager.Instance.FightCaptainResultDice_Me(notice.dice.resultNoLis, notice.dice.bCri, () =>
            {
                CompleteMainNotification();
            });
        }
        else
        {
            InGameManager.Instance.FightCaptainResultDice_You(notice.dice.resultNoLis, () =>
            {
                CompleteMainNotification();
            });
        }
    }

    void CompleteMainNotification()
    {
        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }

}
