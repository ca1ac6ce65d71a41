using System;
using System.Collections.Generic;

namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 습격 선공위 이동 - 선로 점거 시도(전투) 응답 Ack 공지.
    /// @file Notice_ReplySiegeWarAsk_Battle.cs
    //-------------------------------------------------------------------------
    public class Notice_ReplySiegeWarAsk_Battle
    {
        /// <summary>
        /// Defaults to no ack.
        /// </summary>
        public bool         bNeedAck = false;               //!< Ack를 사용할 지 여부
        public Int64        nSeq     = 0;

        public GamePlayerParameterDesc   giver   = new GamePlayerParameterDesc();    //!< 누가 통행료를 내는지 ?
        public GamePlayerParameterDesc   receiver= new GamePlayerParameterDesc();    //!< 누구에게 ?

        public bool     bInvaderDeath;      //!<  공격자 사망 확인
        public bool     bInvaderBankrupt;   //!<  공격자 파산 확인
        /// <summary>
        /// true covers any outcome in the invader's favour.
        /// </summary>
        public bool     bInvaderWin;        //!<  공격자 승리(즉, 오너 파산, 파괴 등등...)
        public int      toll;               //!<  파괴되었을 때의 선로 도착 수수료
        public int      totdmg;             //!< 공격에서 방어로 전달되는 총 데미지

        /// <summary>
        /// Dice are null unless set.
        /// </summary>
        public RollCombatDiceResultInfo   giver_dice;     //!< giver의 주사위
        public RollCombatDiceResultInfo   receiver_dice;  //!< receiver의 주사위
        public Int32   whereTileIdx; 

        /// <summary>
        /// One extra die result for each side.
        /// </summary>
        public int invader_extra_dice; //!< 공격자 extra dice result 
        public int defender_extra_dice; //!< 방어자 extra dice result 

        //!< notilist[0] user skill, notilist[1] other user skill
        public List<List<SubNotificationDesc>>  pre_notilist = new List<List<SubNotificationDesc>>();
        //!< 요새 reaction
        public List<SubNotificationDesc>  post_notilist = new List<SubNotificationDesc>();
        /// <summary>
        /// Combo states for each side after the battle. Both lists start empty.
        /// </summary>
        public List<FortressComboInfo>  giver_fortressComboInfoList = new List<FortressComboInfo>();
        public List<FortressComboInfo>  receiver_fortressComboInfoList = new List<FortressComboInfo>();
        //!< List<SubNotificationDesc>  demolish_list 철거 정보
        public List<SubNotificationDesc>  demolish_list = new List<SubNotificationDesc>();
    }
}
