/*
 * Asks player ownerUID for a double roll within timeout, optionally tied to a tutorial step.
 */
using DLL_Common.Protocol.GameRoom;

namespace DLL_Common.Protocol.GameRoom
{
    //더블 굴리기 ask
    public class Notice_RollMovingDiceByDoubleAsk
    {
        public int timeout;
        public long ownerUID;

        //튜토리얼
        public TutoStepDesc tuto = null;
        public bool bNeedAck = false;
        public long nSeq = 0;
    }
}
