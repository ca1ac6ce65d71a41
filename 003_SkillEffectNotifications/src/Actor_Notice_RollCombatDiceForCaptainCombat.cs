/*
 * After the notice's sub-notifications finish, plays the captain-fight dice result and then
 * completes the notice. Only the local path, chosen when dice.owner matches the local uid, passes
 * the critical flag.
 */
using UnityEngine;
using DLL_Common.Protocol.GameRoom;

public class Actor_Notice_RollCombatDiceForCaptainCombat : Actor
{

    Notice_RollCombatDiceForCaptainCombat notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_RollCombatDiceForCaptainCombat;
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
        // The side is picked by who owns the dice.
        if (notice.dice.owner == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            InGameManager.Instance.FightCaptainResultDice_Me(notice.dice.resultNoLis,notice.dice.bCri, () =>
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
