using System.Collections.Generic;
using DLL_Common.Tile;
using DLL_Common.SkillEffectNotificationObjects;

namespace DLL_Common.Protocol.GameRoom
{
    /// <summary>
    /// 캡틴 간의 전투
    /// </summary>

    //방마다 정보 갱신
    public class CombatNode
    {
        public long uid;
        public int tileidx;
        public int curHP;
        public int maxHP;
        public bool bDeath;
        public RollCombatDiceResultInfo diceInfo;
    }

    /// <summary>
    /// Captain combat result; bNeedAck defaults to true, so the receiver is expected to acknowledge
    /// it by nSeq.
    /// </summary>
    public class Notice_CaptainCombat
    {
        public bool bNeedAck = true;
        public long nSeq = 0;

        /// <summary>
        /// result is the final winner and onwer holds the winner's uid; both sides must agree on
        /// how they relate.
        /// </summary>
        public int result; //최종승자
        public int tileidx;
        public long onwer; //승자 uid

        public int totdmg;

        public int offencer_extra_dice;
        public int defender_extra_dice;

        //캡틴 정보
        public CombatNode offencer = new CombatNode();
        public CombatNode defender = new CombatNode();

        /// <summary>
        /// Each inner list is one group of sub-notices, played before the arrival cutscene and
        /// before notilist.
        /// </summary>
        public List<List<SubNotificationDesc>> pre_notilist = new List<List<SubNotificationDesc>>();
        //본부 도착 타일 컷씬 이전에 일어님 이벤트

        //SubNoti를 넣는 이유는 ResMobClient에서도 SNotice_* 하는 번거러움을 최소화하기 위함이다.
        //서버에서는 reactive규칙상 일일히 만든거 다 참조하기 때문에, 따로 list안에 모으는게 필요
        //이유 ? SN들을 구분할 필요가 없을때 : RM에서는 SN만으로 처리 하기 때문에
        public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();

        #region 요새 스타일로 변형

        //보급지 조합 리스트 정보 갱신
        public List<FortressComboInfo> giver_fortressComboInfoList = new List<FortressComboInfo>();
        /// <summary>
        /// Giver and receiver lists are kept apart so each side's fortress combo UI can be
        /// refreshed on its own.
        /// </summary>
        public List<FortressComboInfo> receiver_fortressComboInfoList = new List<FortressComboInfo>();

        // Notice_CaptainCombat_ResMob 의 HandleNotification 에서 작동함...
        public List<SubNotificationDesc> demolish_list = new List<SubNotificationDesc>();   // 철거 예고 // 서바이벌 오브 네이션즈
        #endregion
    }
}
