/*
 * Client request to roll the moving dice; c_1 and c_2 accompany the bUseC flag.
 */
namespace DLL_Common.Protocol.GameRoom
{
    public class Request_RollMovingDice : ClientRequestHeader
    {
        public int gagebar; //수치(1~100)
        public bool bUseC;  // 1 : use, 0 : no use
        public int c_1;
        public int c_2;
    }
}
