/*
 * Starts the in-game sequence with the notice and completes the notice when that sequence calls
 * back. In tutorial mode, it also sets the roll tutorial straight away, without waiting for the
 * callback.
 */
using DLL_Common.Protocol.GameRoom;
using UnityEngine;
using DG.Tweening;
using DLL_Common;
using DLL_Common.Enums;

public class Actor_Notice_StartGame : Actor
{
    Notice_StartGame notice;

    public override void SetNotice<T>(T _notice)
    {   
        notice = (object)_notice as Notice_StartGame;
        PlayActor();
    }

    protected override void PlayActor()
    {
        InGameManager.Instance.IngameStart(notice, () => { CompleteMainNoti(); });

        if(GameManager.GameMode == GameMode.TUTORIAL)
        {
            GameGUIManager.Instance.roll.SetTutorial1();
        }
    }

    void CompleteMainNoti()
    {
        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}
