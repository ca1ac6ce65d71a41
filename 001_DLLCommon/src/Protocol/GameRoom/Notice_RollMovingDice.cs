using System.Collections.Generic;
using DLL_Common.SkillEffectNotificationObjects;
using DLL_Common.Tile;

namespace DLL_Common.Protocol.GameRoom
{
    /// <summary>
    /// Per-tile notices are grouped by tidx in crossing order; start_notilist plays before the move
    /// and arrive_notilist before the arrival cutscene.
    /// </summary>
    public class Notice_RollMovingDice
    {
        public bool bNeedAck = true;
        public long nSeq = 0;

        public bool bAuto = false;
        public int totGold;

        /// <summary>
        /// pos_anchor is where the piece stood before this move.
        /// </summary>
        public RollMovingDiceResultInfo rmdResult;
        public int pos_anchor;                      // 이동전 위치

        public TurnGameEntityIDDesc who = new TurnGameEntityIDDesc();

        //타입이 꼭 useritem이 아닐수도 있다.
        //타일효과들
        public List<TileBaseSubNotifications> notilist = new List<TileBaseSubNotifications>();
        /// <summary>
        /// Holds the notices for one tile, keyed by tidx.
        /// </summary>
        public class TileBaseSubNotifications{//한타일에대한 노티들
            public int tidx;
            public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();
            
        }
        //도착 타일 컷씬 이전에 스킬에 의한 상황(보물 사냥, 선물)
        public List<List<SubNotificationDesc>> arrive_notilist = new List<List<SubNotificationDesc>>();

        public List<List<SubNotificationDesc>> start_notilist = new List<List<SubNotificationDesc>>();
       
        #region 요새 정보 갱신
        //보급지 조합 리스트 정보 갱신
        //하나의 룸에서 캡틴 2명이서 전투하는 상황 + 나머지 판세들 상태 업데이트
        // <uid, fortcombolist> 결제상, UI 변경이 필요한 user에 대한 정보
        public Dictionary<long, List<FortressComboInfo>> fortcomboupdatelist = new Dictionary<long, List<FortressComboInfo>>();

        // Notice_CaptainCombat_ResMob 의 HandleNotification 에서 작동함...
        public List<SubNotificationDesc> demolish_list = new List<SubNotificationDesc>();   // 철거 예고 // 서바이벌 오브 네이션즈
        #endregion
    }
}
