using DLL_Common.Enums;
using DLL_Common;

namespace DLL_Common.Protocol.GameRoom
{
    /// <summary>
    /// remainCool returns the maximum cooldown whatever the skill level.
    /// </summary>
    public class Response_UsingSkill : ResponseHeader
    {
        public long sidx;
        public int remainUC;
        public int remainCool; // 레벨 1용??? -> 레벨1이든 2든 최대치 리턴.
    }

}
