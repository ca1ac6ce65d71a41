/*
 * Fills a lobby popup describing one adventure task: its title, a description showing the task's
 * required count, and the rewards it grants. Awake prepares the UtilComponent lookups and wires
 * the yellow button to close the page through PageManager, so it must run before SetPageData,
 * which reads everything through comp. SetPageData picks the task row from the daily or record
 * table by category and current index. It then gathers every reward row with that task's reward
 * index and turns on one display slot per reward kind. Open only records the page count.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using DLL_Common;
using DLL_Common.Adventure;
using DLL_DataTables;
using UserAssets = DLL_DataTables.UserAssets;
using DLL_DataTables.Adventure;
using DLL_DataTables.DropContainers;

public class PageController_Lobby_Popup_Adventure_Guide : PageController
{
	// Fields
	private UtilComponent comp;

	// Methods
	public PageController_Lobby_Popup_Adventure_Guide()
		: base()
	{

	}
	/// <summary>
	/// Runs base setup first, then initializes the UtilComponent so later lookups work; the close
	/// handler is bound by the method name string, so renaming OnClickClose means changing that
	/// string too.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		comp = GetComponentInChildren<UtilComponent>();
		comp.InitComponent();
		EventDelegate Event_Close = new EventDelegate(this, "OnClickClose");
		GameObject Object_Close = Util.FindChildRecursive(gameObject, "Button_Yellow");
		Object_Close.GetComponent<UIButton>().onClick.Add(Event_Close);
	}
	/// <summary>
	/// Only records the page count; task content is filled separately by SetPageData.
	/// </summary>
	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
	}
	public override void Close()
	{
		base.Close();
	}

	//! Local
	private void SetPageData(PerformAdventureTaskCli _next)
	{
		SoundManager.Instance.PlayEffect_ID("EF_92", false, false);

		// Stays null unless the category is DAILY or RECORD, and the lines below read Info
		// unchecked, so callers must pass one of those two categories.
		AdventureCommon Info = null;

		if (_next.category == AdventureCategory.DAILY)
			Info = ConfigData.theAdventureDataTable.DT_AdventureDaily.Find(p => p.idx == _next.curqidx);
		if (_next.category == AdventureCategory.RECORD)
			Info = ConfigData.theAdventureDataTable.DT_AdventureRecord.Find(p => p.idx == _next.curqidx);
		GameObject Container = Util.FindChildRecursive(gameObject, "Container_middle");
		// Text Change
		Util.FindChildRecursive(Container, "Label_Title").GetComponent<UILabel>().text = Util.GetCaption(Info.descTitle);
		// The caption is used as a format string with Info.times as argument {0}; for example
		// times 3 puts 3 where the caption has {0}.
		Util.FindChildRecursive(Container, "Label_Description").GetComponent<UILabel>().text = String.Format(Util.GetCaption(Info.descSub), Info.times);
		// Every reward label is cleared and every group hidden first, so a reward kind this task
		// lacks shows nothing left from an earlier call.
		comp.GetLabel("Label_Gold_Num").text = string.Empty;
		comp.GetLabel("Label_Gem_Num").text = string.Empty;
		comp.GetLabel("Label_Box_Name").text = string.Empty;
		comp.GetLabel("Label_Card_Num").text = string.Empty;

		comp.GetGameObject("Reward_Gold").SetActive(false);
		comp.GetGameObject("Reward_Gem").SetActive(false);
		comp.GetGameObject("Reward_Box").SetActive(false);
		comp.GetGameObject("Reward_Card").SetActive(false);

		// An empty result leaves all four groups hidden; each kind has one slot, so if two rows
		// share a kind the later row overwrites the earlier one.
		List<AdventureReward> RewardList = ConfigData.theAdventureDataTable.DT_AdventureReward.FindAll(p => p.idx == Info.reward_idx);
		foreach (AdventureReward reward in RewardList)
		{
			if (reward.type == DLL_Common.Enums.RewardType.GOLD)
			{
				comp.GetGameObject("Reward_Gold").SetActive(true);
				// N0 adds digit grouping with no decimals, for example 12500 shows as 12,500 under
				// an English culture.
				comp.GetLabel("Label_Gold_Num").text = reward.v1.ToString("N0");
			}
			if (reward.type == DLL_Common.Enums.RewardType.GEM)
			{
				comp.GetGameObject("Reward_Gem").SetActive(true);
				comp.GetLabel("Label_Gem_Num").text = reward.v1.ToString("N0");
			}
			// ! Reward Box
			if (reward.type == DLL_Common.Enums.RewardType.TCBOX)
			{
				// Here v1 holds the box index, while for gold and gem it holds the amount.
				TCBoxPrimeInfo tcBoxInfo = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == reward.v1);

				comp.GetGameObject("Reward_Box").SetActive(true);
				comp.GetSprite("Sprite_Box").spriteName = tcBoxInfo.icon;
				comp.GetSprite("Sprite_Box01").spriteName = tcBoxInfo.icon;
				comp.GetLabel("Label_Box_Name").text = Util.GetCaption(tcBoxInfo.name);
			}
			// ! Reward Card
			if (reward.type == DLL_Common.Enums.RewardType.CARD_CAPTAIN)
			{
				// For cards v1 is the card index and v2 the count shown; captain, ship and crew
				// cards all share the Reward_Card slot and its sprites.
				UserAssets.CaptainCardDesc cardTable = ConfigData.theCaptainCardDataTable.card_list.Find(p => p.cidx == reward.v1);
				comp.GetGameObject("Reward_Card").SetActive(true);
				comp.GetLabel("Label_Card_Num").text = reward.v2.ToString("N0");
				comp.GetSprite("Sprite_Character").atlas = LobbyGUIManager.Instance.atlas_cap;
				comp.GetSprite("Sprite_Character").spriteName = cardTable.icon;
				comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Efic;
			}
			if (reward.type == DLL_Common.Enums.RewardType.CARD_SHIP)
			{
				UserAssets.ShipCardDesc cardTable = ConfigData.theShipCardDataTable.card_list.Find(p => p.cidx == reward.v1);
				comp.GetGameObject("Reward_Card").SetActive(true);
				comp.GetLabel("Label_Card_Num").text = reward.v2.ToString("N0");
				comp.GetSprite("Sprite_Character").atlas = LobbyGUIManager.Instance.atlas_cap;
				comp.GetSprite("Sprite_Character").spriteName = cardTable.icon;
				comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Normal;
			}
			if (reward.type == DLL_Common.Enums.RewardType.CARD_CREW)
			{
				UserAssets.CrewCardDesc cardTable = ConfigData.theCrewCardDataTable.card_list.Find(p => p.cidx == reward.v1);
				comp.GetGameObject("Reward_Card").SetActive(true);
				comp.GetLabel("Label_Card_Num").text = reward.v2.ToString("N0");
				comp.GetSprite("Sprite_Character").atlas = LobbyGUIManager.Instance.atlas_crew;
				comp.GetSprite("Sprite_Character").spriteName = cardTable.icon;
				// A grade outside the four listed values falls back to the normal frame.
				switch (cardTable.grade)
				{
					case (int)ConfigData.CardGrade.NORMAL:
						comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Normal;
						break;
					case (int)ConfigData.CardGrade.RARE:
						comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Rare;
						break;
					case (int)ConfigData.CardGrade.EFIC:
						comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Efic;
						break;
					case (int)ConfigData.CardGrade.LEGEND:
						comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Legend;
						break;
					default:
						comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Normal;
						break;
				}
			}
		}
		// Grid Position to Center
		comp.GetGrid("Grid_Reward").Reposition();
	}

	//! Push
	private void SetPageData(string _result)
	{

	}

	//! Local
	private void OnClickClose()
	{
		// Passes this GameObject's name to PageManager as the page to close.
		PageManager.Instance.ClosePage(gameObject.name);
	}
}
