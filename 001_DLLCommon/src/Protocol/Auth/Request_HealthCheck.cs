namespace DLL_Common.Protocol.Auth
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBQCRequestStruct
    /// @{
    /// @brief BB게임 서버에 상태 점검을 요청하는 문서입니다.
    /// @file Request_HealthCheck.cs
    //-------------------------------------------------------------------------
    public class Request_HealthCheck
    {
    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCReplyStruct
    /// @{
    /// @brief BB게임 서버의 상태 점검 응답 문서입니다.
    /// @file Response_HealthCheck.cs
    //-------------------------------------------------------------------------
    public class Response_HealthCheck
    {
		/// <summary>
		/// Same result pair as the other responses. The request itself carries no fields.
		/// </summary>
		public int	    rt;							/// 트랜잭션에 대한 '성공/실패/주어진 패킷 처리 시간 초과', 실패시 응답에 대한 상세 사유를 전송	//rt 필드
        /// <summary>
        /// Defaults to an empty string, not null.
        /// </summary>
        public string   rt_if = "";                  //트랜잭션에 대한 서버의 응답 상세 정보 
    }
}
