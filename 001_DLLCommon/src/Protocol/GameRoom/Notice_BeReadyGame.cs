using System;
using System.Collections.Generic;

namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 본인 인증 완료후 BB2.0 Match 서버로 게임 서버 매칭 생성을 요청하는 REQUEST 문서입니다.
    /// @file Notice_BeReadyGame.cs
    /// @remark  대기중인 사용자가 없을 경우. 게임 서버 진입 대기 상태로 수행합니다.
    //-------------------------------------------------------------------------
    public class Notice_BeReadyGame
    {
        /// <summary>
        /// The room id.
        /// </summary>
        public Int64        grid;                   //!< 생성된 게임 룸 룰 아이디
        public int      roomstate;

        public class TurnNode
        {
            /// <summary>
            /// A uid paired with a tid.
            /// </summary>
            public Int64    uid;
            public int      tid;
        }


        public class PlayerInfo
        {
            /// <summary>
            /// deck and primeinfo are created up front, so they are never null.
            /// </summary>
            public DLL_Common.UserAssets.DeckData     deck = new DLL_Common.UserAssets.DeckData();
            public GamePlayerParameterDescEx          primeinfo = new GamePlayerParameterDescEx();
        }

        /// <summary>
        /// The order of the entries is the turn order.
        /// </summary>
        public List<TurnNode>      turnOrders = new List<TurnNode>();    //!< 턴 방식
        public List<PlayerInfo>    playerinfolist = new List<PlayerInfo>();  //!< 느낌표 정보
        
        /// <summary>
        /// Defaults to board template 1.
        /// </summary>
        public int      bbidx = 1;           //!< 보드판 템플릿. 현재 1번까지 하드코드되서 사용됨
        public int      tilelist_key;       //!< 타일 섞기 컨트롤 무작위 생성 리 타일 리스트에서 사용됨.
        public int      tuto_step;
    }


    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 게임 시작 알림.
    /// @file Notice_StartGame.cs
    //-------------------------------------------------------------------------
    public class Notice_StartGame
    {
        public bool         bNeedAck = true;               //!< Ack를 사용할 지 여부
        public Int64        nSeq     = 0;

        /// <summary>
        /// Acks by default.
        /// </summary>
        public int          tuto_step;
    }


    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBCCAckStruct
    /// @{
    /// @brief 공지 EVENT nSeq 확인
    /// @file Ack_NoticeRead .cs
    //-------------------------------------------------------------------------
    public class Ack_NoticeRead :  ClientRequestHeader
    {
        /// <summary>
        /// Echoes the nSeq of the notice being acknowledged.
        /// </summary>
        public Int64          nSeq;       //!< 처리 완료 하였음.
    }

}
