using DLL_Common.Enums;

namespace DLL_Common.Protocol.GameRoom
{
    //주사위 요청
    public class Notice_RollCombatDiceForCaptainCombatAsk
    {//trap 발동으로도 쓰임
        /// <summary>
        /// Also used when a trap fires, so offencer and defender may come from a trap rather than a
        /// captain attack.
        /// </summary>
        public int tileidx;
        public long offencer; //공격자 uid
        public long defender; //방어자 uid

        /// <summary>
        /// Given in seconds.
        /// </summary>
        public int timeout; //초단위

        public TutoStepDesc tuto = null;
        public bool bNeedAck = false;
        public long nSeq = 0;
    }
}
