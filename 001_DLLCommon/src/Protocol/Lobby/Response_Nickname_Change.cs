/*
 * Reply to a nickname change, returning the nickname value.
 */
using DLL_Common.Enums;
using DLL_Common.SkillEffectNotificationObjects;

namespace DLL_Common.Protocol.Lobby
{
    public class Response_Nickname_Change : ResponseHeader
    {
        public string nickname;
    }
}
