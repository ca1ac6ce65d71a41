namespace DLL_Common.Protocol.Auth
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBQCRequestStruct
    /// @{
    /// @brief BB게임 서버에 서비스 상태 확인을 요청하는 문서입니다.
    /// @file Request_CheckServiceStatus.cs
    //-------------------------------------------------------------------------
    public class Request_CheckServiceStatus
    {
        /// <summary>
        /// Same identity fields as LogInRequest, but os is an int here and a string there.
        /// </summary>
        public int      CD_Type;                // 본인 인증 시도 타입  
        public string   CD_Data;                // 본인 인증값

  		public int      os;			            /// 사용자의 단말기에 설치된 운영체제 이름입니다.
		public string	os_v;					/// 사용자의 단말기에 설치된 운영체제 버전입니다.
        public int      mkt;                    // 마켓 타입 {1:AOS(GG-Play, 2:ONT, 3:IOS(G run)}
		public string	d_uid;					// 고객 idx or PackageName
		public string	d_pf;					// 설치한 플레폼
		public string	d_to;					// 단말기의 전화번호
		public string	d_m;					// 단말기 제조사
		public string	d_bn;					// 단말기 모델명
		public string	m_pn;					// 설치한 Application 이름
		public string	m_sp;					// 설치한 Application 의 서명
		public string	cont;				    // 본인인증 결과 파일 경로
		public string	lang;					// 언어
        public string   rpi_token;              // 푸쉬토큰
        public string   ai_ver;                 // Asset 버전.

    }

    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCReplyStruct
    /// @{
    /// @brief BB게임 서버의 서비스 상태 확인 응답 문서입니다.
    /// @file Response_CheckServiceStatus.cs
    //-------------------------------------------------------------------------
    public class Response_CheckServiceStatus
    {
		/// <summary>
		/// Result code for the check. rt_if holds the detail text.
		/// </summary>
		public int	    rt;							/// 트랜잭션에 대한 '성공/실패/주어진 패킷 처리 시간 초과', 실패시 응답에 대한 상세 사유를 전송	//rt 필드
        public string   rt_if = "";                  //트랜잭션에 대한 서버의 응답 상세 정보 
        public string   cdnurlfull = "";              //다운로드 하는 Client CDN Full Path cdnurlfull 필드 
        /// <summary>
        /// Defaults to this file name when the server does not set one.
        /// </summary>
        public string   filelist_filename = "AssetFileList.json";  //현재 버전에서 다운로드를 지원하는 파일 목록 쓰인 파일 이름(이름 + 확장자까지 기술) 
        
        /// <summary>
        /// The maintenance time left, in seconds.
        /// </summary>
        public int      mt_remainsec;           //maintain time 
        /// <summary>
        /// When true, the client is sent to redirection_auth_url. Both fields default to false and
        /// an empty string.
        /// </summary>
        public bool     bRedirection;
        public string   redirection_auth_url = "";
    }
}
