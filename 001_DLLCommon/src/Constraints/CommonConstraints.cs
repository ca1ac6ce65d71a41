using System;

namespace DLL_Common.Constraints
{
    /// <summary>
    /// Every public static field here can be replaced at load time by ConstraintsLoader, so the
    /// values shown are only defaults.
    /// </summary>
    public class CommonConstraints
    {
        public static readonly Int64 Deck_Max = 3;                       //<! 함대 최대 수 
        public static readonly Int64 Deck_CaptainSlot_Max = 1;           //<! 함대 캡틴 슬롯 수
        public static readonly Int64 Deck_ShipSlot_Max = 1;              //<! 함대 선박 슬롯 수 
        public static readonly Int64 Deck_CrewSlot_Max = 6;              //<! 함대 크루 슬롯 수  
        public static readonly Int64 Deck_MDiceSlot_Max = 1;             //<! 함대 이동 다이스 슬롯 수
        public static readonly Int64 Deck_ADiceSlot_Max = 1;             //<! 함대 공격 다이스 슬롯 수

        public static readonly Int64 TC_Rum_FreeMax = 5;                 //<! 럼 무료 제공 최대 수
        public static readonly Int64 TC_Rum_AC_Time = 1200;              //<! 럼 광고 보상 시간

        public static readonly int   Profile_Refresh_Time = 10;         //<! 프로필 갱신 주기 시간(분) ex) 10=10분
        public static readonly int   Profile_Saved_Count = 20;          //<! 프로필 저장 주기(프로필 갱신주기X갯수)분 ex) 10x20=200분

        public static readonly float Gold_to_Gem_v1 = 100f;              //<! 골드 to 젬 계산 상수
        public static readonly float Gold_to_Gem_v2 = 10f;              //<! 골드 to 젬 계산 상수
        public static readonly float Gold_to_Gem_v3 = 0.2f;             //<! 골드 to 젬 계산 상수

        /// <summary>
        /// The product is computed in int before scaling, so a large count can overflow before
        /// Math.Ceiling. Example: 15 per unit × 3 short = 45 → 4.5 → 5.
        /// </summary>
        public static long MedalToGem(int openbygem_perone, int notenough_cnt)
        {
            // Any fraction rounds up, so a shortfall that is not zero costs at least 1.
            var medal_to_gem = Math.Ceiling( (openbygem_perone * (notenough_cnt))  / 10.0);
            return (long)medal_to_gem;
        }

        /// <summary>
        /// Gold/v1 × v2 × (1 − v3), then rounded up. With the defaults, 250 gold → 2.5 × 10 = 25 ×
        /// 0.8 = 20 gems.
        /// </summary>
        public static int ConvertGoldIntoGem(int needgold)
        {
            // The arithmetic is in float, so results near a whole number depend on float rounding
            // before Math.Ceiling.
            var needgem = (((needgold/CommonConstraints.Gold_to_Gem_v1)*CommonConstraints.Gold_to_Gem_v2) * (1f-CommonConstraints.Gold_to_Gem_v3));
            return (int)Math.Ceiling(needgem);
        }

        public static readonly string termsofservice = "";            //<! 서비스 이용 약관
    
        /// <summary>
        /// The six thresholds rise in order, 5 up to 200.
        /// </summary>
        public static readonly int RateApp_CT_1 = 5;                    //<! 기준 도달시 별5개 유도창 #1
        public static readonly int RateApp_CT_2 = 15;                   //<! 기준 도달시 별5개 유도창 #2       
        public static readonly int RateApp_CT_3 = 30;                   //<! 기준 도달시 별5개 유도창 #3       
        public static readonly int RateApp_CT_4 = 50;                   //<! 기준 도달시 별5개 유도창 #4       
        public static readonly int RateApp_CT_5 = 100;                  //<! 기준 도달시 별5개 유도창 #5       
        public static readonly int RateApp_CT_6 = 200;                  //<! 기준 도달시 별5개 유도창 #6       

        public static readonly int BaseValue_InGameGold = 300;          //<! 인게임 시작 골드
        public static readonly int BaseValue_InGameGold_Max = 1000;     //<! 인게임 최대 골드

        public static readonly int RankPoint_Max = 100000;              //<! 랭크 포인트 최대값
        public static readonly int OverPerGainLimitGold = 30;           //<! 골드 초과시 보상 감소 기준

        public static readonly int CashPoints_UseCnt = 10;              //<! 현금 구매 아이템 선입장 체크 갯수
        public static readonly int RestTimes_UseCnt = 10;               //<! 자원 부족시 선입장 체크 갯수
    }
}
