/*
 * Result of one moving-dice roll; ResultNo and IsDouble are both derived from the faces in
 * resultNoLis.
 */
using System.Collections.Generic;
using DLL_Common.Tile;
using DLL_Common.Enums;
using DLL_Common.SkillEffectNotificationObjects;
using System.Linq;

namespace DLL_Common.Protocol.GameRoom
{
    public class RollMovingDiceResultInfo  : RollDiceResultInfo
    {
        public int destTileIdx;
        public int mdidx            { get; set; }
       
        public List<int> resultNoLis = new List<int>();
        /// <summary>
        /// Summed on every read, e.g. [3,4] gives 7; an empty list gives 0.
        /// </summary>
        public int ResultNo { get { return this.resultNoLis.Sum(); } }//1~6  
      
        public List<int> incomeGoldList = new List<int>(); //타일별 이동전 획득 금액
        public int repeatNo = 0;    //순서 표시 ?
        public bool bTwinkle = false;
       
        /// <summary>
        /// True only for exactly two equal faces, e.g. [5,5]; [5] or [2,3] give false.
        /// </summary>
        public bool IsDouble()
        {
            if (2 == this.resultNoLis.Count &&
                this.resultNoLis[0] == this.resultNoLis[1])
                return true;
            return false;
        }

        public RollMovingDiceResultInfo()
        {

        }
    }
}
