/*
 * Shows one board per page in a popup: its name captions, boss portrait, start bounty, fort
 * building counts and strongest level-2 building values, and every captain, ship and crew card
 * tied to the board. Awake caches the scene objects, wires the close and arrow buttons, builds one
 * page dot per board and draws the user's current board. Open and both arrow handlers redraw
 * through SetBattleborad. The shared curPage is kept within 1..maxPage. The last page (maxPage)
 * switches the middle area to league rewards through SetLeaguePage, and SetBattleBoardPage
 * switches it back.
 */
using DLL_Common.Enums;
using DLL_DataTables;
using DLL_DataTables.BattleBoards;
using DLL_DataTables.DropContainers;
using DLL_DataTables.League;
using DLL_DataTables.RankGames;
using DLL_DataTables.UserAssets;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PageController_Lobby_Popup_Battleboard : PageController
{
	/// <summary>
	/// Card prefab loaded in Awake; each draw adds one instance per captain, ship and crew card of
	/// the shown board into grid_char.
	/// </summary>
	private GameObject pre_card;

	/// <summary>
	/// Page-dot prefab; Awake adds one per board under grid_page, and SetBattleborad lights child 0
	/// of the dot for the current page.
	/// </summary>
	private GameObject pre_dot;

	private UIGrid grid_char;

	private UIGrid grid_page;

	private GameObject goPre;

	private GameObject goButtonPre;

	private GameObject goButtonNext;

	/// <summary>
	/// 1-based board number on screen, seeded from the user's rankGameSummary.bbid in Awake and
	/// kept within 1..maxPage by the arrow handlers.
	/// </summary>
	private int curPage = 1;

	/// <summary>
	/// Number of boards in the table; the page equal to this value is drawn as the league page.
	/// </summary>
	private int maxPage = 1;

	public PageController_Lobby_Popup_Battleboard()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		this.goPre = Util.FindChildRecursive(this.gameObject, "Container_League_Commingsoon");
		this.pre_card = (Resources.Load("LobbyItem/Popup_Battleboard_Crew") as GameObject);
		this.pre_dot = (Resources.Load("LobbyItem/Popup_Battleboard_page_dot") as GameObject);
		this.grid_char = Util.FindChildRecursive(this.gameObject, "Grid_character").GetComponent<UIGrid>();
		this.grid_char.repositionNow = true;
		this.goButtonPre = Util.FindChildRecursive(this.gameObject, "Button_Pre");
		this.goButtonNext = Util.FindChildRecursive(this.gameObject, "Button_next");
		EventDelegate eventDelegate = new EventDelegate(this, "OnClickClose");
		Util.FindChildRecursive(this.gameObject, "Button_close").GetComponent<UIButton>().onClick.Add(eventDelegate);
		eventDelegate = new EventDelegate(this, "OnClickLeft");
		this.goButtonPre.GetComponent<UIButton>().onClick.Add(eventDelegate);
		eventDelegate = new EventDelegate(this, "OnClickRight");
		this.goButtonNext.GetComponent<UIButton>().onClick.Add(eventDelegate);
		this.curPage = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid;
		this.grid_page = Util.FindChildRecursive(this.gameObject, "Grid_page").GetComponent<UIGrid>();
		this.grid_page.repositionNow = true;
		this.maxPage = ConfigData.theBattleBoardDataTable.boardList.Count;
		// One dot per board, so dot i-1 stands for page i.
		for (int i = 0; i < this.maxPage; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.pre_dot);
			Util.AttachTransform(gameObject, this.grid_page.transform);
		}
		this.grid_page.Reposition();
		// Draws once here so the popup is filled before its first Open, which draws again with the
		// same curPage.
		this.SetBattleborad(this.curPage);
	}

	protected override void Open(int _pageCount)
	{
		this.PageCount = _pageCount;
		this.SetBattleborad(this.curPage);
	}

	public override void Close()
	{
		base.Close();
	}

	private void SetPageData(string _result)
	{
	}

	public override void PageRefresh(string _name)
	{
	}

	private void OnClickClose()
	{
		PageManager.Instance.ClosePage(this.gameObject.name);
	}

	private void OnClickLeft()
	{
		// Clamps at 1 but still redraws, so pressing left on the first page rebuilds the same
		// page.
		this.curPage--;
		if (this.curPage < 1)
		{
			this.curPage = 1;
		}
		this.SetBattleborad(this.curPage);
	}

	private void OnClickRight()
	{
		// Clamps at maxPage and redraws the same way as OnClickLeft.
		this.curPage++;
		if (this.curPage > this.maxPage)
		{
			this.curPage = this.maxPage;
		}
		this.SetBattleborad(this.curPage);
	}

	private void SetBattleborad(int _index)
	{
		// Turns every dot marker off, then lights the dot for _index. _index is capped at the dot
		// count, and the capped value is also used for every lookup below: with 7 dots, an index
		// of 9 shows dot 7 and board 7.
		for (int i = 0; i < this.maxPage; i++)
		{
			this.grid_page.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
		}
		if (_index > this.grid_page.transform.childCount)
		{
			_index = this.grid_page.transform.childCount;
		}
		this.grid_page.transform.GetChild(_index - 1).GetChild(0).gameObject.SetActive(true);
		// Clears the previous board's cards: RemoveChild and detaching the parent take them out of
		// the grid at once, because Destroy only takes effect later in the frame.
		foreach (Transform transform in this.grid_char.GetChildList())
		{
			this.grid_char.RemoveChild(transform);
			transform.parent = null;
			UnityEngine.Object.Destroy(transform.gameObject);
		}
		// No previous arrow on the first page.
		if (_index == 1)
		{
			this.goButtonPre.SetActive(false);
		}
		else
		{
			this.goButtonPre.SetActive(true);
		}
		// SetLeaguePage hides the next arrow and SetBattleBoardPage shows it again, so the arrow
		// state follows the page.
		if (_index == this.maxPage)
		{
			this.SetLeaguePage(_index);
		}
		else
		{
			this.SetBattleBoardPage();
		}
		BattleBoardDesc battleBoard = ConfigData.theBattleBoardDataTable.boardList.Find((BattleBoardDesc p) => p.idx == _index);
		// Caption keys carry the board idx padded to two digits. For idx 3 the keys are
		// "bb_n_03_color1", "bb_n_03_color2", "bb_n_03", "bb_n2_03" and "cardlist_boss_script_03".
		Util.FindChildRecursive(this.gameObject, "Label_Battleboard").GetComponent<UILabel>().text = Util.GetCaption(string.Format("bb_n_{0:00}_color1", battleBoard.idx));
		Util.FindChildRecursive(this.gameObject, "Label_Battleboard01").GetComponent<UILabel>().text = Util.GetCaption(string.Format("bb_n_{0:00}_color2", battleBoard.idx));
		Util.FindChildRecursive(this.gameObject, "Label_Battleboard02").GetComponent<UILabel>().text = Util.GetCaption(string.Format("bb_n_{0:00}", battleBoard.idx));
		Util.FindChildRecursive(this.gameObject, "Label_BoardName").GetComponent<UILabel>().text = Util.GetCaption(string.Format("bb_n2_{0:00}", battleBoard.idx));
		Util.FindChildRecursive(this.gameObject, "Label_description_Battle").GetComponent<UILabel>().text = Util.GetCaption(string.Format("cardlist_boss_script_{0:00}", battleBoard.idx));
		// One boss portrait per child. All are hidden, then one is shown at the board idx clamped
		// to 1..childCount, so idx 0 shows the first portrait and an idx above the count shows the
		// last.
		Transform transform2 = Util.FindChildRecursive(this.gameObject, "Mask_other_captain").transform;
		int childCount = transform2.childCount;
		for (int j = 0; j < childCount; j++)
		{
			transform2.GetChild(j).gameObject.SetActive(false);
		}
		int num = battleBoard.idx;
		if (num > childCount)
		{
			num = childCount;
		}
		if (num < 1)
		{
			num = 1;
		}
		transform2.GetChild(num - 1).gameObject.SetActive(true);
		// Start bounty comes from the grade entry whose gradeidx equals the board idx, shown with
		// a trailing "+", e.g. "500+".
		BattleBoardGradeInfo battleBoardGradeInfo = ConfigData.theRankGame_RankRules_DataTable.bb_grade_list.Find((BattleBoardGradeInfo p) => p.gradeidx == battleBoard.idx);
		Util.FindChildRecursive(this.gameObject, "Label_bounty").GetComponent<UILabel>().text = battleBoardGradeInfo.startBounty.ToString() + "+";
		GameObject gameObject = Util.FindChildRecursive(this.gameObject, "Building_attack");
		GameObject gameObject2 = Util.FindChildRecursive(this.gameObject, "Building_heal");
		int num2 = 0;
		int num3 = 0;
		// Counts the attack and heal fort tiles on this board's tiles, shown as "x" plus the
		// count, e.g. "x3".
		List<BattleBoardTile> list = ConfigData.theBattleBoardDataTable.tileList.FindAll((BattleBoardTile p) => p.kidx == battleBoard.idx);
		List<BattleBoardTile> list2 = list.FindAll((BattleBoardTile p) => p.fortbuildtype == BattleBoardTileFortBuildType.attack);
		List<BattleBoardTile> list3 = list.FindAll((BattleBoardTile p) => p.fortbuildtype == BattleBoardTileFortBuildType.heal);
		if (list2 != null)
		{
			num2 = list2.Count;
		}
		if (list3 != null)
		{
			num3 = list3.Count;
		}
		Util.FindChildRecursive(gameObject, "Label_Num").GetComponent<UILabel>().text = "x" + num2.ToString();
		Util.FindChildRecursive(gameObject2, "Label_Num").GetComponent<UILabel>().text = "x" + num3.ToString();
		// num4 and num5 hold the largest level-2 cost value: the prstat rule for attack tiles and
		// the hlstat rule for heal tiles. Tiles without a matching rule are skipped, and each
		// value stays 0 when none match. Costs of 5 and 8 show "8".
		int num4 = 0;
		int num5 = 0;
		foreach (BattleBoardTile tile in list2)
		{
			BuildingCostRule buildingCostRule = ConfigData.theBattleBoardDataTable.bdcostList.Find((BuildingCostRule p) => p.gidx == tile.bdcost_refid && p.lv == 2 && p.type == BuildingCostRule.ContextType.prstat);
			if (buildingCostRule == null)
			{
				continue;
			}
			if (num4 < buildingCostRule.costvalue)
			{
				num4 = buildingCostRule.costvalue;
			}
		}
		foreach (BattleBoardTile tile2 in list3)
		{
			BuildingCostRule buildingCostRule2 = ConfigData.theBattleBoardDataTable.bdcostList.Find((BuildingCostRule p) => p.gidx == tile2.bdcost_refid && p.lv == 2 && p.type == BuildingCostRule.ContextType.hlstat);
			if (buildingCostRule2 == null)
			{
				continue;
			}
			if (num5 < buildingCostRule2.costvalue)
			{
				num5 = buildingCostRule2.costvalue;
			}
		}
		Util.FindChildRecursive(gameObject, "Label_DefNum").GetComponent<UILabel>().text = num4.ToString();
		Util.FindChildRecursive(gameObject2, "Label_DefNum").GetComponent<UILabel>().text = num5.ToString();
		// Captain, ship and crew cards whose bb_id matches all use the same prefab and controller,
		// so they share one grid.
		List<CaptainCardDesc> list4 = ConfigData.theCaptainCardDataTable.card_list.FindAll((CaptainCardDesc p) => p.bb_id == battleBoard.idx);
		foreach (CaptainCardDesc card in list4)
		{
			GameObject gameObject3 = UnityEngine.Object.Instantiate<GameObject>(this.pre_card);
			Util.AttachTransform(gameObject3, this.grid_char.transform);
			gameObject3.GetComponent<Controller_Popup_Battleboard_Crew>().InitCard(card);
		}
		List<ShipCardDesc> list5 = ConfigData.theShipCardDataTable.card_list.FindAll((ShipCardDesc p) => p.bb_id == battleBoard.idx);
		foreach (ShipCardDesc card2 in list5)
		{
			GameObject gameObject4 = UnityEngine.Object.Instantiate<GameObject>(this.pre_card);
			Util.AttachTransform(gameObject4, this.grid_char.transform);
			gameObject4.GetComponent<Controller_Popup_Battleboard_Crew>().InitCard(card2);
		}
		List<CrewCardDesc> list6 = ConfigData.theCrewCardDataTable.card_list.FindAll((CrewCardDesc p) => p.bb_id == battleBoard.idx);
		foreach (CrewCardDesc card3 in list6)
		{
			GameObject gameObject5 = UnityEngine.Object.Instantiate<GameObject>(this.pre_card);
			Util.AttachTransform(gameObject5, this.grid_char.transform);
			gameObject5.GetComponent<Controller_Popup_Battleboard_Crew>().InitCard(card3);
		}
		// The custom order from Sort_Grade replaces the insertion order before Reposition lays the
		// cards out.
		this.grid_char.sorting = UIGrid.Sorting.Custom;
		this.grid_char.onCustomSort = new Comparison<Transform>(this.Sort_Grade);
		this.grid_char.Reposition();
		// The coming-soon container ends hidden on every page, whatever the league season value.
		if (_index == this.maxPage)
		{
			if (MonoSingleton<MyUserData>.instance.srvData.league_season > 0L)
			{
				this.goPre.SetActive(false);
			}
			else
			{
				this.goPre.SetActive(false);
			}
		}
		else
		{
			this.goPre.SetActive(false);
		}
	}

	/// <summary>
	/// Orders cards by grade from high to low, then by index from low to high. With grades 5 and 3,
	/// the grade-5 card comes first; with equal grades and indexes 2 and 7, index 2 comes first.
	/// </summary>
	public int Sort_Grade(Transform a, Transform b)
	{
		if (a.GetComponent<Controller_Popup_Battleboard_Crew>().grade < b.GetComponent<Controller_Popup_Battleboard_Crew>().grade)
		{
			return 1;
		}
		if (a.GetComponent<Controller_Popup_Battleboard_Crew>().grade > b.GetComponent<Controller_Popup_Battleboard_Crew>().grade)
		{
			return -1;
		}
		if (a.GetComponent<Controller_Popup_Battleboard_Crew>().index == b.GetComponent<Controller_Popup_Battleboard_Crew>().index)
		{
			return 0;
		}
		if (a.GetComponent<Controller_Popup_Battleboard_Crew>().index > b.GetComponent<Controller_Popup_Battleboard_Crew>().index)
		{
			return 1;
		}
		if (a.GetComponent<Controller_Popup_Battleboard_Crew>().index < b.GetComponent<Controller_Popup_Battleboard_Crew>().index)
		{
			return -1;
		}
		return 0;
	}

	private void SetLeaguePage(int _index)
	{
		// Swaps the stage middle section for the league section and hides the stage mask and the
		// next arrow.
		Util.FindChildRecursive(this.gameObject, "Container_Middle_Stage").SetActive(false);
		GameObject gameObject = Util.FindChildRecursive(this.gameObject, "Container_middle_League");
		gameObject.SetActive(true);
		this.goButtonNext.SetActive(false);
		Util.FindChildRecursive(this.gameObject, "Battle_Mask_stage").SetActive(false);
		// Looks up the grade entry for maxPage, which matches the board on screen because this
		// method runs only when _index equals maxPage.
		BattleBoardGradeInfo battleBoardGradeInfo = ConfigData.theRankGame_RankRules_DataTable.bb_grade_list.Find((BattleBoardGradeInfo p) => p.gradeidx == this.maxPage);
		Util.FindChildRecursive(this.gameObject, "Label_BountyNum").GetComponent<UILabel>().text = battleBoardGradeInfo.startBounty.ToString() + "+";
		Transform transform = Util.FindChildRecursive(gameObject, "Grid_League_Reward").transform;
		int childCount = transform.childCount;
		// Each league grade fills the Grid_League_Reward child at position grade-1, so grade 1
		// uses the first child.
		foreach (LeagueGrade leagueGrade in ConfigData.theLeagueTable.league_grade)
		{
			GameObject gameObject2 = Util.FindChildRecursive(transform.GetChild(leagueGrade.grade - 1), "Reward_Box").gameObject;
			// The reward box stays hidden unless a TCBOX reward is found for this grade.
			gameObject2.SetActive(false);
			foreach (LeagueReward leagueReward in ConfigData.theLeagueTable.reward_list.FindAll((LeagueReward p) => p.idx == leagueGrade.reward))
			{
				if (leagueReward.reward_t == RewardType.GEM)
				{
					// "N0" adds group separators and no decimals, e.g. 12000 becomes "12,000" in
					// an English culture.
					Util.FindChildRecursive(transform.GetChild(leagueGrade.grade - 1), "Label_RewardGemNum").GetComponent<UILabel>().text = leagueReward.reward_v1.ToString("N0");
				}
				if (leagueReward.reward_t == RewardType.TCBOX)
				{
					// The sprite name stays "-" when no box entry matches reward_v1. The box count
					// is shown as "x" plus reward_v2.
					string spriteName = "-";
					TCBoxPrimeInfo tCBoxPrimeInfo = ConfigData.theTCBoxDataTable.tcbox_list.Find((TCBoxPrimeInfo p) => p.tcbox_idx == leagueReward.reward_v1);
					if (tCBoxPrimeInfo != null)
					{
						spriteName = tCBoxPrimeInfo.icon;
					}
					gameObject2.SetActive(true);
					Util.FindChildRecursive(gameObject2, "Sprite_Box").GetComponent<UISprite>().spriteName = spriteName;
					Util.FindChildRecursive(gameObject2, "Label_RewardBoxNum").GetComponent<UILabel>().text = "x" + leagueReward.reward_v2.ToString();
				}
			}
			// Each grade's threshold min_btpt is formatted with "N0" plus "+".
			Util.FindChildRecursive(transform.GetChild(leagueGrade.grade - 1), "Label_bounty").GetComponent<UILabel>().text = string.Format("{0}+", leagueGrade.min_btpt.ToString("N0"));
		}
	}

	private void SetBattleBoardPage()
	{
		// Reverses every visibility change SetLeaguePage makes and also shows the Stage node while
		// hiding League_Reward.
		this.goButtonNext.SetActive(true);
		Util.FindChildRecursive(this.gameObject, "Battle_Mask_stage").SetActive(true);
		Util.FindChildRecursive(this.gameObject, "Container_Middle_Stage").SetActive(true);
		Util.FindChildRecursive(this.gameObject, "Container_middle_League").SetActive(false);
		Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "Battle_Mask_stage"), "Stage").SetActive(true);
		Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "Battle_Mask_stage"), "League_Reward").SetActive(false);
	}
}
