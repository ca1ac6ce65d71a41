namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief Notice by sequence 문서,
    /// @file SubNotificationDesc.cs
    //-------------------------------------------------------------------------
    public class SubNotificationDesc
    {
        /// <summary>
        /// The protocol type that tells the client how to parse jsondata.
        /// </summary>
        public GameRoomProtocolType t_idx;          //!< 게임 룸 프로토콜 인덱스
        /// <summary>
        /// The nested message serialized as JSON.
        /// </summary>
        public string               jsondata;       //!< JSON(Netowrk)으로 생성된 데이타
    }
}
