namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBCSRequestStruct
    /// @{
    /// @brief 게임중 접속 유지 Request
    /// @file 
    //-------------------------------------------------------------------------
    public class Request_KeepAlive : ClientRequestHeader
    {
    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCReplyStruct
    /// @{
    /// @brief  게임중 접속 유지 Response
    /// @file 
    //-------------------------------------------------------------------------
    public class Response_KeepAlive : ResponseHeader
    {
    }
}
