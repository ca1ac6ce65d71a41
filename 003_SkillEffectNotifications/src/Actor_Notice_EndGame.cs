using DLL_Common.Protocol.GameRoom;
using UnityEngine;

/// <summary>
/// Ends the match: the last notices, then the game-over notice page; when it closes the socket
/// state moves to EndGame, where Notice_GameResult is awaited, and the notice is acknowledged.
/// </summary>
public class Actor_Notice_EndGame : Actor
{
    Notice_EndGame notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_EndGame;
        PlayActor();
    }

    protected override void PlayActor()
    {
        GameNotificationManager.Instance.SubNotification(notice.notilist, () => { CompleteSubNoti(); });
    }

    void CompleteSubNoti()
    {
        InGameManager.Instance.EndGame(notice, () => { CompleteMainNoti(); });
    }

    void CompleteMainNoti()
    {
        WebSocketGameStateEndGame.Instance.ChangeState(WebSocketGameStateEndGame.Instance);
        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}
