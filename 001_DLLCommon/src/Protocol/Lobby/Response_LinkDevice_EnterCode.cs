namespace DLL_Common.Protocol.Lobby
{
    //이걸 쓰면 UID가 바뀌고, 팝업을 호출해줘야 하며, Lobby정보로 갱신해줘야 함.
    /*
    - 렌더 완료 후
      ㄴ 토큰 업데이트
      ㄴ Logout이후 처리들..
      ㄴ 로비 재 시작.(토큰 요청 -> 엔트리 -> 로비접속 이후의 모든 과정. 즉, 재시작.)
        -> 모든 정보를 고침.
        -> 이 메시지를 받으면
        1) 토큰업데이트 (Setting by TRLoginManger)
        2) 로그아웃?하고 다시 로그인?
        3) 로비에 보내는 모든 정보 업데이트 
        4) 엔트리 -> 로비로 이르는 모든 과정 다시 시작. 즉, preNet and Loading Object에 접속...

        But  5)NotuseUI들은 그대로. 유지.

     */
    public class Response_LinkDevice_EnterCode : ResponseHeader
    {
    }
}
