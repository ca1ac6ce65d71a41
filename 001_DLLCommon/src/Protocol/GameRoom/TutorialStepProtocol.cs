namespace DLL_Common.Protocol.GameRoom
{
    /// <summary>
    /// 튜토리얼 스텝 정보
    ///     ㄴ inStep : 이 스텝에서 서브 스텝중 어디냐에 따라 나름 특수 화된 시스템 메시지를 보여줘야하기 때문.
    /// </summary>
    public class TutoStepDesc
    {
        /// <summary>
        /// instep picks the sub-step inside tuto_step so the right system message can be shown.
        /// </summary>
        public int tuto_step;
        public int instep;
        public int popup_step;
    }
    
    //튜토리얼 스킵
    public class Request_Tutorial_Skip : ClientRequestHeader
    {
    }

    public class Response_Tutorial_Skip : ResponseHeader
    {
    }
}
