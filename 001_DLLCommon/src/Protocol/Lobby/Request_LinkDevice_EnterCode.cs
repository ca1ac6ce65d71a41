/*
 * Device-link request carrying the code the user entered.
 */
using DLL_Common.Enums;

namespace DLL_Common.Protocol.Lobby
{
    public class Request_LinkDevice_EnterCode : ClientRequestHeader
    {
        public string code;
    }
}
