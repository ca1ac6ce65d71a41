using DLL_Common.Protocol.GameRoom;
using UnityEngine;

/// <summary>
/// Plays a fortress build or upgrade: gold and the building, then the notices and the builder's
/// combo list, then the acknowledgement.
/// </summary>
public class Actor_Notice_ReplyFortressBuildAsk_Build : Actor
{
    Notice_ReplyFortressBuildAsk_Build notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_ReplyFortressBuildAsk_Build;
        PlayActor();
    }

    protected override void PlayActor()
    {
        InGameManager.Instance.SetBuild(notice, () => { CompleteBuild(); });
    }

    void CompleteBuild()
    {
        GameNotificationManager.Instance.SubNotification(notice.notilist, () => { CompleteSubNoti(); });
    }

    void CompleteSubNoti()
    {
        GameNotificationManager.Instance.SubNotification(notice.fortressComboInfoList, () => { CompleteMainNoti(); });
    }

    void CompleteMainNoti()
    {
        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}
