/*
 * Reply to an immediate ship-skill use, returning a skill sidx.
 */
namespace DLL_Common.Protocol.GameRoom
{
    public class Response_UsingShipSkillAtOnce : ResponseHeader
    {
        public long sidx;
    }
}
