using DLL_Common.Enums;

namespace DLL_Common.Protocol.GameRoom
{
    /// <summary>
    /// One request is sent per category; several categories need several requests.
    /// </summary>
    public class Request_UsingSkill : ClientRequestHeader
    {
        public RewardType category;   //한번에 보내진 않으니까 category하나당 하나의 요청을 보낸다.
        public long sidx;                       //스킬인덱스
    }
}
