/*
 * Shows the road-map rewards of one board per page, with its boss portrait, title and boss script.
 * Awake caches lookups through UtilComponent and wires close, previous and next. Open asks the
 * server for the road-map list and draws at once. The list response stores the data on MyUserData
 * and redraws. The reward response redraws, passes the result on to a gacha page and refreshes the
 * lobby road map.
 */
using System.Collections.Generic;
using DLL_Common.Protocol.Lobby;
using DLL_DataTables;
using DLL_DataTables.BattleBoards;
using DLL_DataTables.RoadMap;
using UnityEngine;

public class PageController_Lobby_Popup_Battleboard_Loadmap : PageController
{
	private UtilComponent comp;

	private Transform trBossRoot;

	private Transform trGrid;

	private int curPage = 1;

	private int maxPage = 1;

	/// <summary>
	/// Controllers of the items now in the reward grid; cleared and refilled on each draw.
	/// </summary>
	private List<Controller_Popup_Battleboard_Loadmap_Item> lsCtrItem = new List<Controller_Popup_Battleboard_Loadmap_Item>();

	protected override void Awake()
	{
		base.Awake();
		comp = GetComponentInChildren<UtilComponent>();
		comp.InitComponent();
		EventDelegate item = new EventDelegate(this, "OnClickClose");
		comp.GetButton("Button_close").onClick.Add(item);
		comp.GetButton("Button_Yellow").onClick.Add(item);
		item = new EventDelegate(this, "OnClickLeft");
		comp.GetButton("Button_Pre").onClick.Add(item);
		item = new EventDelegate(this, "OnClickRight");
		comp.GetButton("Button_next").onClick.Add(item);
		// Starting page is the user's current board id. maxPage is the number of boards in the
		// table.
		curPage = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid;
		maxPage = ConfigData.theBattleBoardDataTable.boardList.Count;
		trBossRoot = comp.GetGameObject("Mask_other_captain").transform;
		trGrid = comp.GetGrid("Grid_Reward").transform;
	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
		// Draws right away with whatever road-map data is held. Handle_Response_RoadMap_List
		// redraws once the new list is stored.
		WebSocketStateLobby.Instance.Request_RoadMap_List();
		SetBattleborad(curPage);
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

	private void OnClickFreeAD()
	{
	}

	private void OnClickClose()
	{
		PageManager.Instance.ClosePage(gameObject.name);
	}

	private void OnClickLeft()
	{
		// A click past either end only clamps curPage and does not redraw.
		curPage--;
		if (curPage < 1)
		{
			curPage = 1;
		}
		else
		{
			SetBattleborad(curPage);
		}
	}

	private void OnClickRight()
	{
		curPage++;
		if (curPage > maxPage)
		{
			curPage = maxPage;
		}
		else
		{
			SetBattleborad(curPage);
		}
	}

	private void SetBattleborad(int _index)
	{
		for (int i = 0; i < trBossRoot.childCount; i++)
		{
			trBossRoot.GetChild(i).gameObject.SetActive(false);
		}
		// Caps the index at the portrait count. The capped value also selects the board, the
		// titles and the road-map rows.
		if (_index > trBossRoot.childCount)
		{
			_index = trBossRoot.childCount;
		}
		trBossRoot.GetChild(_index - 1).gameObject.SetActive(true);
		BattleBoardDesc battleBoard = ConfigData.theBattleBoardDataTable.boardList.Find((BattleBoardDesc p) => p.idx == _index);
		// The league page uses the fixed key "bb_n2_099" for both titles. Other pages use
		// "caption_roadmap_t_" plus the two-digit idx, e.g. "caption_roadmap_t_04".
		if (ConfigData.LEAGUE == _index)
		{
			comp.GetLabel("Label_Title").text = Util.GetCaption("bb_n2_099");
			comp.GetLabel("Label_Title01").text = Util.GetCaption("bb_n2_099");
		}
		else
		{
			comp.GetLabel("Label_Title").text = Util.GetCaption(string.Format("caption_roadmap_t_{0:00}", battleBoard.idx));
			comp.GetLabel("Label_Title01").text = Util.GetCaption(string.Format("caption_roadmap_t_{0:00}", battleBoard.idx));
		}
		comp.GetLabel("Label_description").text = Util.GetCaption(string.Format("cardlist_boss_script_{0:00}", battleBoard.idx));
		lsCtrItem.Clear();
		RemoveGridItem();
		// Adds one item per road-map row whose bbid matches. Each item gets its row idx and the
		// board index.
		List<RoadMapDesc> list = ConfigData.theRoadMapDataTable.roadmap_list.FindAll((RoadMapDesc p) => p.bbid == _index);
		foreach (RoadMapDesc item in list)
		{
			GameObject gameObject = ObjectLoader.Instance.MakeGO("LobbyItem/Popup_Battleboard_Loadmap_Item");
			Util.AttachTransform(gameObject, trGrid);
			Controller_Popup_Battleboard_Loadmap_Item component = gameObject.GetComponent<Controller_Popup_Battleboard_Loadmap_Item>();
			component.SetRoadmapItem(item.idx, _index);
			lsCtrItem.Add(component);
		}
		comp.GetGrid("Grid_Reward").Reposition();
	}

	private void RemoveGridItem()
	{
		// Walks the children from last to first and detaches each one, so the grid stops counting
		// them before Destroy completes later in the frame.
		int childCount = trGrid.childCount;
		if (childCount > 0)
		{
			for (int num = childCount; num > 0; num--)
			{
				Transform child = trGrid.GetChild(num - 1);
				child.parent = null;
				Destroy(child.gameObject);
			}
		}
	}

	private void Handle_Response_RoadMap_List(Response_RoadMap_List _res)
	{
		// Replaces the stored road-map list with the server's list, then redraws the current page
		// from it.
		if (MonoSingleton<MyUserData>.instance.srvRoadmap != null)
		{
			MonoSingleton<MyUserData>.instance.srvRoadmap.Clear();
		}
		MonoSingleton<MyUserData>.instance.srvRoadmap = null;
		MonoSingleton<MyUserData>.instance.srvRoadmap = _res.roadmap_list;
		SetBattleborad(curPage);
	}

	/// <summary>
	/// After redrawing, sends the response to Popup_Gacha_Open when that page is active in the
	/// hierarchy, or else to Popup_Gacha's SetPageData. DontRequireReceiver means no error is
	/// raised when no receiving method exists.
	/// </summary>
	private void Handle_Response_RoadMap_TakeReward(Response_RoadMap_TakeReward _res)
	{
		SetBattleborad(curPage);
		bool flag = false;
		GameObject pageGameObject = PageManager.Instance.GetPageGameObject("Popup_Gacha_Open");
		if (pageGameObject != null)
		{
			flag = pageGameObject.activeInHierarchy;
		}
		if (flag)
		{
			pageGameObject.SendMessage("Handle_Response_RoadMap_TakeReward", _res, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			PageManager.Instance.GetPageGameObject("Popup_Gacha").SendMessage("SetPageData", _res, SendMessageOptions.DontRequireReceiver);
		}
		LobbyGUIManager.Instance.roadmap.UpdateRoadMap();
	}
}
