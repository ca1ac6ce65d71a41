using System;
using DLL_Common.Enums;


namespace DLL_Common.Adventure
{
    //-------------------------------------------------------------------------
    //! @brief PerformAdventureTask
    //-------------------------------------------------------------------------
    public class PerformAdventureTask
    {
        /// <summary>
        /// The database row index.
        /// </summary>
        public Int64                        ridx;                   //!< DB 인덱스
        /// <summary>
        /// Keeps the quest index the task started from, while curqidx moves ahead.
        /// </summary>
        public int                          startqidx;              //!< 재설치용 qidx 초기값.
        public int                          curqidx;                //!< 현재 퀘스트 인덱스
        public int                          prgCur;                 //!< 현재 진행 상태
        /// <summary>
        /// done and taked are byte flags.
        /// </summary>
        public byte                         done;                   //!< 완료 여부
        public byte                         taked;                  //!< 보상 수령 여부
        public AdventureCategory            category;               //!< 퀘스트 분류
    }

    //-------------------------------------------------------------------------
    //! @brief PerformAdventureTask Server -> Client Derived.
    //-------------------------------------------------------------------------
    public class PerformAdventureTaskCli : PerformAdventureTask
    {
        /// <summary>
        /// The client-side view. It adds slot, timing and event fields to the shared task data.
        /// </summary>
        public int                          slot;                   //<! 슬롯
        public AdventureDailyType           dailyType;              //!< All, Free, Gem 선택적일수화
        /// <summary>
        /// The remaining time in seconds.
        /// </summary>
        public long                         remainSec;              //!< 남은
        public long                         eventidx;               //!< 이벤트 아이디
        public AdventureEventType           eventtype;              //!< 이벤트 타입최
    }
}
