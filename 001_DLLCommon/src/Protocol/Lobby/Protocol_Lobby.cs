/*
 * Lobby messages exchanged between client and server, holding data only with no logic. Request_
 * classes extend ClientRequestHeader, Response_ classes extend ResponseHeader, and Notice_ classes
 * stand alone with no header base. Many responses echo the request's key fields (chidx, ctype with
 * card_sid, deck_idx, rMD), so a reply can be matched to what was sent. Lists and nested objects
 * start as new empty instances. Reference fields with no initializer, such as BCC and the card or
 * dice fields, start as null, and banner is set to null explicitly.
 */
using System;
using System.Collections.Generic;
using DLL_Common.Attendance;
using DLL_Common.UserAssets;

namespace DLL_Common.Protocol.Lobby{
	public class Notice_LastLeagueSeasonInfo{
		public long season_cnt; //지난 시즌 넘버
		public long ranking; // 리그 순위
		public int lg_btpt;
		public int lg_grade; // 최종 리그등급
		public int cur_btpt; // 보임 내 현재 효율점수
	}

	/// <summary>
	/// Has the same four fields, with the same names and types, as Response_Attendance_GetList. If
	/// a field is added to one, add it to the other as well.
	/// </summary>
	public class Notice_CheckAttendance{
		public bool bTodayFirst;
		public int day;
		public List<AttendanceInfo> list;
		public int board_idx;
	}
	public class Request_Attendance_GetList:ClientRequestHeader{
		
	}
	public class Response_Attendance_GetList:ResponseHeader{
		public bool bTodayFirst;        // 오늘 최초 출석체크 인지 여부
		public int day;					// 현재 출석 회차
		public List<AttendanceInfo> list;   //출석에 대한 리스트
		public int board_idx;
	}

	public class Request_BonusChests_OpenFree:ClientRequestHeader{
		public int chidx;
	}
	/// <summary>
	/// Echoes chidx and returns the chest's new state, the reward changes and the full ViewAdInfo
	/// list. The game-point and gem variants carry a canViewAd flag instead of that list.
	/// </summary>
	public class Response_BonusChests_OpenFree:ResponseHeader{
		public int chidx;
		public FreeBonusChests.ChestNode	synch_chest = new FreeBonusChests.ChestNode();
		public AssetsUpdatePackByRewarding assetsUpdates = new AssetsUpdatePackByRewarding();
		public List<ViewAdInfo> viewad_list = new List<ViewAdInfo>();
	}

	public class Request_BonusChests_OpenGamePoint:ClientRequestHeader{
		public int chidx;
	}
	public class Response_BonusChests_OpenGamePoint:ResponseHeader{
		public int chidx;
		public bool canViewAd;
		public GamePointBonusChests.ChestNode	synch_chest = new GamePointBonusChests.ChestNode();
		public AssetsUpdatePackByRewarding assetsUpdates = new AssetsUpdatePackByRewarding();
	}
	public class Request_BonusChests_OpenByGem:ClientRequestHeader{
		public int chidx;
	}
	/// <summary>
	/// Same shape as Response_BonusChests_OpenGamePoint plus spend_gem. synch_chest here is also a
	/// GamePointBonusChests.ChestNode.
	/// </summary>
	public class Response_BonusChests_OpenByGem:ResponseHeader{
		public int chidx;
		public int spend_gem;
		public bool canViewAd;
		public GamePointBonusChests.ChestNode	synch_chest = new GamePointBonusChests.ChestNode();
		public AssetsUpdatePackByRewarding assetsUpdates = new AssetsUpdatePackByRewarding();
	}

	public class Request_Card_Upgrade:ClientRequestHeader{
		public Enums.RewardType	ctype;
		public long		card_sid;
	}
	/// <summary>
	/// ctype and card_sid are echoed from the request. The three card fields have no initializer
	/// and start as null, so check them for null before use. The spent and synch wallets are always
	/// created, so they are never null even when nothing was spent.
	/// </summary>
	public class Response_Card_Upgrade:ResponseHeader{
		public Enums.RewardType	ctype;
		public long		card_sid;
	    public CaptainCardItem	synch_captainCard;
	    public CrewCardItem	synch_crewCard;
	    public ShipCardItem	synch_shipCard;
		public FinanceAssetWallets spent_fcPack = new FinanceAssetWallets();
		public FinanceAssetWallets synch_fcPack = new FinanceAssetWallets();
	}

	public class Request_Dice_Reroll:ClientRequestHeader{
		public Enums.RewardType	ctype;      // 현재로서 dice 만 구현해 놓음
		public long dice_sid;
	}
	/// <summary>
	/// Carries both pre_dice and synch_dice, the dice before and after the reroll. Neither has an
	/// initializer, so both start as null.
	/// </summary>
	public class Response_Dice_Reroll:ResponseHeader{
		public Enums.RewardType	ctype;      // 현재로서 dice 만 구현해 놓음
		public long dice_sid;
		public DiceItem pre_dice;
		public DiceItem synch_dice;
		public AssetsUpdatePackByRewarding	updateinfo = new AssetsUpdatePackByRewarding();
	}

	public class Request_CheckIn:ClientRequestHeader{
	}
	/// <summary>
	/// Gives a full lobby snapshot: server time, account info, league and rank summaries,
	/// currencies, tickets, card, deck and dice collections, tutorial, ad, roadmap and guide state.
	/// BCC has no initializer and banner is explicitly null, so a missing banner is expressed as
	/// null.
	/// </summary>
	public class Response_CheckIn:ResponseHeader{
		public DateTime srvTime;
		
		public UserPrimeInfo accPrimeIf = new UserPrimeInfo();
		public BonusChestsCabinet	BCC;
		public RankGames.LeagueSummaryDesc leagueSummary = new RankGames.LeagueSummaryDesc();
		public long	league_season;
		
		public RankGames.PlayerRankGameSummaryDesc rankGameSummary = new RankGames.PlayerRankGameSummaryDesc();

		public FinanceAssetWallets fcPack = new FinanceAssetWallets();
		public List<TicketAssets> tcList = new List<TicketAssets>();
		public List<CaptainCardItem> captainCardList = new List<CaptainCardItem>();
		public List<CrewCardItem> crewCardList = new List<CrewCardItem>();
		public List<ShipCardItem> shipCardList = new List<ShipCardItem>();
		public List<Deck> deckList = new List<Deck>();
		public UserAssets.KeyValueProperties.DeckEnvironment deckEnv = new UserAssets.KeyValueProperties.DeckEnvironment();
		public List<DiceItem> diceList = new List<DiceItem>();
		public List<TutorialInfo> tuto_list = new List<TutorialInfo>();
		public int Mail_NewCount;
		public bool bLimitGold;
		public List<ViewAdInfo> viewad_list = new List<ViewAdInfo>();
		public List<int> roadmap_list = new List<int>();

		public UserAssets.KeyValueProperties.MiniBanner banner = null;

		public List<GuideModeInfo> guide_list = new List<GuideModeInfo>();

		// 리더보드의 일일점수 그래프 손쉬운 구현을 위해 중복된 구조로 설계
		public class DailyScoreNode{
			public long daycode;
			public int high;
			public int low;
		}
	}

	public class Request_GuideMode_Skip:ClientRequestHeader{
		public int step;
	}
	public class Response_GuideMode_Skip:ResponseHeader{
		public List<GuideModeInfo> guide_list = new List<GuideModeInfo>();
		public AssetsUpdatePackByRewarding assetsUpdates = new AssetsUpdatePackByRewarding();
	}
	public class Request_GuideMode_TakeReward:ClientRequestHeader{
		public int step;
	}
	public class Response_GuideMode_TakeReward:ResponseHeader{
		public List<GuideModeInfo> guide_list = new List<GuideModeInfo>();
		public AssetsUpdatePackByRewarding assetsUpdates = new AssetsUpdatePackByRewarding();
	}

	public class Request_KeepAlive:ClientRequestHeader{
	}
	public class Response_KeepAlive:ResponseHeader{
	}

	/// <summary>
	/// A newly built request carries "English" unless the sender overwrites it.
	/// </summary>
	public class Request_RefreshLobby:ClientRequestHeader{
		public string lang = "English";
	}
	/// <summary>
	/// Repeats a subset of Response_CheckIn's fields (server time, mail count, gold flag, BCC,
	/// wallets, tickets, roadmap list, banner) and adds noti_msg.
	/// </summary>
	public class Response_RefreshLobby:ResponseHeader{
		public DateTime srvTime;
		public int Mail_NewCount;
		public bool bLimitGold;		// 소지금액 한도 초과 여부
		public string noti_msg;		// notice 는 txt 또는 Key/Value 테이블로 별도 관리 됨. 현재 Notice 되고 있는 항목이 있는지
		public BonusChestsCabinet	BCC;
		public FinanceAssetWallets fcPack = new FinanceAssetWallets();
		public List<TicketAssets> tcList = new List<TicketAssets>();
		public List<int> roadmap_list = new List<int>();
		public UserAssets.KeyValueProperties.MiniBanner banner = null;
	}
	
	public class Request_Deck_Save:ClientRequestHeader{
		public int deck_idx;        // clinet 에서 유저가 선택한 덱 슬롯 위치
		public Enums.RewardType deckCategory;
		public int idx;         // Captain 또는 Crew 카드
		public long sid;
	}
	/// <summary>
	/// Carries both a card slot and a dice slot, and neither is initialized. A slot left unset
	/// arrives as null.
	/// </summary>
	public class Response_Deck_Save:ResponseHeader{
		public int deck_idx;        // clinet 에서 유저가 선택한 덱 슬롯 위치
		public Enums.RewardType deckCategory;
		public DeckData.CardSlot cardSlot;
		public DeckData.DiceSlot diceSlot;
	}

	public class Request_GameMatch_Find:ClientRequestHeader{
		public int rMD;
		public int deckid;
	}
	/// <summary>
	/// Echoes only rMD. The room id, connection string and toSs value travel separately in
	/// Notice_GameMatch.
	/// </summary>
	public class Response_GameMatch_Find:ResponseHeader{
		public int rMD;
	}

	public class Notice_GameMatch{
		public int rMD;
		public long rID;
		public string rCntIf = "host:port";
		public int toSs = 30;
	}

	public class Request_GameMatch_CancelFind:ClientRequestHeader{
	}
	public class Response_GameMatch_CancelFind:ResponseHeader{
	}
}
