namespace DLL_Common.UserAssets
{
    /// <summary>
    /// None = 0 is the default value, so an unset ad type never matches a reward kind.
    /// </summary>
    public enum ViewAdType
    {
        None = 0,

        /// <summary>
        /// 게임 종료후 스틸하기
        /// </summary>
        GameResult = 1,

        /// <summary>
        /// 무료 젬 받기 ( 타운홀 )
        /// </summary>
        FreeGem = 2,

        /// <summary>
        /// 광고 - 상자 열기
        /// </summary>
        OpenChestCombo = 3,

        /// <summary>
        /// 광고 - 상자 열기
        /// </summary>
        OpenChestKo = 4,

        /// <summary>
        /// 광고 - 상자 열기
        /// </summary>
        OpenChestBoss = 5,

        /// <summary>
        /// 광고 - 상자 열기
        /// </summary>
        OpenChestFree = 6
    }


    /// <summary>
    /// GameWin = 0 is the default value of this enum. An uninitialized limit field therefore reads
    /// as GameWin, not as "no limit".
    /// </summary>
    public enum ViewAdLimitType
    {
        /// <summary>
        /// 골드 한도가 아닌, 승리한 숫자
        /// </summary>
        GameWin = 0,


        /// <summary>
        /// 초 단위
        /// </summary>
        TimeSec = 1,

        /// <summary>
        /// 상자 개봉한 숫자
        /// </summary>
        OpenBox = 2,

        /// <summary>
        /// 일일 노출 제한
        /// </summary>
        DailyCnt = 3,
    }

}
