/*
 * Reply to a push setting change, returning the isRecv value.
 */
namespace DLL_Common.Protocol.Lobby
{
    public class Response_SetRemotePush : ResponseHeader
    {
        public bool isRecv;
    }
}
