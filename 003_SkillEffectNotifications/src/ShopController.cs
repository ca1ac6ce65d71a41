/*
 * Builds and switches the lobby shop's three tabbed panels, fills the package and goods scroll
 * views with item prefabs per corner, and scrolls the view to a corner on request. Awake caches
 * child objects, wires buttons and loads prefabs, then opens the package tab. EnterShopMakeList
 * clears the corners, creates one prefab per server or config-table row, and stacks the corners
 * downward by their grid heights. It then calls UpdateShopList, which pairs the same rows with the
 * created objects by position and hands each row to its ShopItemController. isCompleteMake and
 * deleClickQuickGO hold back a jump requested before that build finishes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DLL_DataTables.Shops;

public class ShopController : MonoBehaviour
{
	/// <summary>
	/// Item objects created by EnterShopMakeList, one per shown row of a corner; UpdateShopList
	/// relies on their order matching the row order, so object i receives row i.
	/// </summary>
	public List<GameObject> lsPackage = new List<GameObject>();
	public List<GameObject> lsDailyCard = new List<GameObject>();
	public List<GameObject> lsGem = new List<GameObject>();
	public List<GameObject> lsGold = new List<GameObject>();
	public List<GameObject> lsChest = new List<GameObject>();
	public List<GameObject> lsDice = new List<GameObject>();
	
	public List<GameObject> List_Captain = new List<GameObject>();
	public List<GameObject> List_Building = new List<GameObject>();

	GameObject goGoogs;
	UIPanel panel;
	SpringPanel spring;
	UIScrollView sv;

	GameObject goPackage;
	UIPanel panel_package;
	SpringPanel spring_package;
	UIScrollView sv_package;

	GameObject goLeague;
	UIPanel panel_League;
	SpringPanel spring_League;
	UIScrollView sv_League;

	UIToggle tg_package;
	UIToggle tg_googs;
	UIToggle tg_League;

	Transform tran;
	Transform trScroll;

	GameObject pre_package;
	GameObject pre_chest;
	GameObject pre_character;
	GameObject pre_gem;
	GameObject pre_gold;
	GameObject pre_dice;

	GameObject pre_Captain;
	GameObject pre_Building;

	/// <summary>
	/// False until EnterShopMakeList completes; the gem, league, dice and gold jump methods check
	/// it to choose between scrolling now and saving themselves in deleClickQuickGO.
	/// </summary>
	bool isCompleteMake;
	/// <summary>
	/// Holds at most one pending jump: a later request made before the build replaces an earlier
	/// one, and EnterShopMakeList calls it after building.
	/// </summary>
	DeleGenericNoParam deleClickQuickGO;

	/// <summary>
	/// end_time is the GameManager.GametimeSinceStartup value at which the daily card corner runs
	/// out; NewCardTimer recomputes remain from it each second.
	/// </summary>
	int end_time;
	int remain;

	void Awake()
	{
		goGoogs = Util.FindChildRecursive(gameObject, "Googs");
		goPackage = Util.FindChildRecursive(gameObject, "Package");
		goLeague = Util.FindChildRecursive(gameObject, "LeagueShop");
		panel = Util.FindChildRecursive(gameObject, "ScrollViewGoogs").GetComponent<UIPanel>();
		spring = panel.GetComponent<SpringPanel>();
		sv = panel.GetComponent<UIScrollView>();

		panel_package = Util.FindChildRecursive(gameObject, "ScrollViewPackage").GetComponent<UIPanel>();
		spring_package = panel_package.GetComponent<SpringPanel>();
		sv_package = panel_package.GetComponent<UIScrollView>();
		
		// Public lists can arrive with entries set on the component; clearing them makes the
		// row-to-object pairing start from index zero.
		lsPackage.Clear();
		lsDailyCard.Clear();
		lsGem.Clear();
		lsGold.Clear();
		lsChest.Clear();
		lsDice.Clear();
		
		// One delegate is shared by the three Button_more buttons, so all three run
		// OnClickChungYak.
		EventDelegate ed = new EventDelegate(this, "OnClickChungYak");
		Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Container_Cancel_Kor"), "Button_more").GetComponent<UIButton>().onClick.Add(ed);
		Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Container_Cancel_Kor_Pack"), "Button_more").GetComponent<UIButton>().onClick.Add(ed);
		Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Container_Cancel_Kor_League"), "Button_more").GetComponent<UIButton>().onClick.Add(ed);

		tg_package = Util.FindChildRecursive(gameObject, "Toggle_0").GetComponent<UIToggle>();
		tg_googs = Util.FindChildRecursive(gameObject, "Toggle_1").GetComponent<UIToggle>();

		tg_League = Util.FindChildRecursive(gameObject, "Toggle_2").GetComponent<UIToggle>();

		ed = new EventDelegate(this, "OnClickPackage");
		tg_package.GetComponent<UIButton>().onClick.Add(ed);
		ed = new EventDelegate(this, "OnClickGoogs");
		tg_googs.GetComponent<UIButton>().onClick.Add(ed);




		// GOODS - 상품 - package
		pre_package = Resources.Load("LobbyItem/ShopItem_Package") as GameObject;
		// GOODS - 상품 - chest
		pre_chest = Resources.Load("LobbyItem/ShopItem_Chest") as GameObject;
		// GOODS - 상품 - 캐릭터
		pre_character = Resources.Load("LobbyItem/ShopItem_Character") as GameObject;
		// GOODS - 상품 - 젬
		pre_gem = Resources.Load("LobbyItem/ShopItem_Gem") as GameObject;
		// GOODS - 상품 - 골드
		pre_gold = Resources.Load("LobbyItem/ShopItem_Gold") as GameObject;

        pre_dice = Resources.Load("LobbyItem/ShopItem_Dice") as GameObject;

		isCompleteMake = false;
		deleClickQuickGO = null;

		// state starts at ShopState.none unless set on the component, so the guard in
		// OnClickPackage lets this first call through and the package panel is shown on open.
		tg_package.Set(true, true);
		OnClickPackage();
	}

	#region Panel Change
	/// <summary>
	/// Tracks the shown panel; each tab method returns early when its panel is already shown, so
	/// the broadcast and refresh run once per switch.
	/// </summary>
	public enum ShopState { none, package, goods, league, }
	public ShopState state;
	public void OnClickPackage()
	{
		if (state == ShopState.package)
			return;

		tg_package.Set(true, true);
		tg_googs.Set(false, true);
		tg_League.Set(false, true);

		state = ShopState.package;
		goPackage.SetActive(true);
		goGoogs.SetActive(false);
		goLeague.SetActive(false);

		// Every child with an InitScrollView_Add method receives the panel root as argument;
		// DontRequireReceiver keeps the call quiet when no child has one.
		goPackage.BroadcastMessage("InitScrollView_Add", goPackage, SendMessageOptions.DontRequireReceiver);
		panel_package.Refresh();
	}

	public void OnClickGoogs()
	{
		if (state == ShopState.goods)
			return;

		tg_package.Set(false, true);
		tg_googs.Set(true, true);
		tg_League.Set(false, true);

		state = ShopState.goods;
		goGoogs.SetActive(true);
		goPackage.SetActive(false);
		goLeague.SetActive(false);

		goGoogs.BroadcastMessage("InitScrollView_Add", goGoogs, SendMessageOptions.DontRequireReceiver);
		panel.Refresh();
	}

	public void OnClickLeague()
	{
		if (state == ShopState.league)
			return;

		tg_package.Set(false, true);
		tg_googs.Set(false, true);
		tg_League.Set(true, true);

		state = ShopState.league;
		goGoogs.SetActive(false);
		goPackage.SetActive(false);
		goLeague.SetActive(true);

		goLeague.BroadcastMessage("InitScrollView_Add", goLeague, SendMessageOptions.DontRequireReceiver);
		panel.Refresh();
	}

	void OnClickChungYak()
	{
		Application.OpenURL("http://terms.example/termskr/");
	}

	public void OnClickHotDeal_GO()
	{
	}

	public void OnClickCard_GO()
	{
	}

	public void OnClickPackage_GO()
	{
		if (isCompleteMake)
		{
		    // Target zero springs the package view back to its top; unlike the other jumps, a
		    // request made before the build is dropped rather than stored.
		    spring_package.target = new Vector3(0, 0, 0);
		    spring_package.enabled = true;
		}
	}

	public void OnClickGEM_GO()
	{
		if (isCompleteMake)
		{
			// Corners sit at negative local y because EnterShopMakeList lowers posY for each, so
			// the absolute value is how far the panel must spring up to bring the container to the
			// top; e.g. a gem corner at y = -1200 gives target (0, 1200, 0).
			spring.target = new Vector3(0, Mathf.Abs(Util.FindChildRecursive(gameObject, "Container_Gem").transform.localPosition.y), 0);
			spring.enabled = true;
		}
		else {
			// Saved instead of run because container positions aren't set until EnterShopMakeList,
			// which calls this delegate when it finishes.
			deleClickQuickGO = OnClickGEM_GO;
		}
	}

	public void OnClickLEAGUE_GO()
	{
		if (isCompleteMake)
		{
			// Scrolls to the Container_Captain object through the goods panel's spring, with the
			// same absolute-y rule as the gem jump.
			spring.target = new Vector3(0, Mathf.Abs(Util.FindChildRecursive(gameObject, "Container_Captain").transform.localPosition.y), 0);
			spring.enabled = true;
		}
		else
		{
			deleClickQuickGO = OnClickLEAGUE_GO;
		}
	}
	
	public void OnClickDICE_GO()
	{
		if (isCompleteMake)
		{
			spring.target = new Vector3(0, Mathf.Abs(Util.FindChildRecursive(gameObject, "Container_Dice").transform.localPosition.y), 0);
			spring.enabled = true;
		}
		else {
			deleClickQuickGO = OnClickDICE_GO;
		}
	}

	public void OnClickGOLD_GO()
	{
		if (isCompleteMake)
		{
			spring.target = new Vector3(0, Mathf.Abs(Util.FindChildRecursive(gameObject, "Container_Gold").transform.localPosition.y), 0);
			spring.enabled = true;
		}
		else {
			deleClickQuickGO = OnClickGOLD_GO;
		}
	}

	void OnDragStarted()
	{
	}
	#endregion


	#region EnterShop & Remove All Item
	/// <summary>
	/// Empties a corner's UIGrid. Each child is detached before Destroy, which only takes effect at
	/// the end of the frame, so the grid's childCount, read in the same frame to size the corner,
	/// counts only the new items.
	/// </summary>
	void RemoveConnerItem(string _conner)
	{
		GameObject goConner = Util.FindChildRecursive(gameObject, _conner);
		UIGrid grid = goConner.GetComponentInChildren<UIGrid>();
		
		foreach (Transform obj in grid.GetChildList())
		{
			grid.RemoveChild(obj);
			
			obj.parent = null;
			Destroy(obj.gameObject);
		}
	}

	/// <summary>
	/// Rebuilds both panels from MyUserData.instance.srvShop and the config table; while srvShop is
	/// null it returns with nothing changed and isCompleteMake left as it was. Package, daily card
	/// and gem corners come from server lists, chest, dice and gold from ConfigData.
	/// </summary>
	public void EnterShopMakeList()
	{
		if (MyUserData.instance.srvShop == null)
		{
			return;
		}

		// posY is the top of the next corner; it drops by padding plus each built corner's grid
		// height, so padding is the gap between corners.
		float posY = 0;
		float padding = 100;
		
		Transform tMain = panel.transform;
		// Hides the goods panel's first six children; corners are shown again as they are built,
		// and child 5 is placed last, under the gold corner.
		tMain.GetChild(0).gameObject.SetActive(false);
		tMain.GetChild(1).gameObject.SetActive(false);
		tMain.GetChild(2).gameObject.SetActive(false);
		tMain.GetChild(3).gameObject.SetActive(false);
		tMain.GetChild(4).gameObject.SetActive(false);
		tMain.GetChild(5).gameObject.SetActive(false);

		// Resetting position and clip offset puts the scroll view back at its top before the
		// layout is rebuilt.
		panel.transform.localPosition = Vector3.zero;
		panel.clipOffset = Vector2.zero;

		lsPackage.Clear();
		lsDailyCard.Clear();
		lsGem.Clear();
		lsGold.Clear();
		lsChest.Clear();
		lsDice.Clear();


		RemoveConnerItem("Container_HotDeal");
		RemoveConnerItem("Container_Chest");
		RemoveConnerItem("Container_DailyCard");
		RemoveConnerItem("Container_Gem");
		RemoveConnerItem("Container_Gold");
		RemoveConnerItem("Container_Dice");

		Util.FindChildRecursive(gameObject, "Lobby_Shop_Loading").SetActive(false);

		#region HotDeal_Package
		if (MyUserData.instance.srvShop.thePackageList != null)
		{
			GameObject conner = Util.FindChildRecursive(gameObject, "Container_HotDeal");
			conner.SetActive(true);
			conner.transform.localPosition = new Vector3(0, posY, 0);
			UIGrid grid = conner.GetComponentInChildren<UIGrid>();

			foreach (DLL_Common.Shops.PackageProduct package in MyUserData.instance.srvShop.thePackageList)
			{
				// Packages with negative remainSec get no slot; UpdateShopList skips the same rows
				// so positions still line up.
				if (package.remainSec < 0) continue;
					
				GameObject obj = Instantiate(pre_package) as GameObject;
				Util.AttachTransform(obj, grid.transform);
				lsPackage.Add(obj);
			}
			grid.Reposition();
			// Row count is (childCount - 1) / maxPerLine + 1 in integer division; e.g. 5 items at
			// 2 per line gives 4/2 + 1 = 3 rows. With 0 items, -1/2 truncates to 0, so an empty
			// corner still takes one row; maxPerLine must be non-zero.
			float height = grid.cellHeight * ((grid.transform.childCount - 1) / grid.maxPerLine + 1);
			posY -= (padding + height);
		}
		#endregion

		// The notice container is placed under the packages in both branches but made visible only
		// for Korean.
		if (MyUserData.instance.language == DLL_Common.Enums.SystemLanguage.Korean)
		{
			Util.FindChildRecursive(gameObject, "Container_Cancel_Kor_Pack").SetActive(true);
			Util.FindChildRecursive(gameObject, "Container_Cancel_Kor_Pack").transform.localPosition = new Vector3(0, posY, 0);
		}
		else
		{
			Util.FindChildRecursive(gameObject, "Container_Cancel_Kor_Pack").SetActive(false);
			Util.FindChildRecursive(gameObject, "Container_Cancel_Kor_Pack").transform.localPosition = new Vector3(0, posY, 0);
		}


		// Goods corners live in a separate scroll view, so their layout starts again from the top.
		posY = 0;
		#region Chest
		{
			GameObject conner = Util.FindChildRecursive(gameObject, "Container_Chest");
			conner.SetActive(true);
			conner.transform.localPosition = new Vector3(0, posY, 0);
			UIGrid grid = conner.GetComponentInChildren<UIGrid>();

			// Only boxes whose bb_id equals the player's rankGameSummary.bbid, ordered by orderid;
			// UpdateShopList runs the same query to pair rows with these objects.
			List<DLL_DataTables.Shops.TreasureBoxDesc> ls = ConfigData.theShop_StableProductsDataTable.corner_treasurebox
				.Where(p => p.bb_id == MyUserData.instance.srvData.rankGameSummary.bbid).OrderBy(row => row.orderid).ToList();

			foreach(DLL_DataTables.Shops.TreasureBoxDesc row in ls)
			{
				GameObject obj = Instantiate(pre_chest) as GameObject;
				Util.AttachTransform(obj, grid.transform);
				lsChest.Add(obj);
			}
			grid.Reposition();
			float height = grid.cellHeight * ((grid.transform.childCount - 1) / grid.maxPerLine + 1);
			posY -= (padding + height);
		}
		#endregion

		#region Dice
		{
			GameObject conner = Util.FindChildRecursive(gameObject, "Container_Dice");
			conner.SetActive(true);
			conner.transform.localPosition = new Vector3(0, posY, 0);
			UIGrid grid = conner.GetComponentInChildren<UIGrid>();

			// Dice are the common products whose itm_type is DICE, ordered by SICODE.
			// UpdateShopList repeats this query and must match it.
			List<DLL_DataTables.Shops.CommonProductDesc> ls = ConfigData.theShop_StableProductsDataTable.corner_common.Where(p => p.itm_type == DLL_Common.Enums.RewardType.DICE).OrderBy(row => row.SICODE).ToList();

			foreach(DLL_DataTables.Shops.CommonProductDesc row in ls)
			{
				GameObject obj = Instantiate(pre_dice) as GameObject;
				Util.AttachTransform(obj, grid.transform);
				lsDice.Add(obj);
			}
			grid.Reposition();
			float height = grid.cellHeight * ((grid.transform.childCount - 1) / grid.maxPerLine + 1);
			posY -= (padding + height);
		}
		#endregion

		
		
		#region Daily Card
		if (MyUserData.instance.srvShop.theDailyCardCorner != null)
		{
			GameObject conner = Util.FindChildRecursive(gameObject, "Container_DailyCard");

			// Started by name so that StopCoroutine by name can end the countdown left by a
			// previous build; otherwise two timers would run and each would request the shop
			// again.
			StopCoroutine("NewCardTimer");
			StartCoroutine("NewCardTimer", MyUserData.instance.srvShop.theDailyCardCorner.remainTime);

			conner.SetActive(true);
			conner.transform.localPosition = new Vector3(0, posY, 0);
			UIGrid grid = conner.GetComponentInChildren<UIGrid>();

			// One item per dictionary entry; UpdateShopList addresses them by key, sending key k
			// to lsDailyCard[k - 1], so keys are expected to run from 1 to the entry count.
			foreach (KeyValuePair<int, DLL_Common.Shops.DailyCardInnerList> row in MyUserData.instance.srvShop.theDailyCardCorner.innerList)
			{
				GameObject obj = Instantiate(pre_character) as GameObject;
				Util.AttachTransform(obj, grid.transform);
				lsDailyCard.Add(obj);
			}
			grid.Reposition();
			float height = grid.cellHeight * ((grid.transform.childCount - 1) / grid.maxPerLine + 1);
			posY -= (padding + height);
		}
		#endregion

		#region Gem
		if (MyUserData.instance.srvShop.theCommon_GemList != null)
		{
			GameObject conner = Util.FindChildRecursive(gameObject, "Container_Gem");
			conner.SetActive(true);
			conner.transform.localPosition = new Vector3(0, posY, 0);
			UIGrid grid = conner.GetComponentInChildren<UIGrid>();
			
			foreach (DLL_Common.Shops.CommonProduct row in MyUserData.instance.srvShop.theCommon_GemList)
			{
				GameObject obj = Instantiate(pre_gem) as GameObject;
				Util.AttachTransform(obj, grid.transform);
				lsGem.Add(obj);
			}
			grid.Reposition();
			float height = grid.cellHeight * ((grid.transform.childCount - 1) / grid.maxPerLine + 1);
			posY -= (padding + height);
		}
		#endregion

		#region Gold
		{
			GameObject conner = Util.FindChildRecursive(gameObject, "Container_Gold");
			conner.SetActive(true);
			conner.transform.localPosition = new Vector3(0, posY, 0);
			UIGrid grid = conner.GetComponentInChildren<UIGrid>();

			// The gold corner has no null check like the server-fed corners; an empty query result
			// still reserves one grid row through the height formula.
			List<DLL_DataTables.Shops.CommonProductDesc> ls = ConfigData.theShop_StableProductsDataTable.corner_common.Where(p => p.itm_type == DLL_Common.Enums.RewardType.GOLD)
				.OrderBy(row => row.SICODE).ToList();

			foreach(DLL_DataTables.Shops.CommonProductDesc row in ls)
			{
				GameObject obj = Instantiate(pre_gold) as GameObject;
				Util.AttachTransform(obj, grid.transform);
				lsGold.Add(obj);
			}
			grid.Reposition();
			float height = grid.cellHeight * ((grid.transform.childCount - 1) / grid.maxPerLine + 1);
			posY -= (padding + height);
		}
		#endregion

		// Child 5 goes under the last corner; as with the package notice, it is positioned in both
		// branches and shown only for Korean.
		if (MyUserData.instance.language == DLL_Common.Enums.SystemLanguage.Korean)
		{
			tMain.GetChild(5).gameObject.SetActive(true);
			tMain.GetChild(5).localPosition = new Vector3(0, posY, 0);
		}
		else
		{
			tMain.GetChild(5).gameObject.SetActive(false);
			tMain.GetChild(5).localPosition = new Vector3(0, posY, 0);
		}
		LobbyGUIManager.Instance.RefreshDrag(gameObject);

		// Fills the newly created objects with their row data before the build is marked complete.
		UpdateShopList();

		// Any jump stored while the list was being built now runs, with the containers already in
		// place.
		isCompleteMake = true;
		if (deleClickQuickGO != null)
			deleClickQuickGO();
	}
#endregion

	#region char card - New
	/// <summary>
	/// Counts down the daily card corner's time once a second on Label_Next, then calls
	/// WebSocketStateLobby.Instance.Request_Shop_Enter.
	/// </summary>
	IEnumerator NewCardTimer(int _time)
	{
		GameObject conner = Util.FindChildRecursive(this.gameObject, "Container_DailyCard");
		UILabel lbNext = Util.FindChildRecursive(conner, "Label_Next").GetComponent<UILabel>();

		lbNext.gameObject.SetActive(true);

		end_time = GameManager.GametimeSinceStartup + _time;
		// remain starts at end_time rather than _time, so the loop is entered whenever end_time is
		// positive; its first pass sets the true remaining time.
		remain = end_time;

		while (remain > 0)
		{
			// Measured against GameManager.GametimeSinceStartup on every pass rather than by
			// counting waits, so slow frames don't make the shown time drift.
			remain = end_time - GameManager.GametimeSinceStartup;
			{
				// Util.sb is a shared builder; emptying it first keeps text left by other callers
				// out of the label.
				Util.sb.Remove(0, Util.sb.Length);
				Util.sb.Append(Util.GetCaption("caption_shop_005"));
				Util.sb.Append(" : ");
				Util.sb.Append(Util.GetStringTimerUnit_Day(remain));
				lbNext.text = Util.sb.ToString();

				yield return Util.GetWaitForSeconds(1f);
			}
		}

		WebSocketStateLobby.Instance.Request_Shop_Enter();
		yield return null;
	}
	#endregion

	#region Update Item
	/// <summary>
	/// Second pass of the build: walks each corner's rows with the same filter and order as
	/// EnterShopMakeList and hands row i to the ShopItemController on object i. Rows beyond the
	/// number of created objects are ignored.
	/// </summary>
	public void UpdateShopList()
	{
		if (MyUserData.instance.srvShop == null)
		{
			return;
		}
		
		int idxArr = 0;
		if (MyUserData.instance.srvShop.thePackageList != null)
		{
			foreach(DLL_Common.Shops.PackageProduct row in MyUserData.instance.srvShop.thePackageList)
			{
				if (row.remainSec < 0) continue;

				// idxArr advances only when a row is applied, so the expired packages skipped
				// above don't shift later rows onto the wrong object.
				if (idxArr <= lsPackage.Count - 1)
				{
					ShopItemController sctrl = lsPackage[idxArr].GetComponent<ShopItemController>();
					sctrl.SetPackage(row);
					++idxArr;
				}
			}
		}

		idxArr = 0;
		List<DLL_DataTables.Shops.TreasureBoxDesc> lstreasure = ConfigData.theShop_StableProductsDataTable.corner_treasurebox
			.Where(p => p.bb_id == MyUserData.instance.srvData.rankGameSummary.bbid).OrderBy(row => row.orderid).ToList();

		foreach (DLL_DataTables.Shops.TreasureBoxDesc row in lstreasure)
		{
			if (idxArr <= lsChest.Count - 1)
			{
				ShopItemController sctrl = lsChest[idxArr].GetComponent<ShopItemController>();
				sctrl.SetChest(row);
				++idxArr;
			}
		}

		idxArr = 0;
		List<DLL_DataTables.Shops.CommonProductDesc> lsDiceRows = ConfigData.theShop_StableProductsDataTable.corner_common.Where(p => p.itm_type == DLL_Common.Enums.RewardType.DICE).OrderBy(row => row.SICODE).ToList();
		foreach (DLL_DataTables.Shops.CommonProductDesc row in lsDiceRows)
		{
			if (idxArr <= lsDice.Count - 1)
			{
				ShopItemController sctrl = lsDice[idxArr].GetComponent<ShopItemController>();
				sctrl.SetDice(row);
				++idxArr;
			}
		}

		if (MyUserData.instance.srvShop.theDailyCardCorner != null)
		{
			foreach (KeyValuePair<int, DLL_Common.Shops.DailyCardInnerList> row in MyUserData.instance.srvShop.theDailyCardCorner.innerList)
			{
				// Keys above the list count are skipped; a key of 0 or below would index before
				// the start of the list.
				if (row.Key <= lsDailyCard.Count)
				{
					ShopItemController sctrl = lsDailyCard[row.Key - 1].GetComponent<ShopItemController>();
					sctrl.SetDailyCard(row.Key);
				}
			}
		}

		idxArr = 0;
		if (MyUserData.instance.srvShop.theCommon_GemList != null)
		{
			foreach (DLL_Common.Shops.CommonProduct row in MyUserData.instance.srvShop.theCommon_GemList)
			{
				if (idxArr <= lsGem.Count - 1)
				{
					ShopItemController sctrl = lsGem[idxArr].GetComponent<ShopItemController>();
					sctrl.SetGem(row);
					++idxArr;
				}
			}
		}

		idxArr = 0;
		List<DLL_DataTables.Shops.CommonProductDesc> lstComm = ConfigData.theShop_StableProductsDataTable.corner_common.Where(p => p.itm_type == DLL_Common.Enums.RewardType.GOLD)
			.OrderBy(row => row.SICODE).ToList();

		foreach (DLL_DataTables.Shops.CommonProductDesc row in lstComm)
		{
			if (idxArr <= lsGold.Count - 1)
			{
				ShopItemController sctrl = lsGold[idxArr].GetComponent<ShopItemController>();
				sctrl.SetGold(row);
				++idxArr;
			}
		}
	}

	/// <summary>
	/// This and the three methods below send one named message to every item object of a corner;
	/// objects without that method ignore it because of DontRequireReceiver.
	/// </summary>
	public void RefreshDailyCard()
	{
		foreach (GameObject obj in lsDailyCard)
		{
			obj.SendMessage("UpdateDailyCard", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void RefreshDailyCard_Price()
	{
		foreach (GameObject obj in lsDailyCard)
		{
			obj.SendMessage("UpdateDailyCard_Price", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void RefreshDiceCard()
	{
		foreach (GameObject obj in lsDice)
		{
			obj.SendMessage("UpdateDiceCard", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void RefreshPackage()
	{
		foreach (GameObject obj in lsPackage)
		{
			obj.SendMessage("UpdatePackageItem", SendMessageOptions.DontRequireReceiver);
		}
	}

	#endregion
}
