using System;

namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief Notice common Header .
    /// @file NoticeHeader.cs
    //-------------------------------------------------------------------------
    public class NoticeHeader
    {
        /// <summary>
        /// A shared ack header. Notices that inherit from it default to no ack.
        /// </summary>
        public bool         bNeedAck = false;               //!< Ack를 사용할 지 여부
        public Int64        nSeq     = 0;
    }
}
