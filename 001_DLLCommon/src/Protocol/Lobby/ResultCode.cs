namespace DLL_Common.Protocol.Lobby
{
    /// <summary>
    /// Compared with ResponseHeader.rt as is, so these are int constants.
    /// </summary>
    public static class ResultCode
    {
        public const int SUCCESS = 0;
    }
}
