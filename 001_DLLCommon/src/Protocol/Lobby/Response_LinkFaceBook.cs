/*
 * Reply to a Facebook link request, carrying only the inherited rt.
 */
namespace DLL_Common.Protocol.Lobby
{
    public class Response_LinkFaceBook : ResponseHeader
    {
    }
}
