namespace DLL_Common.Protocol.Lobby
{
    //코드 체크
    //타입만
    public class Response_LinkDevice_CheckCode : ResponseHeader
    {
        /// <summary>
        /// Nickname of the user who entered the code.
        /// </summary>
        public string nickname;//입력자 정보
    }
}
