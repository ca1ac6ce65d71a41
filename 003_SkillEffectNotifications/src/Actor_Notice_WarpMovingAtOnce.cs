/*
 * Plays a server notice that warps a player's piece in one step. A ship-skill page opens first,
 * then the warp start and warp arrival animations run, then nested notifications play, and the
 * notice is completed last. Each step starts the next through its completion callback.
 */
using DLL_Common;
using UnityEngine;

public class Actor_Notice_WarpMovingAtOnce : Actor
{
    private DLL_Common.Protocol.GameRoom.Notice_WarpMovingAtOnce notice;


    public Actor_Notice_WarpMovingAtOnce() : base()
    {
    }

    public override void SetNotice<T>(T _notice)
    {
        this.notice = _notice as DLL_Common.Protocol.GameRoom.Notice_WarpMovingAtOnce;

        PlayActor();
    }

    protected override void PlayActor()
    {
        GameGUIManager.Instance.OnUseSkill_CaptainShip(notice.cidx);
        InGameManager.Instance.AllHide_UI();
        InGameManager.Instance.SetDicePreviewOff();
        GameGUIManager.Instance.AllButtonCancle();
        // Buttons stay locked through the whole callback chain and are unlocked only in
        // CompleteMainNoti, so every step must call its callback or input stays blocked.
        GameGUIManager.Instance.LockButtons();
        GameGUIManager.Instance.buttonManager.All_SIdle();
        PageManager.Instance.OpenPageParam("Ingame_ShipSkill", notice, CompletePageNoti);
    }

    private void CompletePageNoti()
    {
        InGameManager.Instance.AllHide_UI();

        // Comparing who with the local account uid picks the local player's or the opponent's
        // animation; the later steps repeat the same test.
        if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
            InGameManager.Instance.WarpStart_Me(CompleteFreeMoveStart);
        else
            InGameManager.Instance.WarpStart_Other(CompleteFreeMoveStart);
    }

    private void CompleteFreeMoveStart()
    {
        if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
            InGameManager.Instance.WarpArrive_Me(notice.totile, CompleteFreeMoveArrive);
        else
            InGameManager.Instance.WarpArrive_Other(notice.totile, CompleteFreeMoveArrive);
    }

    private void CompleteFreeMoveArrive()
    {
        if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
            GameGUIManager.Instance.ShowCaptainMeTitle();

        GameNotificationManager.Instance.SubNotification(notice.notilist, CompleteMainNoti);
    }

    private void CompleteMainNoti()
    {
        GameGUIManager.Instance.UnLockButtons();

        // Completion is passed bNeedAck and nSeq from the notice, and it happens only after the
        // nested notifications finish.
        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}
