namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBCSAskStruct
    /// @{
    /// @brief 일반적인 서버에러 응답
    /// @file CommonErrorResponse.cs
    //-------------------------------------------------------------------------
    public class CommonErrorResponse : ResponseHeader
    {
        /// <summary>
        /// The request number that failed, so the client can match it.
        /// </summary>
        public int              reqn;           //!< 원본 요청(실패) 번호
    }
}
