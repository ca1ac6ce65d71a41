/*
 * Celebrates a board upgrade by showing the new board's boss portrait, name, boss script and its
 * captain, ship and crew cards. The first Open reads the pending board id from
 * MyUserData.bbupgrade, resets it to 0 and builds the display once. Later Opens leave the page as
 * it is.
 */
using System.Collections.Generic;
using DLL_DataTables;
using DLL_DataTables.UserAssets;
using UnityEngine;

public class PageController_Lobby_Popup_Battleboard_Up : PageController
{
	/// <summary>
	/// Board being shown; 0 means nothing is built yet.
	/// </summary>
	private int cur_bbid;

	private UIGrid grid_char;

	private GameObject pre_card;

	private Transform trBossRoot;

	private UILabel lbBossTalk;

	private UILabel lbBattleBoard;

	protected override void Awake()
	{
		base.Awake();
		cur_bbid = 0;
		EventDelegate item = new EventDelegate(this, "OnClickClose");
		Util.FindChildRecursive(base.gameObject, "Button_Yellow").GetComponent<UIButton>().onClick.Add(item);
		grid_char = Util.FindChildRecursive(base.gameObject, "Grid_Popup_Congratuation_LeagueEnd_Card").GetComponent<UIGrid>();
		grid_char.repositionNow = true;
		pre_card = Resources.Load("LobbyItem/Popup_Congratuation_LeagueEnd_Card") as GameObject;
		trBossRoot = Util.FindChildRecursive(base.gameObject, "Mask_other_captain").transform;
		lbBossTalk = Util.FindChildRecursive(base.gameObject, "Label_description").GetComponent<UILabel>();
		lbBattleBoard = Util.FindChildRecursive(base.gameObject, "Label_BoardName").GetComponent<UILabel>();
	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
		// The pending upgrade id is read once and then reset to 0, so it is not shown again.
		// Because the grid is filled only here, it never has to be cleared.
		if (cur_bbid == 0)
		{
			cur_bbid = MonoSingleton<MyUserData>.instance.bbupgrade;
			MonoSingleton<MyUserData>.instance.bbupgrade = 0;
			SetDisplay();
		}
	}

	private void SetDisplay()
	{
		for (int i = 0; i < trBossRoot.childCount; i++)
		{
			trBossRoot.GetChild(i).gameObject.SetActive(false);
		}
		// The portrait at child cur_bbid-1 is shown, e.g. board 2 shows the second child. Captions
		// use the id padded to two digits, e.g. "bb_n2_02".
		trBossRoot.GetChild(cur_bbid - 1).gameObject.SetActive(true);
		lbBossTalk.text = Util.GetCaption(string.Format("cardlist_boss_script_{0:00}", cur_bbid));
		lbBattleBoard.text = Util.GetCaption(string.Format("bb_n2_{0:00}", cur_bbid));
		// Cards are added in the order captains, ships, crew, each through the same card
		// controller, and are laid out by one Reposition at the end.
		List<CaptainCardDesc> list = ConfigData.theCaptainCardDataTable.card_list.FindAll((CaptainCardDesc p) => p.bb_id == cur_bbid);
		if (list != null)
		{
			foreach (CaptainCardDesc card in list)
			{
				GameObject gameObject = Object.Instantiate(pre_card);
				Util.AttachTransform(gameObject, grid_char.transform);
				gameObject.GetComponent<Controller_Popup_Congratuation_LeagueEnd_Card>().InitCard(card);
			}
		}
		List<ShipCardDesc> list2 = ConfigData.theShipCardDataTable.card_list.FindAll((ShipCardDesc p) => p.bb_id == cur_bbid);
		if (list2 != null)
		{
			foreach (ShipCardDesc card2 in list2)
			{
				GameObject gameObject2 = Object.Instantiate(pre_card);
				Util.AttachTransform(gameObject2, grid_char.transform);
				gameObject2.GetComponent<Controller_Popup_Congratuation_LeagueEnd_Card>().InitCard(card2);
			}
		}
		List<CrewCardDesc> list3 = ConfigData.theCrewCardDataTable.card_list.FindAll((CrewCardDesc p) => p.bb_id == cur_bbid);
		if (list3 != null)
		{
			foreach (CrewCardDesc card3 in list3)
			{
				GameObject gameObject3 = Object.Instantiate(pre_card);
				Util.AttachTransform(gameObject3, grid_char.transform);
				gameObject3.GetComponent<Controller_Popup_Congratuation_LeagueEnd_Card>().InitCard(card3);
			}
		}
		grid_char.Reposition();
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
		PageManager.Instance.ClosePage(base.gameObject.name);
	}
}
