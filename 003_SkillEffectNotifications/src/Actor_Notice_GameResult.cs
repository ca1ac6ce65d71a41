using DLL_Common.Protocol.GameRoom;
using UnityEngine;

/// <summary>
/// Shows the game result page and closes the game-room state, so the ended room is not
/// reconnected. The notice carries no ack.
/// </summary>
public class Actor_Notice_GameResult : Actor
{
    Notice_GameResult notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_GameResult;
        PlayActor();
    }

    protected override void PlayActor()
    {
        InGameManager.Instance.GameResult(notice);
        WebSocketGameStateEndGame.Instance.Ack_Notice_GameResult(notice);
        CompleteNotification(false, 0);
    }
}
