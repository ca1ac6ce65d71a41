using System;

namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBCSRequestStruct
    /// @{
    /// @brief BB자유 게임 서버에 매칭 게임 시작을 요청하는 문서입니다.
    /// @file Request_ReadyGame.cs
    //-------------------------------------------------------------------------
    public class Request_ReadyGame : ClientRequestHeader
    {
    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCReplyStruct
    /// @{
    /// @brief BB자유 게임 서버에 매칭 게임 시작을 요청하는 응답 문서입니다.
    /// @file Response_ReadyGame.cs
    //-------------------------------------------------------------------------
    public class Response_ReadyGame : ResponseHeader
    {
        /// <summary>
        /// Echoes the room being readied.
        /// </summary>
        public Int64    grid;                   //!< 생성된 게임 룸 룰 아이디
        public int      roomstate;
    }
}
