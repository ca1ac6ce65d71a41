using System;
using System.Collections.Generic;
using DLL_Common.Enums;
using DLL_Common.UserAssets;


namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 게임 종료.
    /// @file Notice_EndGame.cs
    //-------------------------------------------------------------------------
    public class Notice_EndGame
    {
        /// <summary>
        /// Acks by default.
        /// </summary>
        public bool         bNeedAck = true;               //!< Ack를 사용할 지 여부
        public Int64        nSeq     = 0;

        // winner가 0인데 bDraw가 false라면 무승부 ?
        public bool         bEndRound;          //라운드 종료
        /// <summary>
        /// When bDraw is true, winner is not the deciding field.
        /// </summary>
        public bool         bDraw;              //무승부
        public Int64        winner;             //승자 UID

        /// <summary>
        /// Created so it is never null.
        /// </summary>
        public GameEndCondition endInfo = new GameEndCondition();  //!< 승리 조건
        // 최종 점수
        public List<PlayerScoreNode>    pslist = new List<PlayerScoreNode>();       //!< player score list

        //!< notilist[0] EXUg를 위한 SubNotificationDesc
        //!< notilist[1] devinweet_skill_01_for_user_effect1 ~ N
        //!< notilist[2] N…
        public List<SubNotificationDesc> notilist = new List<SubNotificationDesc>();
        /// <summary>
        /// null unless tutorial data is sent.
        /// </summary>
        public TutoStepDesc     tuto;

        // 요새 퍼펙트 보상을 위해..
        public class FortNode
        {
            // 해당 유저의 uid
            public Int64        uid;
            // 해당 유저의 요새 레벨 5 or 6^3 count. 발동 요새 카운트
            public int          cnt;
        }
        /// <summary>
        /// Defaults to null, not empty, so receivers must check for null.
        /// </summary>
        public List<FortNode>  fort_list = null;

        /// <summary>
        /// One score entry per player, with the same counters as GameEndCondition.
        /// </summary>
        public class PlayerScoreNode : GameEndCondition
        {
            public Int64    uid;
            public int      tid;
        }
    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 게임에 대한 최종 결과값.
    /// @file Notice_GameResult.cs
    //-------------------------------------------------------------------------
    public class Notice_GameResult
    {
        /// <summary>
        /// The per-player result, seen from the receiver's side.
        /// </summary>
        public bool         bDraw;                          //!< 무승부여부
        public bool         bWin;                           //!< 나의 승리 여부
        public int          chgGrade;                       //!< 변경된 레벨
        public bool         bFirstBBUpReward;               //!< BB UP 보상 여부

        public List<ItemCommonDesc>   bbup_rewards  = new List<ItemCommonDesc>();  //!< BB Up 보상 내역
        public RankGames.PlayerRankGameSummaryDesc    rankGameSummary = new RankGames.PlayerRankGameSummaryDesc(); //!< 전체에서 자신의 순위..
        public RankGames.LeagueSummaryDesc    leagueSummary   = new RankGames.LeagueSummaryDesc(); //!< 전체에서 자신의 순위..
        
        // 메달
        public GameEndCondition     medalinfo  = new GameEndCondition();        //!< 승리 조건

        // 골드  실제 증가 골드.   
        public int          origold;                        //!< 원래 증가 골드.
        /// <summary>
        /// The ori fields are the base gain and the sum fields include bonuses.
        /// </summary>
        public int          sumgold;                        //!< 합산 증가 골드.

        // 명성치
        public int          oribtpt;                        //!< 원래 증가 명성치
        /// <summary>
        /// The same pairing for reputation points.
        /// </summary>
        public int          sumbtpt;                        //!< 합산 증가 명성치

        /// <summary>
        /// null means there is nothing to sync. synch_tcList starts empty.
        /// </summary>
        public FinanceAssetWallets  synch_fcPack = null;       //!< 동기화 되어야하는 연구소 티켓
        public List<TicketAssets>   synch_tcList = new List<TicketAssets>();    //!< 동기화 되어야하는 연구소 티켓
        /// <summary>
        /// null when there is no bonus.
        /// </summary>
        public MoveDiceBonus        mdice_bonus  = null;       //!< 연구소에 도입된 몬스터 힌드럭스 
        /// <summary>
        /// null unless set.
        /// </summary>
        public BonusChestsCabinet   BCC;                        //!< 보너스 상자.
        public bool                 canViewAd;                  //!< 골드 획득 시에도 광고 볼수있는제...
        public bool                 bLimitGold;                  //!< 상시 골드 제한

        //!< 리그
        public int                  league_upgrade;

        //!< Game Mode 튜토리얼 이전버전을 유지하기 위해서 Notice_GameResult 데이터의 변경 없이..
        //!< 가이드 모드를 처리하기 위해서 Notice_GameResult 에 추가합니다.
        //!< Tutorial 정보입니다. 사실은 가이드 모드 정보 입니다.
        public class Tutorial
        {
            public int          tuto_step;                  //!< 지난 게임의 가이드 모드 단계.
            public int          instep;                     //!< 튜토리얼 모드 안에서의 단계.
            public int          next_tuto_step;             //!< 업데이트 된 가이드 모드 단계.
        }
        /// <summary>
        /// null unless this was a tutorial game.
        /// </summary>
        public Tutorial             tutorial = null;


        //!< 가이드 모드 정보입니다.
        public class GuideMode
        {
            public int          cur_step;                  //!< 지난 게임의 가이드 모드 단계.
            public int          next_step;                 //!< 업데이트 된 가이드 모드 단계.
        }
        /// <summary>
        /// null unless a guide mode step applies.
        /// </summary>
        public GuideMode             guidemode = null;
    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 게임룸에서 게임이 취소되었음을 알리는 알림문서입니다.
    /// @file Notice_GameCanceled.cs
    //-------------------------------------------------------------------------
    public class Notice_GameCanceled
    {
        /// <summary>
        /// The cancel reason as an ErrorCode.
        /// </summary>
        public ErrorCode    reason;                          //!< 취소된 이유
    }
}
