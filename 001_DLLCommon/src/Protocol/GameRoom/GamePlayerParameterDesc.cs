using System;

namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 게임 플레이어에 대한 정보.
    /// @file GamePlayerParameterDesc.cs
    //-------------------------------------------------------------------------
    public class GamePlayerParameterDesc 
    {
        /// <summary>
        /// The shared player snapshot used in notices.
        /// </summary>
        public Int64        uid;                // 대상의 UID
        public int          captainidx;         // 선장 인덱스
		public int          tileidx;

	    /// <summary>
	    /// HP and gold are each sent as a current/max pair.
	    /// </summary>
	    public int          curHP;              // 함대의 현재 HP
	    public int          maxHP;              // 함대의 최대 HP

	    public int          curGold;            // 유저의 골드
		public int          maxGold;            // 유저의 골드 MAX
		public bool         bDeath;             // 사망 판단.    
    }
}
