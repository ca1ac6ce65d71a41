using System;

namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 습격 선공위 이동 - 통행료 지불 응답 Ack 공지.
    /// @file Notice_ReplySiegeWarAsk_PayToll.cs
    //-------------------------------------------------------------------------
    public class Notice_ReplySiegeWarAsk_PayToll
    {
        /// <summary>
        /// Defaults to no ack.
        /// </summary>
        public bool         bNeedAck = false;               //!< Ack를 사용할 지 여부
        public Int64        nSeq     = 0;

        public GamePlayerParameterDesc   giver   = new GamePlayerParameterDesc();    //!< 누가 통행료를 내는지 ?
        public GamePlayerParameterDesc   receiver= new GamePlayerParameterDesc();    //!< 누구에게 ?

        /// <summary>
        /// true when paying the toll bankrupted the giver.
        /// </summary>
        public bool    bGiverBankrupt;           //!< 파산 확인
        public Int32   whereTileIdx; 
        public int     toll;
    }
}
