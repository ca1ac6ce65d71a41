/*
 * Begins a turn. It closes the tutorial popup when the notice carries tutorial data, unlocks
 * buttons and runs the sub-notifications. After those, it switches the socket state to my turn or
 * the other's turn by comparing ownerUID with the local uid. My turn also sets the roll timeout
 * and readies the dice and dice preview. The notice completes right after, without waiting for
 * player input.
 */
using DLL_Common.Protocol.GameRoom;
using UnityEngine;
using DLL_Common;

public class Actor_Notice_StartTurn : Actor
{
    Notice_StartTurn notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_StartTurn;
        PlayActor();
    }

    protected override void PlayActor()
    {
        if(notice.tuto != null)
        {
            PageManager.Instance.ClosePage("Popup_Tutorial");
        }

        GameGUIManager.Instance.UnLockButtons();
        GameNotificationManager.Instance.SubNotification(notice.notilist, () => { CompleteSubNotification(); });
    }

    void CompleteSubNotification()
    {
        if (notice.ownerUID == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            GameGUIManager.Instance.SetRollTimeout(notice.timeout);
            WebSocketGameStateReady.Instance.ChangeState(WebSocketGameStateTurnMy.Instance);
            GameGUIManager.Instance.AllButtonCancle();
            InGameManager.Instance.ReadyDiceMy();
            InGameManager.Instance.SetDicePreviewMy();
            
        }   
        else
        {
            WebSocketGameStateReady.Instance.ChangeState(WebSocketGameStateTurnOther.Instance);
            GameGUIManager.Instance.AllButtonCancle();
            GameGUIManager.Instance.buttonManager.All_SIdle();
        }

        // The tutorial target is set only when the notice has tutorial data and a tutorial object
        // exists.
        if(null != notice.tuto && null != GameGUIManager.Instance.tutorial)
        {
            GameGUIManager.Instance.tutorial.SetTutorialOn_Target(notice.tuto);
        }

        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}
