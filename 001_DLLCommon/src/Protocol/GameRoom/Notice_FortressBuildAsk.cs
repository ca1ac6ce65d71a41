using System;

namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 행성에 요새를 건설 Ack 공지.
    /// @file Notice_FortressBuildAsk.cs
    //-------------------------------------------------------------------------
    public class Notice_FortressBuildAsk
    {
        /// <summary>
        /// Defaults to no ack. timeout is in seconds.
        /// </summary>
        public bool         bNeedAck = false;               //!< Ack를 사용할 지 여부
        public Int64        nSeq     = 0;

        public Int64        who;
        public int          whereTileIdx;
        public int          lv;
        public int          nextLv;
        /// <summary>
        /// The gold cost to reach nextLv.
        /// </summary>
        public int          nextGoldCost;
        public int          timeout;          //!< 타임 아웃(초)
        public TutoStepDesc tuto;
    }
}
