namespace DLL_Common.Protocol.Lobby
{
    public class Response_LinkDevice_GetCode : ResponseHeader
    {
        /// <summary>
        /// Kept as a string so leading zeros and characters are not lost.
        /// </summary>
        public string code;//숫자가 들어갈 수 있으니 string.
        public int remainsec;//sec
    }
}
