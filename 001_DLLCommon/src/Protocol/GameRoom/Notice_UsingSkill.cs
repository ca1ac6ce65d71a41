using System.Collections.Generic;
using DLL_Common.Enums;
using DLL_Common.Tile;

namespace DLL_Common.Protocol.GameRoom
{
    /// <summary>
    /// Broadcast of a used skill; notilist groups sub-notices and fortcomboupdatelist is keyed by
    /// uid for the users whose fortress combo UI must change.
    /// </summary>
    public class Notice_UsingSkill : NoticeHeader
    {
        public long caster_uid;
        public RewardType category;   //한번에 보내진 않으니까 category하나당 하나의 요청을 보낸다.
        public int cidx;    //스킬인덱스
        public int clv;     //스킬레벨
        public int remainHUC; //   남은 / 쓸거잖아, 레벨 2일 때, 상응하는 수치.

        public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();

        #region 요새 스타일로 변형
        //보급지 조합 리스트 정보 갱신
        //players of room join
        // <uid, fortcombolist> 결제상, UI 변경이 필요한 user에 대한 정보
        public Dictionary<long, List<FortressComboInfo>> fortcomboupdatelist = new Dictionary<long, List<FortressComboInfo>>();

        // Notice_CaptainCombat_ResMob 의 HandleNotification 에서 작동함...
        public List<SubNotificationDesc> demolish_list = new List<SubNotificationDesc>();   // 철거 예고 // 서바이벌 오브 네이션즈
        #endregion
    }
}
