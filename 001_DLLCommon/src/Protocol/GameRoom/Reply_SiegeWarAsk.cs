namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBCSAskStruct
    /// @{
    /// @brief 공위치 도착시 응답 Ack.
    /// @file Reply_SiegeWarAsk.cs
    //-------------------------------------------------------------------------
    public class Reply_SiegeWarAsk : ClientRequestHeader
    {
        /// <summary>
        /// None is 0, so a reply whose decision was never set reads as None.
        /// </summary>
        public enum Decision
        {
            None    = 0,
            PayToll = 1,
            Battle  = 2
        }

        /// <summary>
        /// The server picks the PayToll or Battle notice based on this value.
        /// </summary>
        public Decision     decision;
    }
}
