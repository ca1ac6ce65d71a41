/*
 * Base for lobby client requests, carrying the sender uid and sKey.
 */
using DLL_Common.Enums;
using DLL_Common.SkillEffectNotificationObjects;

namespace DLL_Common.Protocol.Lobby
{
    public class ClientRequestHeader
    {
        public long uid;
        public string sKey;
    }
}
