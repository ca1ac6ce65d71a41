/*
 * Base for lobby responses; each carries an integer rt field.
 */
using DLL_Common.Enums;
using DLL_Common.SkillEffectNotificationObjects;

namespace DLL_Common.Protocol.Lobby
{
    public class ResponseHeader
    {
        public int rt;
    }
}
