using System.Collections.Generic;

namespace DLL_Common.Protocol.GameRoom
{
    /// <summary>
    /// bSkipPrevTurn marks a skipped turn, and then ownerUID is -1.
    /// </summary>
    public class Notice_StartTurn
    {
        public bool bNeedAck = false;
        public long nSeq = 0;

        public bool bSkipPrevTurn; //연착륙
        public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();
        public int timeout;

        //턴 수 정보
        public int curTurn;             // 시작에 사용한 턴. 나또한 이길 사용하는 게 Max
        public int maxTurn;
        public int curRound;            // 일단 aketch 3 에는 넣어두지만 아직 사용은 하지 않는 상태
        public int maxRound;

        public long ownerUID;           //연착륙으로 턴을 건너뛸 때, ownerUID == -1

        //튜토리얼
        public TutoStepDesc tuto = null;
    }
}
