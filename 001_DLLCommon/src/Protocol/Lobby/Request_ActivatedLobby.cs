/*
 * Lobby activation request whose lang field defaults to "English" unless set.
 */
using DLL_Common.Enums;

namespace DLL_Common.Protocol.Lobby
{
    public class Request_ActivatedLobby : ClientRequestHeader
    {
        public string lang = "English";
    }
}
