using System.Collections.Generic;
using DLL_Common.Tile;
using DLL_Common.SkillEffectNotificationObjects;

//턴을 준비
//준비되면 Notice_StartTurn를 호출
namespace DLL_Common.Protocol.GameRoom
{
    /// <summary>
    /// Sent before Notice_StartTurn; alarm_list and reactive_notilist are flat lists, while
    /// notilist groups sub-notices.
    /// </summary>
    public class Notice_PrepareTurn : NoticeHeader
    {
        //턴 수 정보
        public long uid;

        public int curTurn; 
        public int maxTurn;
        public int curRound;
        public int maxRound;

        public List<SubNotificationDesc> alarm_list = new List<SubNotificationDesc>();
        public List<SubNotificationDesc> reactive_notilist = new List<SubNotificationDesc>();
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
