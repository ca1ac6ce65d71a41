using DLL_Common.Enums;


namespace DLL_Common.RankGames {
    public class MMRStatNode {
        public MMRStats_Key keyi;
        /// <summary>
        /// v is the stat value; remainusecnt counts down and the node has no effect once it reaches
        /// 0.
        /// </summary>
        public long v;
        public int remainusecnt;//남은 유효 사용 횟수
    }
}
