using DLL_Common.Protocol.GameRoom;
using UnityEngine;

/// <summary>
/// Plays a captain battle that an avoid buff called off: the attacker's then the defender's
/// notices, then the acknowledgement.
/// </summary>
public class Actor_Notice_AvoidCaptainBattle : Actor
{
    Notice_AvoidCaptainBattle notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_AvoidCaptainBattle;
        PlayActor();
    }

    protected override void PlayActor()
    {
        GameNotificationManager.Instance.SubNotification(notice.notilist, () => { CompleteMainNoti(); });
    }

    void CompleteMainNoti()
    {
        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}
