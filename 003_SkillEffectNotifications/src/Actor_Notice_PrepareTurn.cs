using DLL_Common.Protocol.GameRoom;
using UnityEngine;

/// <summary>
/// Readies a turn: the round counters are set, then alarms, reactive notices, the grouped
/// notices, combos and demolitions play in that order before the acknowledgement.
/// </summary>
public class Actor_Notice_PrepareTurn : Actor
{
    Notice_PrepareTurn notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_PrepareTurn;
        PlayActor();
    }

    protected override void PlayActor()
    {
        InGameManager.Instance.SetRound(notice.curTurn, notice.curRound);
        GameNotificationManager.Instance.SubNotification(notice.alarm_list, () => { CompleteAlarm(); });
    }

    void CompleteAlarm()
    {
        GameNotificationManager.Instance.SubNotification(notice.reactive_notilist, () => { CompleteReactive(); });
    }

    void CompleteReactive()
    {
        GameNotificationManager.Instance.SubNotification(notice.notilist, () => { CompleteSubNoti(); });
    }

    void CompleteSubNoti()
    {
        GameNotificationManager.Instance.SubNotification(notice.fortcomboupdatelist, () => { CompleteCombo(); });
    }

    void CompleteCombo()
    {
        GameNotificationManager.Instance.SubNotification(notice.demolish_list, () => { CompleteMainNoti(); });
    }

    void CompleteMainNoti()
    {
        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}
