namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBCSAskStruct
    /// @{
    /// @brief 행성에 요새를 건설 Ack 응답.
    /// @file Reply_FortressBuildAsk.cs
    //-------------------------------------------------------------------------
    public class Reply_FortressBuildAsk : ClientRequestHeader
    {
        /// <summary>
        /// true to build, false to decline.
        /// </summary>
        public bool         bBuild;
    }
}
