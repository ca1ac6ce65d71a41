/*
 * Client request to use skill sidx at once, aimed at dest.
 */
using DLL_Common;

namespace DLL_Common.Protocol.GameRoom
{
    //즉시 실행
    public class Request_UsingShipSkillAtOnce : ClientRequestHeader
    {
        public long sidx;
        public int dest;
    }
}
