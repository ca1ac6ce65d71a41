namespace DLL_Common.RankGames {
    public class PlayerRankGameSummaryDesc {
        public long uid;
        public string nick;
        public int bbid;
        
        public int ladderrank;
        public int btpt;
        /// <summary>
        /// btpt_chg is the change in btpt from the last game, so btpt - btpt_chg gives the value
        /// before it.
        /// </summary>
        public int btpt_chg;

        public int srt_cur;//현재 최고 스테이지
    }
    
    // LeagueSummaryDesc 는 리그 시즌이라 주기가 다르다
    public class LeagueSummaryDesc {
        public int lg_btpt;
        public int lg_grade;
    }
}
