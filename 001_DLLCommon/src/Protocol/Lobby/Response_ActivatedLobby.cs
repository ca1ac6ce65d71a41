/*
 * Reply to lobby activation; only the inherited rt is sent.
 */
namespace DLL_Common.Protocol.Lobby
{
    public class Response_ActivatedLobby : ResponseHeader
    {
    }
}
