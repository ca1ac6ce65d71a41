/*
 * Clears the skill range, cancels, locks and idles all buttons, then passes the whole notice to
 * the fortress fighting sequence. The notice completes when that sequence calls back.
 */
using UnityEngine;
using DLL_Common.Protocol.GameRoom;
using DLL_Common;

public class Actor_Notice_RollCombatDiceForSiegeWarAsk : Actor
{
    Notice_RollCombatDiceForSiegeWarAsk notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_RollCombatDiceForSiegeWarAsk;
        PlayActor();
    }

    protected override void PlayActor()
    {
        GameGUIManager.Instance.SetSkillRangeOff();
        GameGUIManager.Instance.AllButtonCancle();
        GameGUIManager.Instance.LockButtons();
        GameGUIManager.Instance.buttonManager.All_SIdle();

        InGameManager.Instance.TileFortressFighting(notice, CompleteMainNotification);
        
    }

    void CompleteMainNotification()
    {
        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}
