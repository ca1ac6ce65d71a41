namespace DLL_Common.Protocol.GameRoom
{
    /// <summary>
    /// 프로토콜 타입인 게임방을 정의합니다.
    /// </summary>
    public enum GameRoomProtocolType
    {
        /// <summary>
        /// Negative values sit below Captain_Move = 0 so they can never collide with the positive
        /// request, response and notice codes. Their underlying values are part of the wire format
        /// and must not be renumbered.
        /// </summary>
        Ninja_Move = -4,                             //"닌자 무브" 데이터가
        /// <summary>
        /// Explicit values are assigned throughout this enum, so inserting a member between others
        /// never shifts existing codes. Still, never reuse a retired number while older clients may
        /// send it.
        /// </summary>
        Complete_Notice = -3,                        //"소비 알림" 데이터가
        /// <summary>
        /// Negative codes stay clear of the 1 to 157 room flow range and of the SNotice ranges from
        /// 1000001 upward.
        /// </summary>
        Wait_Notice = -2,                            //"대기 알림 데이터"가
        /// <summary>
        /// Adding another negative code means counting downward from -4, so that no existing value
        /// is reused.
        /// </summary>
        Fortress_Combo = -1,                         //"포트리스 콤보" 데이터가

        /// <summary>
        /// Type.0 캡틴 move
        /// </summary>
        Captain_Move = 0,                            //캡틴 무브

        /// <summary>
        /// Type.1 Error 응답
        /// </summary>
        ErrorResponse = 1,                           //에러응답

        /// <summary>
        /// Type.101 게임방 입장 요청
        /// </summary>
        Request_JoinGame = 101,

        /// <summary>
        /// Type.102 게임방 입장 응답 : 게임방에 입장한 정보를 반환한다.
        /// </summary>
        Response_JoinGame = 102,

        /// <summary>
        /// Type.103 게임방의 구성원(본인 포함)에게 준비를 요청하는 알림
        /// </summary>
        Notice_BeReadyGame = 103,

        /// <summary>
        /// Type.104 게임 준비 확인 요청
        /// </summary>
        Request_ReadyGame = 104,

        /// <summary>
        /// Type.105 게임 준비 확인 응답
        /// </summary>
        Response_ReadyGame = 105,

        /// <summary>
        /// Type.106 게임 시작 알림(모두 준비됨)
        /// </summary>
        Notice_StartGame = 106,

        /// <summary>
        /// Type.107 클라이언트의 알림 인식 확인 전송
        /// </summary>
        Ack_NoticeRead = 107,

        /// <summary>
        /// Type.108 게임 턴 시작 알림
        /// </summary>
        Notice_StartTurn = 108,

        /// <summary>
        /// Type.109 이동 주사위 굴리기 요청
        /// </summary>
        Request_RollMovingDice = 109,

        /// <summary>
        /// Type.110 이동 주사위 굴리기 요청에 대한 응답
        /// </summary>
        Response_RollMovingDice = 110,

        /// <summary>
        /// Type.111 이동 주사위 굴리기 결과 전파
        /// </summary>
        Notice_RollMovingDice = 111,

        /// <summary>
        /// Type.112 피도망으로 성채공격알림
        /// </summary>
        Notice_FortressAttackInvader = 112,

        /// <summary>
        /// Type.113 성채에서 도망요청
        /// </summary>
        Notice_SiegeWarAsk = 113,

        /// <summary>
        /// Type.114 함장전투 시작 전, 총독에게 알림
        /// </summary>
        Notice_CaptainCombat = 114,


        /// <summary>
        /// Type.115 성채에서 도망요청에 대한 응답
        /// </summary>
        Reply_SiegeWarAsk = 115,

        /// <summary>
        /// Type.116 성채에서 도망요청에 대한 응답 - 통행료 지불 알림
        /// </summary>
        Notice_ReplySiegeWarAsk_PayToll = 116,

        /// <summary>
        /// Type.117 성채에서 도망요청에 대한 응답 - 성채 공격(전투발생) 알림
        /// </summary>
        Notice_ReplySiegeWarAsk_Battle = 117,

        /// <summary>
        /// Type.118 건물 건축 요청
        /// </summary>
        Notice_FortressBuildAsk = 118,

        /// <summary>
        /// Type.119 건물 건축 요청에 대한 응답
        /// </summary>
        Reply_FortressBuildAsk = 119,

        /// <summary>
        /// Type.120 건물 건축 요청에 대한 응답 - 건축행위 알림
        /// </summary>
        Notice_ReplyFortressBuildAsk_Build = 120,

        /// <summary>
        /// Type.121 건물 건축 요청에 대한 응답 - 아무일도 없이 턴종료 후 다음 턴 실행
        /// </summary>
        Notice_ReplyFortressBuildAsk_Nothing = 121,

        /// <summary>
        /// Type.122 워프 게이트 사용 요청
        /// </summary>
        Notice_WarpAsk = 122,

        /// <summary>
        /// Type.123 워프 게이트 사용 요청에 대한 응답
        /// </summary>
        Reply_WarpAsk = 123,

        /// <summary>
        /// Type.124 워프 게이트를 사용하여 목표 인덱스로 배치
        /// </summary>
        Notice_WarpMoving = 124,

        /// <summary>
        ///  Type.125 보스 전투를 위한 우승판정 주사위 굴리기 요청
        /// </summary>
        Notice_RollCombatDiceForBossCombatAsk = 125,

        /// <summary>
        /// Type.126 보스 전투를 위한 우승판정 주사위 굴리기 요청에 대한 응답
        /// </summary>
        Reply_RollCombatDiceForBossCombat = 126,

        /// <summary>
        /// Type.127 보스전투 결과
        /// </summary>
        Notice_BossCombat = 127,

        /// <summary>
        /// Type.128 더블 기회 요청
        /// </summary>
        Notice_RollMovingDiceByDoubleAsk = 128,

        /// <summary>
        /// Type.129 스킬 사용 요청
        /// </summary>
        Request_UsingSkill = 129,

        /// <summary>
        /// Type.130 스킬 사용 응답
        /// </summary>
        Response_UsingSkill = 130,

        /// <summary>
        /// Type.131 스킬 사용 요청에 대한 전파
        /// </summary>
        Notice_UsingSkill = 131,

        /// <summary>
        /// Type.132 게임 종료 알림
        /// </summary>
        Notice_EndGame = 132,

        /// <summary>
        /// Type.133 게임 결과 통합 알림
        /// </summary>
        Notice_GameResult = 133,

        /// <summary>
        /// Type.134 치트
        /// </summary>
        Cheat_SetCombatResult = 134,

        /// <summary>
        ///  Type.135 함장 승부 주사위 굴리기 요청
        /// </summary>
        Notice_RollCombatDiceForCaptainCombatAsk = 135,

        /// <summary>
        /// Type.136 함장 승부 주사위 굴리기 요청에 대한 응답
        /// </summary>
        Reply_RollCombatDiceForCaptainCombat = 136,

        /// <summary>
        ///  Type.137 타운 승부 주사위 굴리기 요청
        /// </summary>
        Notice_RollCombatDiceForSiegeWarAsk = 137,

        /// <summary>
        /// Type.138 타운 승부 주사위 굴리기 요청에 대한 응답
        /// </summary>
        Reply_RollCombatDiceForSiegeWar = 138,

        /// <summary>
        /// Type.139 다음 차례로 턴변경을 알림(이동몬스터, 성채건설일때)
        /// </summary>
        Notice_PrepareTurn = 139,

        /// <summary>
        /// Type.140 함장전투 우승자 판정 알림
        /// </summary>
        Notice_RollCombatDiceForCaptainCombat = 140,

        /// <summary>
        /// Type.141 성채 도망 승자 판정 알림
        /// </summary>
        Notice_RollCombatDiceForSiegeWar = 141,

        /// <summary>
        /// Type.142 보스 전투 우승자 판정 알림
        /// </summary>
        Notice_RollCombatDiceForBossCombat = 142,

        /// <summary>
        /// Type. 143 함선 스킬 사용 요청(즉발)
        /// </summary>
        Request_UsingShipSkillAtOnce = 143,

        /// <summary>
        /// Type. 144 함선 스킬 사용 응답(즉발)
        /// </summary>
        Response_UsingShipSkillAtOnce = 144,

        /// <summary>
        /// Type. 145 워프 게이트 사용 - 이동몬스터(즉발)
        /// </summary>
        Notice_WarpMovingAtOnce = 145,

        /// <summary>
        /// Type. 146 포트리스 자동건축 발생
        /// </summary>
        Notice_AutoBuildFortress = 146,

        /// <summary>
        /// Type. 147 함선 스킬 사용 '선택' 요청
        /// </summary>
        Notice_UsingSkillAsk = 147,

        /// <summary>
        /// Type. 148 인가임 튜토리얼 종료 알림
        /// </summary>
        Notice_EndInGameTutorial = 148,

        /// <summary>
        /// Type.149 튜토리얼 스킵 요청
        /// </summary>
        Request_Tutorial_Skip = 149,

        /// <summary>
        /// Type.150 튜토리얼 스킵 응답
        /// </summary>
        Response_Tutorial_Skip = 150,

        /// <summary>
        /// Type.151 재접속 요청
        /// </summary>
        Request_ReJoinGame = 151,

        /// <summary>
        /// Type.152 재접속 응답
        /// </summary>
        Response_ReJoinGame = 152,

        /// <summary>
        /// Type.153 킵얼라이브(UDP) 요청
        /// </summary>
        Request_KeepAlive = 153,

        /// <summary>
        /// Type.154 킵얼라이브(UDP) 응답
        /// </summary>
        Response_KeepAlive = 154,

        /// <summary>
        /// Type.155 게임취소 전파
        /// </summary>
        Notice_GameCanceled = 155,

        /// <summary>
        /// Type.156 함장전투 회피 전파
        /// </summary>
        Notice_AvoidCaptainBattle = 156,

        /// <summary>
        /// Type. 157 함선스킬 '워프게이트' 사용 - 이동몬스터(즉발)
        /// </summary>
        Notice_WarpMovingByCrewCard = 157,

        // Read only by the client, which ignores them.
        Notice_RollMovingDiceByDoubleAsk_READ = 158,
        Notice_SelectReadyTurnQuater = 159,

        /// <summary>
        /// SNotice(시스템 알림) - 시작
        /// </summary>
        SNotice_Start = 1000001,

        /// <summary>
        /// (SEN_Captain_HP_Damage) 함장 타격 (함장 HP 감소)
        /// </summary>
        SNotice_SEN_Captain_HP_Damage = 1000002,

        /// <summary>
        /// (SEN_Captain_HP_Healing) 함장 HP회복
        /// </summary>
        SNotice_SEN_Captain_HP_Healing = 1000003,

        /// <summary>
        /// (SEN_Gold_Plus) 골드 획득
        /// </summary>
        SNotice_SEN_Gold_Plus = 1000004,

        /// <summary>
        /// (SEN_Gold_Minus) 골드 감소
        /// </summary>
        SNotice_SEN_Gold_Minus = 1000005,

        /// <summary>
        /// (SEN_Remove) 함선스킬, 성채스킬, 트랩스킬 추방
        /// </summary>
        SNotice_SEN_Remove = 1000006,

        /// <summary>
        /// (SEN_FortressStUP) 상대 성채 Level
        /// </summary>
        SNotice_SEN_FortressStUP = 1000007,

        /// <summary>
        /// (SEN_FortressStDN) 적 성채 스탯
        /// </summary>
        SNotice_SEN_FortressStDN = 1000008,

        /// <summary>
        /// (SEN_Trap_Shark) 상어 울린 알림
        /// </summary>
        SNotice_SEN_Trap_Shark = 1000009,

        /// <summary>
        /// (SEN_Trap_Gold_Burn) 화염 트랩에 의한 골드감소 
        /// </summary>
        SNotice_SEN_Trap_Gold_Burn = 1000010,

        /// <summary>
        /// (SEN_FortressBuild) 성채건축에 대한 알림
        /// </summary>
        SNotice_SEN_FortressBuild = 1000011,

        /// <summary>
        /// (SEN_Add) 함선스킬, 성채스킬, 트랩기능 추가
        /// </summary>
        SNotice_SEN_Add = 1000012,

        /// <summary>
        /// (SEN_FortressLvDN) 성채파괴 혹은 레벨 감소에 대한 알림
        /// </summary>
        SNotice_SEN_FortressLvDN = 1000013,

        /// <summary>
        /// (SEN_FortressRestore) 성채 원복에 대한 알림
        /// </summary>
        SNotice_SEN_FortressRestore = 1000014,

        /// <summary>
        /// (SEN_FortressDemolish) 성채에 대한 파괴 알림
        /// </summary>
        SNotice_SEN_FortressDemolish = 1000015,

        /// <summary>
        /// (SEN_Finish) 시스템 알림으로 부터 완료
        /// </summary>
        SNotice_SEN_Finish = 1000016,

        /// <summary>
        /// (SEN_Captain_HP_Damage_2) 정해진 HP만큼 데미지 입음
        /// </summary>
        SNotice_SEN_Captain_HP_Damage_2 = 1000017,

        /// <summary>
        /// (SEN_Captain_HP_Damage_BY_TRAP) 상어등의 트랩에 의한 체력감소
        /// </summary>
        SNotice_SEN_Captain_HP_Damage_BY_TRAP = 1000018,

        /// <summary>
        /// (SEN_Immune) 만능방패에 의한 면역
        /// </summary>
        SNotice_SEN_Immune = 1000019,

        /// <summary>
        /// (SEN_Captain_CombatBuff) 캡틴 전투 - 승리 메세지
        /// </summary>
        SNotice_SEN_Captain_CombatBuff = 1000020,

        /// <summary>
        /// (CoolTurn) 대포 발사 시, 주사위 없이 이동한 턴 숫자
        /// </summary>
        SNotice_CoolTurn = 1000021,

        /// <summary>
        /// (SEN_Captain_CombatBuff_Nodecide_WinAtk) 평화유지군 - 비기면 무조건 승리 공격에 의한 승리 메세지
        /// </summary>
        SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk = 1000022,

        /// <summary>
        /// (SEN_Gold_Stolen_Plus) 도적 - 성채를 통해 얻음
        /// </summary>
        SNotice_SEN_Gold_Stolen_Plus = 1000023,

        /// <summary>
        /// (SEN_Gold_Stolen_Minus) 도적 - 성채를 통해 압류당함
        /// </summary>
        SNotice_SEN_Gold_Stolen_Minus = 1000024,

        /// <summary>
        /// (SEN_Cantain_HP_Damage_DOT) DOT 독화살에 의해 턴마다 체력이 감소함
        /// </summary>
        SNotice_SEN_Cantain_HP_Damage_DOT = 1000025,

        /// <summary>
        /// (SEN_Captain_CombatBuff_ReduceDMG) 탱크 - 항상 2 감소 버프
        /// </summary>
        SNotice_SEN_Captain_CombatBuff_ReduceDMG = 1000026,

        /// <summary>
        /// (SEN_Arrive_FortressDemolish) 총독 - 도착시에 파괴
        /// </summary>
        SNotice_SEN_Arrive_FortressDemolish = 1000027,

        /// <summary>
        /// (SEN_Kick_MyHighLvFortress) 대포 - 고레벨 성채에 강제견학 발동(자기 자신이 활성화 한 경우)
        /// </summary>
        SNotice_SEN_Kick_MyHighLvFortress = 1000028,

        /// <summary>
        /// (SEN_Captain_CombatBuff_E_TakeMoreDMG) 홍 2호  - Enemy 가 진(Lose) 경우에 적용
        /// </summary>
        SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG = 1000029,

        /// <summary>
        /// (SEN_Trap_BuildAndStolen) 트랩 - 지뢰 - 스킬 추가부분
        /// </summary>
        SNotice_SEN_Trap_BuildAndStolen = 1000030,

        /// <summary>
        /// Members from here to 1000077 carry no summary. The names are the only description, and
        /// the values must stay contiguous after SNotice_SEN_Trap_BuildAndStolen = 1000030.
        /// </summary>
        SNotice_SEN_Trap_SharkAndMagnet = 1000031,
        SNotice_SEN_Trap_SharkAndBuff = 1000032,
        /// <summary>
        /// The leading underscore marks this name apart from the others, but the value 1000033
        /// still occupies its slot. Removing the member would not free the number for reuse by
        /// peers that still know it.
        /// </summary>
        _SNotice_SEN_Remove_Active_Common = 1000033,
        _SNotice_SEN_Remove_EquipSkill_E_Fortress = 1000034,
        _SNotice_SEN_Remove_EquipSkill_E_Tile_Fortress = 1000035,
        /// <summary>
        /// CoolTurn_MAX and CoolTurn_Init sit next to each other as 1000036 and 1000037. Any new
        /// system notice goes after 1000077, never in between these values.
        /// </summary>
        SNotice_SEN_Ship_CoolTurn_MAX = 1000036,
        SNotice_SEN_Ship_CoolTurn_Init = 1000037,
        SNotice_SEN_FortressStatDN_And_Remove_EquipSkill_E_Fortress = 1000038,
        SNotice_TakeDamageByPass = 1000039,
        SNotice_SEN_Remove_EquipSkill = 1000040,
        SNotice_SEN_TakeDamageBYKickMyHighLvFortress = 1000041,
        SNotice_SEN_FortressLvUP = 1000042,
        SNotice_SEN_FortressChangeOwner = 1000043,
        SNotice_SEN_Defend_StatDN = 1000044,
        SNotice_SEN_PopUpCannon = 1000045,
        SNotice_SEN_Direction_Blizzard = 1000046,
        SNotice_SEN_Finish_Magnet = 1000047,
        SNotice_SEN_Trap_SharkAndGoldBurn = 1000048,
        SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP = 1000049,
        SNotice_SEN_FortressBuff_Add_Dice = 1000050,
        SNotice_SEN_Gold_Stolen = 1000051,
        SNotice_SEN_SetHP_E_Lightning = 1000052,
        SNotice_SEN_ForcedBattle = 1000053,
        SNotice_SEN_EquipTurnInfo = 1000054,
        SNotice_SEN_Debuff_Reversed_MoveDice = 1000055,
        SNotice_SEN_Trap_Steal = 1000056,
        /// <summary>
        /// Names such as CoolTrun, Captian, Emeny, Fortess and Canage are spelled as they stand.
        /// Renaming them changes source compatibility for every consumer, even though the values
        /// would not change.
        /// </summary>
        SNotice_SEN_Charge_CoolTrun_Captian = 1000057,
        SNotice_SEN_Charge_CoolTrun_Ship = 1000058,
        SNotice_SEN_Remove_All_Installed = 1000059,
        SNotice_SEN_Debuff_MoveDice_AtEmenyPos = 1000060,
        SNotice_SEN_CombatBuff_Avoid_CaptainBattle = 1000061,
        SNotice_SEN_WarpEnemyToRanRangePos = 1000062,
        SNotice_SEN_TakeDamageBYWarpEnemyToRanRangePos = 1000063,
        /// <summary>
        /// The underscore prefix is kept as written. The value 1000064 stays reserved within the
        /// contiguous system notice block.
        /// </summary>
        _SNotice_SEN_Remove_Trap_And_Fortess_StatDN = 1000064,
        _SNotice_SEN_Canage_CrewCard = 1000065,
        SNotice_SEN_Captain_HP_Damage_Smash = 1000066,
        SNotice_SEN_Ninja_Create = 1000067,
        SNotice_SEN_Ninja_Remove = 1000068,
        SNotice_SEN_Ninja_Move = 1000069,
        SNotice_SEN_Ninja_Occured_RemoveTrap = 1000070,
        SNotice_SEN_Ninja_Occured_StatDown = 1000071,
        SNotice_SEN_WuKong_Direction = 1000072,
        SNotice_SEN_WuKong_Captain_HP_Damage = 1000073,
        SNotice_SEN_WuKong_Canage_CrewCard = 1000074,
        SNotice_SEN_Captain_HP_Damage_DoubleGuns = 1000075,
        SNotice_SEN_GuanYu_Captain_HP_Damage = 1000076,
        /// <summary>
        /// This is the last system notice in the 1000001 block. A new one should take 1000078, so
        /// that it stays below the tutorial block that starts at 2000001.
        /// </summary>
        SNotice_SEN_GuanYu_MoveToEnemy = 1000077,

        /// <summary>
        /// SNotice(시스템 알림) - 인게임 튜토리얼 시작 알림
        /// </summary>
        SNotice_Tutorial_Start = 2000001,

        /// <summary>
        /// SNotice(시스템 알림) - 인게임 튜토리얼 팝업
        /// </summary>
        SNotice_Tutorial_PopUp = 2000002,

        /// <summary>
        /// 인게임 연출 라운드 알림
        /// </summary>
        SNotice_Round_Alarm = 2000003,

        /// <summary>
        /// 인게임 연출 승리캡틴 지급
        /// </summary>
        SNtoice_Tutorial_GiveCrew = 2000004
    }
}
