using System.Collections.Generic;
using DLL_Common.UserAssets;

namespace DLL_Common.Protocol.Lobby{
	public class Request_LeaderBoards_TopList:ClientRequestHeader{
		public LeaderBoardTabType tab = LeaderBoardTabType.BTPT;	// 리더보드 랭킹 타입
		/// <summary>
		/// Page size is fixed at 20, so page n covers ranks from n*20 to n*20+19 if pages start at
		/// 0.
		/// </summary>
		public static readonly int CountPerPage = 20;
		public int page;
	}
	/// <summary>
	/// Adds a rank and a tab-dependent point to the shared player summary so a row can be drawn
	/// from one node.
	/// </summary>
	public class LeaderBoardRankNode: RankGames.PlayerRankGameSummaryDesc{
		public long ranking;
		public int detailpoint;		// 포인트 기준이 되는 리더보드 유형에 따라 전투력/전투효율점수/이번시즌 포인트 등으로 전달 내용이 다름
	}
	
	public class Response_LeaderBoards_TopList:ResponseHeader{
		public LeaderBoardTabType	tab;
		public long season_cnt;
		public long		remainSec;				// 참조 시즌 남은 시간
		public List<LeaderBoardRankNode>	ranklist = new List<LeaderBoardRankNode>();
		/// <summary>
		/// myRank is always allocated, so the client can read it even when the player is not
		/// ranked.
		/// </summary>
		public LeaderBoardRankNode		myRank = new LeaderBoardRankNode();		// 나의 순위 정보	
		public LeagueState	leaguestat = LeagueState.Normal;
	}
	
	/// <summary>
	/// destuid is the uid of the player whose profile is requested, not the caller.
	/// </summary>
	public class Request_LeaderBoards_GetPlayerRankGameProfile:ClientRequestHeader{	// 타인의 전적전보와 랭킹 대회보유덱을 보기 위함
		public long destuid;
	}
	public class Response_LeaderBoards_GetPlayerRankGameProfile:ResponseHeader{		// 타인의 전적전보와 랭킹 대회보유덱
		public long destuid;
		public DeckData deckData;
		public RankGames.PlayerRankGameSummaryDesc	summary = new RankGames.PlayerRankGameSummaryDesc();
		public class DailyScoreNode{
			public long daycode;
			public int high;
			public int low;
		}
		public DailyScoreNode		todayScore = new DailyScoreNode();
		public List<DailyScoreNode>	dailyScoreHistory = new List<DailyScoreNode>();
		public class TotalStats{
			public int win;
			public int maxwinningstreak;
			public int maxbtpt;
			public int kowin;
			public int bosskill;
			public int combo;
		}
		public TotalStats	totalstats = new TotalStats();
		// 리그 시즌 전적
		public class LeagueSeason{
			public long rank;   //등수
			public int btpt;    //효율점수
			public int tot_win; //승리
			public int tot_lose;    //실패
			public int tot_draw;    //무승부
			public int lg_grade;        //리그등급
		}
		public LeagueSeason	leagueSeason = new LeagueSeason();
	}
}
