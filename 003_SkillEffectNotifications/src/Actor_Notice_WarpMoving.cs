/*
 * Plays a warp move. It hides the UI, then cancels, locks and idles buttons. It runs the start and
 * arrival animations on the local or the other path, chosen by comparing who with the local uid.
 * Then sub-notifications, fort-combo updates and demolitions run in order before buttons unlock
 * and the notice completes. Each step begins in the previous step's callback.
 */
using UnityEngine;
using DLL_Common.Protocol.GameRoom;
using DLL_Common;

public class Actor_Notice_WarpMoving : Actor
{

    Notice_WarpMoving notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_WarpMoving;
        PlayActor();
    }

    protected override void PlayActor()
    {   
        InGameManager.Instance.AllHide_UI();
        GameGUIManager.Instance.AllButtonCancle();
        GameGUIManager.Instance.LockButtons();
        GameGUIManager.Instance.buttonManager.All_SIdle();

        if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            InGameManager.Instance.WarpStart_Me(() =>
            {
                CompleteFreeMoveStart();
            });
        }
        else
        {
            InGameManager.Instance.WarpStart_Other(() =>
            {
                CompleteFreeMoveStart();
            });
        }
    }

    void CompleteFreeMoveStart()
    {

        // The same owner test is used again, so start and arrival take matching paths; the arrival
        // goes to notice.totile.
        if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            InGameManager.Instance.WarpArrive_Me(notice.totile, () =>
            {
                CompleteFreeMoveArrive();
            });
        }
        else
        {
            InGameManager.Instance.WarpArrive_Other(notice.totile, () =>
            {
                CompleteFreeMoveArrive();
            });
        }
    }

    void CompleteFreeMoveArrive()
    {
        if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            // The captain title shows only for a local mover, before the sub-notifications.
            GameGUIManager.Instance.ShowCaptainMeTitle();
        }

        GameNotificationManager.Instance.SubNotification(notice.notilist, () => { CompleteSubNoti(); });
    }


    void CompleteSubNoti()
    {
        GameNotificationManager.Instance.SubNotification(notice.fortcomboupdatelist, () => { CompleteComboNotification(); });
    }

    void CompleteComboNotification()
    {
        GameNotificationManager.Instance.SubNotification(notice.demolish_list, () => { CompleteDemolishNotification(); });
    }

    void CompleteDemolishNotification()
    {
        // Matches the lock in PlayActor and runs only after the last sub-notification list has
        // finished.
        GameGUIManager.Instance.UnLockButtons();
        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}
