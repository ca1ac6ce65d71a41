using System;

namespace DLL_Common.Protocol.Auth
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBQCRequestStruct
    /// @{
    /// @brief BB게임 서버에 로그인을 요청하는 문서입니다.
    /// @file Request_LogIn.cs
    //-------------------------------------------------------------------------
    public class LogInRequest
    {
        /// <summary>
        /// Selects the credential format in CD_Data. The mapping to values is given in this
        /// comment.
        /// </summary>
        public int     CD_Type;                 //!< 본인 인증 시도 타입 {1:게스트, 2:페이스북, 3:게임센터}
        public string  CD_Data;                 //!< 본인 인증값

  		/// <summary>
  		/// A string here, while Request_CheckServiceStatus sends os as an int.
  		/// </summary>
  		public string	os;			            //!< 사용자의 단말기에 설치된 운영체제 이름입니다.
		public string	os_v;					//!< 사용자의 단말기에 설치된 운영체제 버전입니다.
        public int      mkt;                    //!< 마켓 타입 {1:AOS(GG-Play, 2:ONT, 3:IOS(G run)}
		public string	d_uid;					//!< 고객 idx or PackageName
		public string	d_pf;					//!< 설치한 플레폼
		public string	d_to;					//!< 단말기의 전화번호
		public string	d_m;					//!< 단말기 제조사
		public string	d_bn;					//!< 단말기 모델명
		public string	m_pn;					//!< 설치한 Application 이름
		public string	m_sp;					//!< 설치한 Application 의 서명
		public string	cont;				    //!< 본인인증 결과 파일 경로
		public string	lang;					//!< 언어

        public string   rpi_token;              //!< 푸쉬토큰
        public string   ai_ver;                 //!< Asset 버전.
    }


    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCReplyStruct
    /// @{
    /// @brief BB자유 게임 서버에 접속 처리의 응답 문서입니다.
    /// @file Response_LogIn.cs
    //-------------------------------------------------------------------------
    public class LogInResponse
    {
		/// <summary>
		/// Result code for the login. On success, uId and sKey identify the session.
		/// </summary>
		public int		rt;							//!< 트랜잭션에 대한 '성공/실패/주어진 패킷 처리 시간 초과', 실패시 응답에 대한 상세 사유를 전송	//rt 필드
        public string   rt_if;                      //!< 트랜잭션에 대한 서버의 응답 상세 정보 
        public int	    CD_Type;                    //!< 본인 인증 시도 타입 {1:게스트, 2:페이스북, 3:게임센터}

		public Int64 	uId;						//!< 유저 아이디	//uID 필드
		/// <summary>
		/// A per-user key from the server that goes with uId.
		/// </summary>
		public string 	sKey;						//!< 고객 인증키	//sKey 필드
        public string   lb_cntif;

        /// <summary>
        /// Created up front, so mtIf is never null on a response built by this constructor.
        /// </summary>
        public MaintainDesc    mtIf = new MaintainDesc();
    }


    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBQCRequestStruct
    /// @{
    /// @brief 게스트 모드 인증용 본인 인증 값
    /// @file Credential_Guest.cs
    //-------------------------------------------------------------------------
    public class Credential_Guest
    {
        /// <summary>
        /// Each credential type carries one token string in acut.
        /// </summary>
        public string acut;       // get acitivity user token  (SNS 본인인증값 fackbook invitable_friends 응답 획득용 토큰)
    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBQCRequestStruct
    /// @{
    /// @brief 페이스북 인증용 본인 인증 값
    /// @file Credential_FaceBook.cs
    //-------------------------------------------------------------------------
    public class Credential_FaceBook
    {
        public string acut;       // get acitivity user token  (SNS 본인인증값 fackbook invitable_friends 응답 획득용 토큰)
    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBQCRequestStruct
    /// @{
    /// @brief 게임센터 인증용 본인 인증 값
    /// @file Credential_GameCenter.cs
    //-------------------------------------------------------------------------
    public class Credential_GameCenter
    {
        public string acut;       // get acitivity user token  (SNS 본인인증값 fackbook invitable_friends 응답 획득용 토큰)
    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBQCRequestStruct
    /// @{
    /// @brief 구글플레이 인증용 본인 인증 값
    /// @file Credential_GooglePlay.cs
    //-------------------------------------------------------------------------
    public class Credential_GooglePlay
    {
        public string acut;       // get acitivity user token  (SNS 본인인증값 fackbook invitable_friends 응답 획득용 토큰)
    }


    /// <summary>
    /// Registers a push token for uid. mkt and lang are sent alongside it.
    /// </summary>
    public class RegiPushToken_RQ
    {
        public Int64    uid;
        public string   pushToken;
        public int      mkt;
        public string   lang;
    }

    public class RegiPushToken_RS
    {
        public Int32    rt;                      //!< 트랜잭션에 대한 '성공/실패/주어진 패킷 처리 시간 초과', 실패시 응답에 대한 상세 사유를 전송
        public string   rt_if;                      //!< 트랜잭션에 대한 서버의 응답 상세 정보        
    }


    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBQCRequestStruct
    /// @{
    /// @brief 유저의 정기 점검 대상 확인을 요청하는 문서입니다.
    /// @file Request_GetAuthInfo.cs
    //-------------------------------------------------------------------------
    public class Request_GetAuthInfo
    {
        /// <summary>
        /// Sent as a string, unlike the Int64 uid used elsewhere.
        /// </summary>
        public string   uid;                    //<! uid (E-Mail)
    }
    

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCReplyStruct
    /// @{
    /// @brief 유저의 정기 점검 대상을 확인하는 응답 문서입니다.
    /// @file Response_GetAuthInfo.cs
    //-------------------------------------------------------------------------
    public class Response_GetAuthInfo
    {
        /// <summary>
        /// Status values 1 and 2 are listed in this comment. auth_type chooses the message shown.
        /// </summary>
        public int      status;                 //!< 상태 확인 결과 = { 1:대상아님, 2: 대상임. }
        public Int64    server_time;            //!< 점검 시간에 노출될 서버 시간
        public int      auth_type;              //!< 노출될 문구 타입. {1:모두. 2:업데이트, 3:점검})
    }


    /// <summary>
    /// A shared header with a result code and maintenance info. mtIf is created so it is never
    /// null.
    /// </summary>
    public class Response_Header
    {
        public Int32    rt;                      //!< 트랜잭션에 대한 '성공/실패/주어진 패킷 처리 시간 초과', 실패시 응답에 대한 상세 사유를 전송
        public string   rt_if;                      //!< 트랜잭션에 대한 서버의 응답 상세 정보 
        public MaintainDesc    mtIf = new MaintainDesc();
    }
}
