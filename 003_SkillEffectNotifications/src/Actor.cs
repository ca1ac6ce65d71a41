using DLL_Common.Protocol.GameRoom;
using UnityEngine;

/// <summary>
/// Base of the Actor_Notice_* scripts. ActorManager adds one per game-room notice and hands it the
/// notice through SetNotice; the actor plays it and ends with CompleteNotification.
/// </summary>
public class Actor : MonoBehaviour
{
    public virtual void SetNotice<T>(T _notice)
    {
    }

    protected virtual void PlayActor()
    {
    }

    /// <summary>
    /// Sends Ack_NoticeRead with the notice's nSeq only when the server asked for it, then lets
    /// ActorManager drop this actor.
    /// </summary>
    protected void CompleteNotification(bool _bNeedAck, long _nSeq)
    {
        if (_bNeedAck)
        {
            Ack_NoticeRead ack = new Ack_NoticeRead();
            ack.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
            ack.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
            ack.nSeq = _nSeq;
            MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Ack_NoticeRead, ack);
        }

        ActorManager.Instance.CompleteActor(gameObject);
    }
}
