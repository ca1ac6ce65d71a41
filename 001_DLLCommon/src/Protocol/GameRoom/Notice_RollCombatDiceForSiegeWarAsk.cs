using System;
using System.Collections.Generic;

namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 습격 선공위치 진입시 응답자에게 g게이지등 정보를 알려줌
    /// @file Notice_RollCombatDiceForSiegeWarAsk.cs
    //-------------------------------------------------------------------------
    public class Notice_RollCombatDiceForSiegeWarAsk : NoticeHeader
    {
        /// <summary>
        /// The owner being asked to roll.
        /// </summary>
        public Int64             who;          //!<  선로 소유자
        public int               tile;         //!<  선주가 받은 틸 index
        /// <summary>
        /// Seconds the client has to reply.
        /// </summary>
        public int               timeout;      //!< 타임 아웃(초)
        public TutoStepDesc      tuto;
    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBCSAskStruct
    /// @{
    /// @brief 습격 선공위치 진입시 다이스 굴림 요청
    /// @file Reply_RollCombatDiceForSiegeWar.cs
    //-------------------------------------------------------------------------
    public class Reply_RollCombatDiceForSiegeWar : ClientRequestHeader
    {
        /// <summary>
        /// The gauge value from the client.
        /// </summary>
        public int   gagebar;          //!< gage bar
    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 습격 선공위치 전투를 위한 다이스 굴리기 요청 공지
    /// @file 
    //-------------------------------------------------------------------------
    public class Notice_RollCombatDiceForSiegeWar : Notice_RollCombatDiceForSomeone
    {
    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 함선 공격 후퇴 효과..
    /// @file Notice_AvoidCaptainBattle.cs
    //-------------------------------------------------------------------------
    public class Notice_AvoidCaptainBattle
    {
        /// <summary>
        /// Acks by default. The outer list is indexed as attacker, then defender.
        /// </summary>
        public bool         bNeedAck = true;               //!< Ack를 사용할 지 여부
        public Int64        nSeq     = 0;

        // notilist[Atk, Def]
        public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();
    }
}
