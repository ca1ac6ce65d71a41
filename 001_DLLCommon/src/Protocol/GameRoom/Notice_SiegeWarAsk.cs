using System;

namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 공위치 도착시 Ack 공지.
    /// @file Notice_SiegeWarAsk.cs
    //-------------------------------------------------------------------------
    public class Notice_SiegeWarAsk 
    {
        /// <summary>
        /// Defaults to no ack.
        /// </summary>
        public bool         bNeedAck = false;               //!< Ack를 사용할 지 여부
        public Int64        nSeq     = 0;  
        
        public TurnGameEntityIDDesc who = new TurnGameEntityIDDesc();
        /// <summary>
        /// The toll offered as the alternative to a battle.
        /// </summary>
        public int               toll;          //!< 통행료
        public int               timeout;       //!< 타임 아웃(초)
        public TutoStepDesc      tuto;
    }
}
