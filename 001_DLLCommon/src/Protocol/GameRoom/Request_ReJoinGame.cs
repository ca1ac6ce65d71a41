using System;
using System.Collections.Generic;
using DLL_Common.Enums;
using DLL_Common.Enums.GameRoom;

namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBCSRequestStruct
    /// @{
    /// @brief 재접시 진행된 게임을 복원하도록 요청하는 문서입니다.
    /// @file Request_ReJoinGame.cs
    //-------------------------------------------------------------------------
    public class Request_ReJoinGame : ClientRequestHeader
    {
    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCReplyStruct
    /// @{
    /// @brief  진행된 게임을 복원하도록 요청하는 응답 문서입니다.
    /// @file Response_ReJoinGame.cs
    //-------------------------------------------------------------------------
    public class Response_ReJoinGame : ResponseHeader
    {
        /// <summary>
        /// The current and maximum round, for rebuilding the room state.
        /// </summary>
        public int      curRound;
        public int      maxRound;

        public int      curTurnIdx;
        /// <summary>
        /// The uid whose turn it currently is.
        /// </summary>
        public Int64    curTurnOwner;

        public class Player
        {
            // 참여한 유저의 UID
            public Int64    uid;
            // 각 함대 HP 상태
            public int      curHP;
            /// <summary>
            /// Each player's HP and gold are restored as current/max pairs.
            /// </summary>
            public int      maxHP;

            // 각 유저 골드 상태
            public int      curGold;
            public int      maxGold;

            // 패스 갯수.
            public int      passcnt;

            // 연승
            public int      streakwin;
            /// <summary>
            /// Rank data, in the same meaning as GamePlayerParameterDescEx.
            /// </summary>
            public int      btpt;

            public int      leaguegrade;
            public string   nickname;

            public class Cards
            {
                //카드 인덱스 목록
                public class Captaion
                {
                    /// <summary>
                    /// sidx is the server's card id and cidx is the client data index.
                    /// </summary>
                    public Int64  sidx;        //!< 서버에서 카드에 대한 식별 값
                    public int    cidx;        //!< 클라이언트 기초 데이터 참조 IDX
                    public int    lv;          //!< 레벨
                    public int    curCharge;   //!< 현재 차지 값
                    public int    maxCharge;   //!< 최대 차지 값
                }

                public class Ship
                {
                    public Int64  sidx;        //!< 서버에서 카드에 대한 식별 값
                    public int    cidx;        //!< 클라이언트 기초 데이터 참조 IDX
                    public int    lv;          //!< 레벨
                    public int    curCharge;   //!< 현재 차지 값
                    public int    maxCharge;   //!< 최대 차지 값
                }

                public class Crew
                {
                    public Int64  sidx;        //!< 서버에서 카드에 대한 식별 값
                    public int    cidx;        //!< 클라이언트 기초 데이터 참조 IDX
                    public int    lv;          //!< 레벨
                    /// <summary>
                    /// Crew cards send a used flag instead of charge values.
                    /// </summary>
                    public bool   bUsed;       //!< 사용여부
                }

                public List<Captaion>   captains = new List<Captaion>();
                public List<Ship>       ships    = new List<Ship>();
                public List<Crew>       crews    = new List<Crew>();
            }
            /// <summary>
            /// Starts as an empty list.
            /// </summary>
            public List<Cards>      cardinfos = new List<Cards>();
        }

        public class Boss
        {
            /// <summary>
            /// The boss HP state.
            /// </summary>
            public int      curHP;
            public int      maxHP;
        }

        // 게임판에 장착된 장비 아이템
        public class Equip
        {
            public DLL_Common.Enums.GameRoom.EffectEquipType    type;
            public int                                          tileidx;
            public Int64                                        casteruid;  // 장착 요청한 유저
            public Int64                                        targetuid;  // SCENE_STAR_TILE_X의 targetuid ?
            public int                                          efidx;      // ScStarTile.EFIDX, ScHorseGear의 Index
            public Int64                                        efseqid;    // 해당 Index Equip에 발생되는 고유 번호
            /// <summary>
            /// The rule that ends this equip.
            /// </summary>
            public eDestroyedWise                               wise;       // 파괴 조건
            public int                                          curtrun;    // 현재 turn
            /// <summary>
            /// Together with curtrun, tracks how many turns are left.
            /// </summary>
            public int                                          maxturn;    // 만료 turn..

            /// <summary>
            /// Read from the high 16 bits of type. For example, a type of 0x00030005 gives category
            /// 3.
            /// </summary>
            public DLL_Common.Enums.GameRoom.EffectCategory     category
            {
                get { return (DLL_Common.Enums.GameRoom.EffectCategory)((int)type >> 16); }
            }
        }

        //! Horse는 소유주가 있을 수 있다.
        public class Horse
        {
            public int      idx;                //!< MoveHorse Index
            public Int64    oweruid;            //!< 누구 건 지?
        }

        public class Tile
        {
            public int              idx;        //!< BattleBoardTiles Index
            /// <summary>
            /// null when the tile has no fortress.
            /// </summary>
            public Fortress         fort;       //!< Fortress
        }

        public class Fortress
        {
            public Int64            idx;        //!< Equips Index..
            public Int64            oweruid;    //!< 누구 건 지?
            public int              tileidx;
            /// <summary>
            /// Only meaningful when it is on.
            /// </summary>
            public int              stat;       //!< Off면 의미가 없다..
            public int              lv;         //!< lv
        }

        /// <summary>
        /// Every list starts empty. boss is always created.
        /// </summary>
        public List<Player>         players  = new List<Player>();
        public Boss                 boss     = new Boss();

        // tileidx = 배열의 index.
        // BattleBoardTiles Index. 4th Tiles가 의미 없을 수 있다.
        // 3rd Tiles 는 eBBTileStat_Star, eBBTileStat_Fort 중 하나는 무조건 있다.
        // 라운드 진행 중 요새가 파괴된 3rd Tiles는 Stat이 eBBTileStat_Star로 변경된다.
        public List<Tile>           tiles = new List<Tile>();
        // Move Horse Index
        public List<Horse>          horse = new List<Horse>();

        // Tiles 4th에 있다.
        public List<Equip>          horse_equips = new List<Equip>();
        // Tiles 4th에 있다.
        public List<Equip>          fort_equips  = new List<Equip>();
    }
}
