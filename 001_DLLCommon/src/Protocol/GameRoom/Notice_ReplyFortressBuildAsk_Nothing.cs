using System;
using System.Collections.Generic;

namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief [요새 공위치] 건설 응답:건설
    /// @file Notice_ReplyFortressBuildAsk_Build.cs
    //-------------------------------------------------------------------------
    public class Notice_ReplyFortressBuildAsk_Build
    {
        /// <summary>
        /// Acks by default.
        /// </summary>
        public bool         bNeedAck = true;               //!< Ack를 사용할 지 여부
        public Int64        nSeq     = 0;

        /// <summary>
        /// The meaning of each situation code is listed in this comment. Receivers should handle
        /// unknown values.
        /// </summary>
        public int  situation;                //!< 0 pass build, 1 try build, 2 upgrade build, 99 reserved
        public Int64 who;
        public int  cost;
        public int  whereTileIdx;
        public int  lv;
        public DLL_Common.Enums.BattleBoardTileFortBuildType   ftype;

        /// <summary>
        /// Grouped sub-notifications. The list starts empty, not null.
        /// </summary>
        public List<List<SubNotificationDesc> > notilist = new List<List<SubNotificationDesc> >();
        /// <summary>
        /// The player's gold total after the cost.
        /// </summary>
        public int totGold;

        /// <summary>
        /// The combo states after this build. Starts as an empty list.
        /// </summary>
        public List<FortressComboInfo> fortressComboInfoList = new List<FortressComboInfo>();
    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief [요새 공위치] 건설 응답:건설하지 않음
    /// @file Notice_ReplyFortressBuildAsk_Nothing.cs
    //-------------------------------------------------------------------------
    public class Notice_ReplyFortressBuildAsk_Nothing
    {
        /// <summary>
        /// Sent when the player declines to build. It carries only who and where.
        /// </summary>
        public bool         bNeedAck = true;               //!< Ack를 사용할 지 여부
        public Int64        nSeq     = 0;

        public Int64 who;
        public int  whereTileIdx;
    }
}
