using DLL_Common.Protocol.GameRoom;
using UnityEngine;

/// <summary>
/// Sets up the match and plays the intro; once the intro page closes the client tells the server
/// it is ready. The notice carries no ack.
/// </summary>
public class Actor_Notice_BeReadyGame : Actor
{
    Notice_BeReadyGame notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_BeReadyGame;
        PlayActor();
    }

    protected override void PlayActor()
    {
        InGameManager.Instance.IngameMatch(notice, () => { CompleteIntro(); });
    }

    void CompleteIntro()
    {
        WebSocketGameStateReady.Instance.Request_ReadyGame();
        CompleteNotification(false, 0);
    }
}
