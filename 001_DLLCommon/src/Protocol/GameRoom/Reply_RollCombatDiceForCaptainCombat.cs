namespace DLL_Common.Protocol.GameRoom
{
    //방장만 명령을 보낼수 있음.
    public class Reply_RollCombatDiceForCaptainCombat : ClientRequestHeader
    {
        /// <summary>
        /// Expected range is 1 to 100, read as a percent.
        /// </summary>
        public int gagebar; //%(1~100)
    }
}
