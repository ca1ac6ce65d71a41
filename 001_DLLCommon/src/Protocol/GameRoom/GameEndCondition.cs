using System;
using DLL_Common.Enums;

namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 게임종료 조건 정보
    /// @file GameEndCondition.cs
    //-------------------------------------------------------------------------
    public class GameEndCondition 
    {
        /// <summary>
        /// The counters also serve as medal counts in Notice_GameResult.medalinfo.
        /// </summary>
        public int          ko;                     // 전멸            0->1
        public int          giveup;                 // 포기          1 ->2 ->3
        public int          boss;                   // 보스파괴?       1
        public Int32        takenBossMedals;        //!< 습득 보스 훈장 개수..
        /// <summary>
        /// Counts passes in a row.
        /// </summary>
        public int          combo;                  //!< pass streaks
    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 게임 플레이어에 대한 추가 정보.
    /// @file GamePlayerParameterDesc.cs
    //-------------------------------------------------------------------------
    public class GamePlayerParameterDescEx : GamePlayerParameterDesc
    {
        /// <summary>
        /// Rank-game additions sent at game start.
        /// </summary>
        public int streakwin;       //!< Rank Game은 연승 정보를 추가 제공해야 한다.
        public int btpt;
        public int league_grade;
        public string nickname;
    }
}
