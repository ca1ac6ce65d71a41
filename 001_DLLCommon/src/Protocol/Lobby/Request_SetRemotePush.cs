/*
 * Sets whether the sender receives remote push notifications, via isRecv.
 */
namespace DLL_Common.Protocol.Lobby
{
    public class Request_SetRemotePush : ClientRequestHeader
    {
        public bool isRecv;
    }
}
