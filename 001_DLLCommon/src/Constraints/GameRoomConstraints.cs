namespace DLL_Common.Constraints
{
    /// <summary>
    /// Field names must match designer row names, because ConstraintsLoader overrides these
    /// defaults by name.
    /// </summary>
    public class GameRoomConstraints
    {
		//! 참가 대기를 의미합니다. 원래의 게임 정보에 타임아웃 전용 예약을 추가한 것입니다.
		public static readonly long     TimeOut_WaitJoin = 100;                 

		//! 준비 완료를 의미합니다. 원래의 게임 정보에 타임아웃 전용 예약을 추가한 것입니다.
        public static readonly long     TimeOut_WaitReady = 30;   

		//! 자기 턴을 수행합니다.

        public static readonly long     TimeOut_TurnDoing = 30;


        /// <summary>
        /// The number of rounds in a rank game.
        /// </summary>
        public static readonly long     RankGame_MaxRound = 10;                 

		public static readonly long     TimeOut_Ack_StartGame = 3;              
		/// <summary>
		/// The number of passes in a row that counts as giving up.
		/// </summary>
		public static readonly long     PassStreaks_Giveup = 2;                 

		/// <summary>
		/// Stored as a double, so it can be overridden only through the Double case in
		/// ConstraintsLoader.
		/// </summary>
		public static readonly double   Delay_RollingDice = 1.5;  

		// 일반적인 ACK에 대한 타임아웃입니다.
		public static readonly long     TimeOut_Ack_Common = 5;                  

		// 선로 변경 요청 Ack를 기다립니다.
		public static readonly long     TimeOut_Ack_Direction = 10;               
		// 선로 변경 Ack를 기다립니다.
		public static readonly long     TimeOut_Ack_End_Direction = 20;

		public static readonly long       TimeOut_Ack_BossCombat = 13;		//! boss 파괴 Ack를 기다립니다.	
		public static readonly long		  TimeOut_Ack_UsingSkill = 3;		//! 스킬 발동 Ack를 기다립니다.	

		public static readonly int    TimeOut_Ask = 10;			//! 턴 유저에게 Ask(말 사용/ 요새 건설))을 하기 위한 처리 시간	
		

		public static readonly int    TimeOut_ReRoll = 10;				//! 이동 다이스 리롤(All Re-roll) 을 하기 위한 처리 시간		
		public static readonly int    TimeOut_Combat = 10;				//! 몬스터 콤배트는 추가 시간을 지급한다.	

		public static readonly int	TimeOut_Tutorial_Common_Ask = 20;		
	}
}
