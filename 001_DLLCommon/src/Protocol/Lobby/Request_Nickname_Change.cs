/*
 * Asks to change the sender's nickname to the given value.
 */
using DLL_Common.Enums;
using DLL_Common.SkillEffectNotificationObjects;

namespace DLL_Common.Protocol.Lobby
{
    public class Request_Nickname_Change : ClientRequestHeader
    {
        public string nickname;
    }
}
