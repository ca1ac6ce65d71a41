using System;
using System.Collections.Generic;


namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief Notice by sequence 문서,
    /// @file Notice_WarpAsk.cs
    //-------------------------------------------------------------------------
    public class Notice_WarpAsk
    {
        /// <summary>
        /// Defaults to no ack.
        /// </summary>
        public bool           bNeedAck = false;               //!< Ack를 사용할 지 여부
        public Int64          nSeq     = 0;

        public int              shipidx;        //!< ShipGear Index,

        public Int64            who;            // 참여 유저.
        public int              tile;

        /// <summary>
        /// The tiles the player may choose from. Reply_WarpAsk.dest should be one of them.
        /// </summary>
        public List<int>        canwarptileidxlist  = new List<int>();  //!< 문쪽 위치로 갈 수 있는 타일 인덱스 목록
    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBCSAskStruct
    /// @{
    /// @brief 문쪽으로 가는 타일 인덱스에 대한 응답
    /// @file Reply_WarpAsk.cs
    //-------------------------------------------------------------------------
    public class Reply_WarpAsk : ClientRequestHeader
    {
        /// <summary>
        /// The chosen destination tile index.
        /// </summary>
        public int   dest;
    }
}
