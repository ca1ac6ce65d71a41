using System;
using System.Collections.Generic;

namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 행성 주인을 대상으로 보스행성 전투를 위한 다이스 굴리기 요청 Ack 공지.
    /// @file Notice_RollCombatDiceForBossCombatAsk.cs
    //-------------------------------------------------------------------------
    public class Notice_RollCombatDiceForBossCombatAsk
    {
        /// <summary>
        /// Defaults to no ack. nSeq numbers the notice for Ack_NoticeRead.
        /// </summary>
        public bool         bNeedAck = false;               //!< Ack를 사용할 지 여부
        public Int64        nSeq     = 0;

        /// <summary>
        /// Created up front so it is never null. tuto stays null unless set.
        /// </summary>
        public GamePlayerParameterDesc  who     = new GamePlayerParameterDesc();  //!< 누구에게 ?
        public int          boss_HP;          //!< 보스 몬스터 HP
        /// <summary>
        /// Seconds the client has to reply.
        /// </summary>
        public int          timeout;          //!< 타임 아웃(초)
        public TutoStepDesc tuto;
    }

    /// <summary>
    /// Base for client requests. uid is the sender and grid is the game room.
    /// </summary>
    public class ClientRequestHeader
    {
        public Int64        uid;    //!< 요청 클라이언트의 UID
        public Int64        grid;   //!< 대상 게임룸
    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBCSAskStruct
    /// @{
    /// @brief 행성 주인의 보스행성 전투를 위한 다이스 굴리기 응답 Ack.
    /// @file Reply_RollCombatDiceForBossCombat.cs
    //-------------------------------------------------------------------------
    public class Reply_RollCombatDiceForBossCombat : ClientRequestHeader
    {
        /// <summary>
        /// The gauge value from the client.
        /// </summary>
        public int   gagebar;          //!< gage bar
    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 보스 파괴시 결과(Boss & Owner 다이스)를 공지 한다.
    /// @file Notice_BossCombat.cs
    //-------------------------------------------------------------------------
    public class Notice_BossCombat
    {
        /// <summary>
        /// This notice asks for an ack by default, unlike the Ask notices, which default to false.
        /// </summary>
        public bool         bNeedAck = true;               //!< Ack를 사용할 지 여부
        public Int64        nSeq     = 0;

        /// <summary>
        /// Only 0 means victory.
        /// </summary>
        public int   result;                    //!< 0=승리, 그 외 실패 
        public int   totdmg;

        /// <summary>
        /// These dice are null unless set. slayer_sync is always created.
        /// </summary>
        public RollCombatDiceResultInfo   slayer_dice;     //!< slayer의 주사위
        public RollCombatDiceResultInfo   boss_dice;       //!< boss의 주사위
        public GamePlayerParameterDesc    slayer_sync = new GamePlayerParameterDesc();  //!< 슬레이어의 동기화 정보

        public int   bossHP;
        public bool  bossKill;
        public Int32 takenBossMedals;
        
        public int   slayer_extra_dice; //!< 슬레이어 extra dice result 

    
        /// <summary>
        /// Lists of lists: each inner list is one group of sub-notifications.
        /// </summary>
        public List<List<SubNotificationDesc>> pre_notilist = new List<List<SubNotificationDesc>>(); //!보스 스킬
        public List<List<SubNotificationDesc>> notilist     = new List<List<SubNotificationDesc>>();  //!< slayer의 스킬
    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 행성 주인을 대상으로 전투를 위한 다이스 굴리기 요청 공지
    /// @file Notice_RollCombatDiceForSomeone.cs
    //-------------------------------------------------------------------------
    public class Notice_RollCombatDiceForSomeone
    {
        public bool         bNeedAck = false;               //!< Ack를 사용할 지 여부
        public Int64        nSeq     = 0;

        /// <summary>
        /// The target's uid as a plain Int64, not a GamePlayerParameterDesc.
        /// </summary>
        public Int64                    who;      //!< 누구에게 ?
        public RollCombatDiceResultInfo dice;     //!< 주사위

        //!< notilist[0] EXUg를 위한 SubNotificationDesc
        //!< notilist[1] devinweet_skill_01_for_user_effect1 ~ N
        //!< notilist[2] N…
        public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();
    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 보스 행성 전투를 위한 다이스 굴리기 요청 공지
    /// @file 
    //-------------------------------------------------------------------------
    public class Notice_RollCombatDiceForBossCombat : Notice_RollCombatDiceForSomeone
    {
    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCReplyStruct
    /// @{
    /// @brief 주사위 값 강제 조정 처리 문서입니다.
    /// @file Cheat_SetCombatResult.cs
    //-------------------------------------------------------------------------
    public class Cheat_SetCombatResult : ClientRequestHeader
    {
		/// <summary>
		/// Debug control: bUse turns the forced result on.
		/// </summary>
		public bool bUse;    
        public int  flag;//!< 콤보로 대체됨
    }
}
