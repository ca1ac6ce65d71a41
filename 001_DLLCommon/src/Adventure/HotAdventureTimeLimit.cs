using System;


namespace DLL_Common.Adventure
{
    //-------------------------------------------------------------------------
    //! @brief 핫 어드벤처 타임리밋 구조
    //-------------------------------------------------------------------------
    public class HotAdventureTimeLimit
    {
        /// <summary>
        /// Together with qidx, identifies which quest this time window applies to.
        /// </summary>
        public long ridx;                   //<! 핫어드벤처 인덱스
        public int qidx;                    //<! 퀘스트 템플릿 인덱스
        /// <summary>
        /// The window runs from start_dt to end_dt. Nothing here enforces that start_dt comes
        /// before end_dt.
        /// </summary>
        public DateTime start_dt;           //<! 시작 일시
        public DateTime end_dt;             //<! 종료 일시
    }
}
