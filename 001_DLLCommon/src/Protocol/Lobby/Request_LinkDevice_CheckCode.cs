namespace DLL_Common.Protocol.Lobby
{
    public class Request_LinkDevice_CheckCode : ClientRequestHeader
    {
        public string code;
    }
    //즉 15초 카운트당 8회 검사니까, 연산은 꽤 한다는 얘긴데...응...
    //음.. 22번 부를수 있고.
    //뭐 한두명이 쓰면 한 22회 되지.. ㅡㅡ;;
    //15/8
}
