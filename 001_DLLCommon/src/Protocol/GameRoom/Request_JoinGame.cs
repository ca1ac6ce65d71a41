using System;

namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBCSRequestStruct
    /// @{
    /// @brief BB자유 게임 서버에 매칭 게임 시작을 요청하는 문서입니다.
    /// @file Request_JoinGame.cs
    //-------------------------------------------------------------------------
    public class Request_JoinGame : ClientRequestHeader
    {
        /// <summary>
        /// The default game info string, sent when the caller does not set one.
        /// </summary>
        public string geinfo = "RankGame-BB1";
    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCReplyStruct
    /// @{
    /// @brief BB자유 게임 서버에 매칭 게임 시작을 요청하는 응답 문서입니다.
    /// @file Response_JoinGame.cs
    //-------------------------------------------------------------------------
    public class ResponseHeader
    {
        /// <summary>
        /// The result code shared by game room responses.
        /// </summary>
        public int      rt;                      //!< 트랜잭션에 대한 '성공/실패/주어진 패킷 처리 시간 초과', 실패시 응답에 대한 상세 사유를 전송

    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCReplyStruct
    /// @{
    /// @brief BB자유 게임 서버에 매칭 게임 시작을 요청하는 응답 문서입니다.
    /// @file Response_JoinGame.cs
    //-------------------------------------------------------------------------
    public class Response_JoinGame : ResponseHeader
    {
        /// <summary>
        /// The room id to use as grid in later requests.
        /// </summary>
        public Int64    grid;                   //!< 생성된 게임 룸 아이디
        public string   geinfo;                  //!< 게임 정보
        public int      roomstate;
    }
}
