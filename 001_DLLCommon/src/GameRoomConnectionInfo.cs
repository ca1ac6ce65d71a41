using System;



// 목적 : 게임룸 정보를 제공하기 방식을 단순화 시김

namespace DLL_Common
{
    public class GameRoomConnectionInfo
    {
        /// <summary>
        /// The game room id. hostinfo gives the domain to connect to for that room.
        /// </summary>
        public Int64        id;                                 //!< 게임룸 아이디
        public string       hostinfo;                           //!< 해당 게임룸의 호스트 정보(도메인)
    }
}
