/*
 * Asks for a device-link code; only the header fields are sent.
 */
namespace DLL_Common.Protocol.Lobby
{
    public class Request_LinkDevice_GetCode : ClientRequestHeader
    {
    }
}
