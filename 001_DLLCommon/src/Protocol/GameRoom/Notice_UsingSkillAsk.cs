namespace DLL_Common.Protocol.GameRoom
{
    /// <summary>
    /// If who does not answer within timeoutsec, the server sends the answer on its own.
    /// </summary>
    public class Notice_UsingSkillAsk : NoticeHeader
    {
        public long who; //누구에게 물어봐야하는지
        public int timeoutsec; //몇초 제한인지. 제한시간내에 대답이 없으면 알아서 보내준다.
       
        //튜토리얼
        public TutoStepDesc tuto = null;
    }
}
