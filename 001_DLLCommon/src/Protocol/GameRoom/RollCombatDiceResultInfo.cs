using System.Collections.Generic;
using System.Linq;

namespace DLL_Common.Protocol.GameRoom
{
    /// <summary>
    /// Combat dice result; ResultNo is the sum of resultNoLis, for example a list of 4 and 2 gives
    /// 6.
    /// </summary>
    public class RollCombatDiceResultInfo : RollDiceResultInfo
    {
        public long owner;
        public int mdidx { get; set; }
        //기본주사위는 gameRoom.txt의 ok코드
        //결과에 대한 윈도우용 코드를 유니티 코드랑 정리함

        public bool bCri; //crit : 치명타 있냐?
        //치명타의 경우 pair로 두번 들어가지만,
        //   -> resultlist[0] : 공격수치
        //   -> resultlist[1] : 치명타
        //   -> bCri = true

        public int ResultNo { get { return this.resultNoLis.Sum(); }}//0~6
        /// <summary>
        /// On a critical hit this holds two entries, the attack value first and the crit value
        /// second, with bCri set.
        /// </summary>
        public List<int> resultNoLis = new List<int>();

        public RollCombatDiceResultInfo()
        {
        }
    }
}
