using DLL_Common.Enums;

namespace DLL_Common.Adventure
{
    // 어드벤처 업데이트용 패킷
    public class UpdateAdventurePacks
    {
        /// <summary>
        /// Counts of finished adventures, one per category.
        /// </summary>
        public int                          done_record_cnt;                   //!< 업적 완료 횟수
        public int                          done_daily_cnt;                    //!< 일일 완료 횟수
        public int                          done_timelimit_cnt;                //!< 시간 제한 완료 횟수
    }
}
