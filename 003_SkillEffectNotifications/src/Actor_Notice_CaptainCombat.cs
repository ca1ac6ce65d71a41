using DLL_Common.Protocol.GameRoom;
using UnityEngine;

/// <summary>
/// Plays a captain combat result seen from this client: pre-combat notices, the damage in the
/// battle popup, the notices, both combo lists and demolitions, then unlocks input and acknowledges.
/// </summary>
public class Actor_Notice_CaptainCombat : Actor
{
    Notice_CaptainCombat notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_CaptainCombat;
        PlayActor();
    }

    protected override void PlayActor()
    {
        GameNotificationManager.Instance.SubNotification(notice.pre_notilist, () => { CompletePreSubNoti(); });
    }

    void CompletePreSubNoti()
    {
        CombatNode me = notice.offencer;
        CombatNode you = notice.defender;

        if (notice.defender.uid == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            me = notice.defender;
            you = notice.offencer;
        }

        InGameManager.Instance.FightCaptainResult(me.diceInfo.ResultNo, you.diceInfo.ResultNo, me.curHP, you.curHP, notice.totdmg, () =>
        {
            CompleteFight();
        });
    }

    void CompleteFight()
    {
        GameNotificationManager.Instance.SubNotification(notice.notilist, () => { CompleteSubNoti(); });
    }

    void CompleteSubNoti()
    {
        // As in the siege battle, only the receiver's combo list drives the chain onward.
        GameNotificationManager.Instance.SubNotification(notice.giver_fortressComboInfoList, null);
        GameNotificationManager.Instance.SubNotification(notice.receiver_fortressComboInfoList, () => { CompleteCombo(); });
    }

    void CompleteCombo()
    {
        GameNotificationManager.Instance.SubNotification(notice.demolish_list, () => { CompleteMainNoti(); });
    }

    void CompleteMainNoti()
    {
        GameGUIManager.Instance.UnLockButtons();
        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}
