using DLL_Common.Protocol.GameRoom;
using UnityEngine;

/// <summary>
/// Plays a fortress firing at the captain on its tile in the tile battle popup, then the notices,
/// then the acknowledgement.
/// </summary>
public class Actor_Notice_FortressAttackInvader : Actor
{
    Notice_FortressAttackInvader notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_FortressAttackInvader;
        PlayActor();
    }

    protected override void PlayActor()
    {
        InGameManager.Instance.TileFortressAttack(notice, () => { CompleteAttack(); });
    }

    void CompleteAttack()
    {
        GameNotificationManager.Instance.SubNotification(notice.notilist, () => { CompleteMainNoti(); });
    }

    void CompleteMainNoti()
    {
        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}
