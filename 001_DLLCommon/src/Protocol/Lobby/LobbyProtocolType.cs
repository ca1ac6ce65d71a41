namespace DLL_Common.Protocol.Lobby
{
    /// <summary>
    /// 로비상황의 프로토콜 타입 정의
    /// </summary>
    public enum LobbyProtocolType
    {
        /// <summary>
        /// 로비에서 발생하는 에러 응답
        /// </summary>
        ErrorResponse = 1,

        /// <summary>
        /// 체크인 요청
        /// </summary>
        Request_CheckIn = 100001,

        /// <summary>
        /// 체크인 응답
        /// </summary>
        Response_CheckIn = 100002,

        #region 로비 갱신 구간

        /// <summary>
        /// 로비 갱신 요청 : 로비를 최신 정보로 갱신 또는 고객의 재화를 요청할때 사용
        /// </summary>
        Request_RefreshLobby = 100003,

        /// <summary>
        /// 로비 갱신 응답 : 최신 로비 정보 갱신
        /// </summary>
        Response_RefreshLobby = 100004,

        #endregion

        #region 게임 매치 구간

        /// <summary>
        /// 게임 찾기 요청 - 매치 서버로 큐 요청
        /// </summary>
        Request_GameMatch_Find = 100005,

        /// <summary>
        /// 게임 찾기 응답 - Command 응답
        /// </summary>
        Response_GameMatch_Find = 100006,

        /// <summary>
        /// 게임룸 매치 알림 - 매치 서버에서 매치 결과 전파
        /// </summary>
        Notice_GameMatch = 100007,

        /// <summary>
        /// 게임 찾기 취소 요청 - 매치 서버로 큐 취소를 요청
        /// </summary>
        Request_GameMatch_CancelFind = 100008,

        /// <summary>
        /// 게임 찾기 취소 응답 - Command 응답
        /// </summary>
        Response_GameMatch_CancelFind = 100009,

        #endregion

        #region Shop

        /// <summary>
        /// 덱 저장 요청 - 덱 및 깃발과, 함선, 캡틴에 대한 정보 전달
        /// </summary>
        Request_Deck_Save = 100010,

        /// <summary>
        /// 덱 저장 응답 - Command 응답
        /// </summary>
        Response_Deck_Save = 100011,

        /// <summary>
        /// 캡틴&함선 카드 업그레이드 요청
        /// </summary>
        Request_Card_Upgrade = 100012,

        /// <summary>
        /// 캡틴&함선 카드 업그레이드 응답
        /// </summary>
        Response_Card_Upgrade = 100013,

        /// <summary>
        /// 상점 입장 요청
        /// </summary>
        Request_Shop_Enter = 100014,

        /// <summary>
        /// 상점 입장 응답
        /// </summary>
        Response_Shop_Enter = 100015,

        /// <summary>
        /// 상점 구매 요청
        /// </summary>
        Request_Shop_Buy = 100016,

        /// <summary>
        /// 상점 구매 응답
        /// </summary>
        Response_Shop_Buy = 100017,

        /// <summary>
        /// 인앱결제 - 결제 준비 요청
        /// </summary>
        Request_Purchase_Prepare=100018,

        /// <summary>
        /// 인앱결제 - 결제 준비 응답
        /// </summary>
        Response_Purchase_Prepare=100019,

        /// <summary>
        /// 인앱결제 - 결제 성공 요청
        /// </summary>
        Request_Purchase_Success=100020,

        /// <summary>
        /// 인앱결제 - 결제 성공 응답
        /// </summary>
        Response_Purchase_Success=100021,

        /// <summary>
        /// 인앱결제 - 결제 취소 요청
        /// </summary>
        Request_Purchase_Cancel=100022,

        /// <summary>
        /// 인앱결제 - 결제 취소 응답
        /// </summary>
        Response_Purchase_Cancel=100023,

        #endregion

        #region MailBox

        /// <summary>
        /// 우편함 목록 요청
        /// </summary>
        Request_MailBox_List=100024,

        /// <summary>
        /// 우편함 목록 응답
        /// </summary>
        Response_MailBox_List=100025,

        /// <summary>
        /// 우편함 수령 요청
        /// </summary>
        Request_MailBox_TakeItems=100026,

        /// <summary>
        /// 우편함 수령 응답
        /// </summary>
        Response_MailBox_TakeItems=100027,

        /// <summary>
        /// ( 미사용 ) 로컬에 저장된 무료 상자 열기 요청
        /// </summary>
        Request_BonusChests_OpenFree = 100028,

        /// <summary>
        /// ( 미사용 ) 로컬에 저장된 무료 상자 열기 응답
        /// </summary>
        Response_BonusChests_OpenFree = 100029,

        #endregion

        #region Bonus Chest

        /// <summary>
        /// 유료상자 열기 요청
        /// </summary>
        Request_BonusChests_OpenGamePoint = 100030,

        /// <summary>
        /// 유료상자 열기 응답
        /// </summary>
        Response_BonusChests_OpenGamePoint = 100031,

        #endregion

        #region LeaderBoards

        /// <summary>
        /// 리더보드 리스트 요청
        /// </summary>
        Request_LeaderBoards_TopList=100032,

        /// <summary>
        /// 리더보드 리스트 응답
        /// </summary>
        Response_LeaderBoards_TopList =100033,

        /// <summary>
        /// 리더보드 - 랭킹- 게임 프로필 보기 요청
        /// </summary>
        Request_LeaderBoards_GetPlayerRankGameProfile=100034,

        /// <summary>
        /// This is the reply to Request_LeaderBoards_GetPlayerRankGameProfile = 100034, following
        /// the pattern of request codes followed by response codes.
        /// </summary>
        Response_LeaderBoards_GetPlayerRankGameProfile=100035,


        #endregion

        /// <summary>
        /// 업적 목록 요청
        /// </summary>
        Request_Achievements_GetJournals=100036,

        /// <summary>
        /// 업적 목록 응답
        /// </summary>
        Response_Achievements_GetJournals=100037,

        /// <summary>
        /// 업적 수령 요청
        /// </summary>
        Request_Achievements_TakeReward=100038,

        /// <summary>
        /// 업적 수령 응답
        /// </summary>
        Response_Achievements_TakeReward=100039,

        /// <summary>
        /// 닉네임 변경 요청
        /// </summary>
        Request_Nickname_Change=100040,

        /// <summary>
        /// 닉네임 변경 응답
        /// </summary>
        Response_Nickname_Change=100041,

        /// <summary>
        /// 패키지 구매 요청
        /// </summary>
        Request_Shop_CommonPackage_Buy=100042,

        /// <summary>
        /// 패키지 구매 응답
        /// </summary>
        Response_Shop_CommonPackage_Buy=100043,

        /// <summary>
        /// 일일 출석 체크
        /// </summary>
        Request_Shop_DailyCard_Buy=100044,

        /// <summary>
        /// 일일 출석 체크
        /// </summary>
        Response_Shop_DailyCard_Buy=100045,

        /// <summary>
        /// 금고 구매하기
        /// </summary>
        Request_Shop_TreasureBox_Buy=100046,

        /// <summary>
        /// 금고 구매하기
        /// </summary>
        Response_Shop_TreasureBox_Buy=100047,

        /// <summary>
        /// 재화 상품 결제 (인 게임 재화)
        /// </summary>
        Request_Shop_CommonProduct_Buy=100048,

        /// <summary>
        /// 재화 상품 결제 (인 게임 재화)
        /// </summary>
        Response_Shop_CommonProduct_Buy=100049,

        /// <summary>
        /// (보류) TCP 연결 유지
        /// </summary>
        Request_KeepAlive=100050,

        /// <summary>
        /// (보류) TCP 연결 유지
        /// </summary>
        Response_KeepAlive=100051,

        /// <summary>
        /// 모험 목록 요청
        /// </summary>
        Request_Adventure_GetList=100052,

        /// <summary>
        /// 모험 목록 응답
        /// </summary>
        Response_Adventure_GetList=100053,

        /// <summary>
        /// 모험 수령 요청
        /// </summary>
        Request_Adventure_TakeReward=100054,

        /// <summary>
        /// 모험 수령 응답
        /// </summary>
        Response_Adventure_TakeReward=100055,

        /// <summary>
        /// (안씀) 모험 정보 요청
        /// </summary>
        _Request_Adventure_GetFoundInfo = 100056,

        /// <summary>
        /// (안씀) 모험 정보 응답
        /// </summary>
        _Response_Adventure_GetFoundInfo = 100057,

        /// <summary>
        /// 최초로 모험을 발견함
        /// </summary>
        Notice_Adventure_FoundAndFirstDone=100058,

        /// <summary>
        /// 출석체크 진행함
        /// </summary>
        Notice_CheckAttendance=100059,

        /// <summary>
        /// 게임내 출석체크 보상 획득 처리 
        /// </summary>
        Request_Attendance_GetList=100060,

        /// <summary>
        /// 게임내 출석체크 보상 획득 처리 
        /// </summary>
        Response_Attendance_GetList=100061,

        /// <summary>
        /// 앱 실행 시 지정사항
        /// </summary>
        Request_ActivatedLobby=100062,

        /// <summary>
        /// 앱 실행 시 지정사항
        /// </summary>
        Response_ActivatedLobby=100063,

        #region 인 게임 튜토리얼

        /// <summary>
        /// (보류) 인 게임 튜토리얼 요청
        /// </summary>
        _Request_InGame_Tutorial=100064,

        /// <summary>
        /// (보류) 인 게임 튜토리얼 응답
        /// </summary>
        _Response_InGame_Tutorial = 100065,

        #endregion

        /// <summary>
        /// (보류) 로비 튜토리얼 완료 req
        /// </summary>
        Request_Complete_LB_Tutorial=100066,

        /// <summary>
        /// (보류) 로비 튜토리얼 완료 res
        /// </summary>
        Response_Complete_LB_Tutorial=100067,

        /// <summary>
        /// 광고 보상 받기 요청
        /// </summary>
        Request_ViewAd_Take=100068,

        /// <summary>
        /// 광고 보상 받기 응답
        /// </summary>
        Response_ViewAd_Take=100069,

        #region 페이스북 연동

        /// <summary>
        /// 페이스북 연동 요청
        /// </summary>
        Request_LinkFaceBook=100070,

        /// <summary>
        /// 페이스북 연동 응답
        /// </summary>
        Response_LinkFaceBook=100071,

        #endregion

        /// <summary>
        /// 젬으로 상자열기
        /// </summary>
        Request_BonusChests_OpenByGem=100072,

        /// <summary>
        /// 젬으로 상자열기
        /// </summary>
        Response_BonusChests_OpenByGem=100073,

        /// <summary>
        /// 구매복원하기
        /// </summary>
        Request_Purchase_Restore = 100074,

        /// <summary>
        /// 구매복원하기
        /// </summary>
        Response_Purchase_Restore = 100075,

        #region 크레덴셜 연동하기

        /// <summary>
        /// 크레덴셜 연동여부 체크
        /// </summary>
        Request_Account_Check_CredentialLink = 100076,

        /// <summary>
        /// 크레덴셜 연동여부 체크
        /// </summary>
        Response_Account_Check_CredentialLink = 100077,

        /// <summary>
        /// 크레덴셜 재연동하기
        /// </summary>
        Request_Account_Rebind_CredentialLink = 100078,

        /// <summary>
        /// 크레덴셜 연동하기
        /// </summary>
        Response_Account_Rebind_CredentialLink = 100079,

        #endregion

        /// <summary>
        /// 서버 점검등 중요한 내용 있을시 클라이언트에게 특정 메시지 전송
        /// </summary>
        Notice_Announcement,

        /// <summary>
        /// From Notice_Announcement onward, members have no explicit value. Each one is the
        /// previous value plus one, counting from Response_Account_Rebind_CredentialLink = 100079.
        /// So Notice_Announcement = 100080 and this member = 100081.
        /// </summary>
        Notice_LastLeagueSeasonInfo,

        /// <summary>
        /// This member's value is 100082. Inserting or removing any member above it in the implicit
        /// run shifts this code and every code after it.
        /// </summary>
        Request_SetRemotePush,

        /// <summary>
        /// This member's value is 100083. It is the response paired with Request_SetRemotePush.
        /// </summary>
        Response_SetRemotePush,

        /// <summary>
        /// 골드 - > 젬으로 변경
        /// </summary>
        Request_ConvertGoldIntoGem,

        /// <summary>
        /// This member's value is 100085, following Request_ConvertGoldIntoGem = 100084.
        /// </summary>
        Response_ConvertGoldIntoGem,

        /// <summary>
        /// 하루 1일 1회 무료 [ 상점 열기 ] 이 시간을 기준으로 판단한다.
        /// </summary>
        Request_Shop_CheckDate,

        /// <summary>
        /// This member's value is 100087. Each following member continues upward, so
        /// Request_Dice_Reroll = 100088 and Response_GuideMode_TakeReward = 100105. New members
        /// belong only at the end of the enum.
        /// </summary>
        Response_Shop_CheckDate,

        #region 주사위 변경하기 ( Re-Roll )

        /// <summary>
        /// 주사위 굴리기 요청
        /// </summary>
        Request_Dice_Reroll,

        /// <summary>
        /// 주사위 굴리기 응답
        /// </summary>
        Response_Dice_Reroll,

        /// <summary>
        /// 주사위 샵 열기 요청
        /// </summary>
        Request_Shop_Dice_Buy,

        /// <summary>
        /// 주사위 샵 열기 응답
        /// </summary>
        Response_Shop_Dice_Buy,

        #endregion

        #region RoadMap 목록 보기
        /// <summary>
        /// 로드맵 목록 요청
        /// </summary>
        Request_RoadMap_List,

        /// <summary>
        /// 로드맵 목록 응답
        /// </summary>
        Response_RoadMap_List,

        /// <summary>
        /// 로드맵 보상 받기 요청
        /// </summary>
        Request_RoadMap_TakeReward,

        /// <summary>
        /// 로드맵 보상 받기 응답
        /// </summary>
        Response_RoadMap_TakeReward,

        #endregion

        /// <summary>
        /// 연동코드 받기
        /// </summary>
        Request_LinkDevice_GetCode,

        /// <summary>
        /// 연동코드 받기
        /// </summary>
        Response_LinkDevice_GetCode,

        /// <summary>
        /// 연동코드 입력하기
        /// </summary>
        Request_LinkDevice_EnterCode,

        /// <summary>
        /// 연동코드 입력하기
        /// </summary>
        Response_LinkDevice_EnterCode,

        /// <summary>
        /// 연동코드 성공여부 체크하기
        /// </summary>
        Request_LinkDevice_CheckCode,

        /// <summary>
        /// 연동코드 성공여부 체크하기
        /// </summary>
        Response_LinkDevice_CheckCode,

        /// <summary>
        /// 온보딩 스킵하기
        /// </summary>
        Request_GuideMode_Skip,

        /// <summary>
        /// 온보딩 스킵하기
        /// </summary>
        Response_GuideMode_Skip,

        /// <summary>
        /// 온보딩 보상 수령하기
        /// </summary>
        Request_GuideMode_TakeReward,

        /// <summary>
        /// 온보딩 보상 수령하기
        /// </summary>
        Response_GuideMode_TakeReward,
    }
}
