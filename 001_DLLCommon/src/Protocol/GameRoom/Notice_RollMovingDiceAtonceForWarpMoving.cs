using System.Collections.Generic;
using DLL_Common.Enums;

namespace DLL_Common.Protocol.GameRoom
{
    //워프 이동 시 보내는 Noti
    //어떤 이면에서는 CrewCardSkillForWarpMoving 과 두루뭉실한 의도는 같다. Skill '과 Card'
    //일단 집중적으로 분리작업 들어감
    public class Notice_WarpMovingAtOnce : Notice_WarpMoving
    {
        //플레이어 갱신
        public List<int> canwarptileidxlist = new List<int>();

        /// <summary>
        /// These three fields are sent only on this subclass; the crew-card variant carries cidx
        /// and efidx instead.
        /// </summary>
        public RewardType category; //온원스킬
        public int cidx;
        public int clv;

        public Notice_WarpMovingAtOnce()
        {
        }
    }

    //2015.02.11 Moving 메시지에 대한 변경
    //notilist를 따로 만든다.
    //어차피 기존도 노티는 한번에 보내기 위해 움직일 때마다 타일별로 노티를 따로 만들어서 합치니까
    //이걸 따로 짜는게 깔끔하다. (가독성도 쬐끔 위해서)
    public class Notice_WarpMovingByCrewCard : Notice_WarpMoving
    {
        /// <summary>
        /// cidx with efidx names the crew card and its effect that caused the warp.
        /// </summary>
        public int cidx;
        public int efidx;
        public Notice_WarpMovingByCrewCard()
        {
        }
    }
}
