/*
 * Fills a lobby popup showing one adventure task's title, description and rewards, writing each
 * value into a main element and its 01- (and for the box icon 02-) suffixed copy. Awake
 * initializes the UtilComponent and binds the yellow button to close the page, and it must run
 * before SetPageData, which reads all elements through comp. SetPageData selects the task row by
 * category and current index from the daily or record table. It then gathers all reward rows with
 * that task's reward index and shows one slot per reward kind. Open only stores the page count.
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

public class PageController_Lobby_Popup_Adventure_Today : PageController
{
	// Fields
	private UtilComponent comp;
	
	// Methods
	public PageController_Lobby_Popup_Adventure_Today()
		: base()
	{

	}
	/// <summary>
	/// Calls base setup, then InitComponent before GetButton so the lookup can find the button; the
	/// handler is bound by the string "OnClickClose", so a rename must update it.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		comp = GetComponentInChildren<UtilComponent>();
		comp.InitComponent();
		EventDelegate Event_Close = new EventDelegate(this, "OnClickClose");
		comp.GetButton("Button_Yellow").onClick.Add(Event_Close);
	}
	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
	}
	public override void Close()
	{
		base.Close();
	}

	//! Push
	private void SetPageData(string _result)
	{
		
	}

	//! Local
	private void SetPageData(PerformAdventureTaskCli _task)
	{
		SoundManager.Instance.PlayEffect_ID("EF_92", false, false);

		// Only DAILY and RECORD assign Info, and the code below reads it without a null check, so
		// the task must carry one of these categories.
		AdventureCommon Info = null;

		if (_task.category == AdventureCategory.DAILY)
			Info = ConfigData.theAdventureDataTable.DT_AdventureDaily.Find(p => p.idx == _task.curqidx);
		if (_task.category == AdventureCategory.RECORD)
			Info = ConfigData.theAdventureDataTable.DT_AdventureRecord.Find(p => p.idx == _task.curqidx);

		// Text Change
		comp.GetLabel("Label_Title").text = Util.GetCaption(Info.descTitle);
		// The title is written twice, to Label_Title and Label_Title01, and every later value is
		// likewise mirrored into its 01 copy so both show the same text.
		comp.GetLabel("Label_Title01").text = Util.GetCaption(Info.descTitle);
		// The caption serves as a format string with Info.times in place of {0}; for example times
		// 10 puts 10 where the caption has {0}.
		comp.GetLabel("Label_Description").text = String.Format(Util.GetCaption(Info.descSub), Info.times);
		// Clearing all labels and hiding all four groups before the loop keeps a reused page from
		// showing rewards of a previous task.
		comp.GetLabel("Label_Gold_Num").text = string.Empty;
		comp.GetLabel("Label_Gold_Num01").text = string.Empty;
		comp.GetLabel("Label_Gem_Num").text = string.Empty;
		comp.GetLabel("Label_Gem_Num01").text = string.Empty;
		comp.GetLabel("Label_Box_Name").text = string.Empty;
		comp.GetLabel("Label_Box_Name01").text = string.Empty;
		comp.GetLabel("Label_Card_Num").text = string.Empty;
		comp.GetLabel("Label_Card_Num01").text = string.Empty;

		comp.GetGameObject("Reward_Gold").SetActive(false);
		comp.GetGameObject("Reward_Gem").SetActive(false);
		comp.GetGameObject("Reward_Box").SetActive(false);
		comp.GetGameObject("Reward_Card").SetActive(false);

		// Gathers every reward row with this reward index; with none, all groups stay hidden. Each
		// kind has a single slot, so a later row of the same kind overwrites an earlier one.
		List<AdventureReward> RewardList = ConfigData.theAdventureDataTable.DT_AdventureReward.FindAll(p => p.idx == Info.reward_idx);
		foreach (AdventureReward reward in RewardList)
		{
			if (reward.type == DLL_Common.Enums.RewardType.GOLD)
			{
				comp.GetGameObject("Reward_Gold").SetActive(true);
				// N0 formats with digit grouping and no decimals, for example 2500 as 2,500 under
				// an English culture.
				comp.GetLabel("Label_Gold_Num").text = reward.v1.ToString("N0");
				comp.GetLabel("Label_Gold_Num01").text = reward.v1.ToString("N0");
			}
			if (reward.type == DLL_Common.Enums.RewardType.GEM)
			{
				comp.GetGameObject("Reward_Gem").SetActive(true);
				comp.GetLabel("Label_Gem_Num").text = reward.v1.ToString("N0");
				comp.GetLabel("Label_Gem_Num01").text = reward.v1.ToString("N0");
			}
			// ! Reward Box
			if (reward.type == DLL_Common.Enums.RewardType.TCBOX)
			{
				// For box rewards v1 is the box index, not an amount.
				TCBoxPrimeInfo tcBoxInfo = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == reward.v1);

				comp.GetGameObject("Reward_Box").SetActive(true);
				comp.GetSprite("Sprite_Box").spriteName = tcBoxInfo.icon;
				comp.GetSprite("Sprite_Box01").spriteName = tcBoxInfo.icon;
				// All three box sprites get the same icon.
				comp.GetSprite("Sprite_Box02").spriteName = tcBoxInfo.icon;
				comp.GetLabel("Label_Box_Name").text = Util.GetCaption(tcBoxInfo.name);
				comp.GetLabel("Label_Box_Name01").text = Util.GetCaption(tcBoxInfo.name);
			}
			// ! Reward Card
			if (reward.type == DLL_Common.Enums.RewardType.CARD_CAPTAIN)
			{
				// For cards v1 is the card index and v2 the count; captain, ship and crew cards
				// share the Reward_Card slot and its sprites.
				UserAssets.CaptainCardDesc cardTable = ConfigData.theCaptainCardDataTable.card_list.Find(p => p.cidx == reward.v1);
				comp.GetGameObject("Reward_Card").SetActive(true);
				comp.GetLabel("Label_Card_Num").text = reward.v2.ToString("N0");
				comp.GetLabel("Label_Card_Num01").text = reward.v2.ToString("N0");
				comp.GetSprite("Sprite_Character").atlas = LobbyGUIManager.Instance.atlas_cap;
				comp.GetSprite("Sprite_Character").spriteName = cardTable.icon;
				comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Efic;
			}
			if (reward.type == DLL_Common.Enums.RewardType.CARD_SHIP)
			{
				UserAssets.ShipCardDesc cardTable = ConfigData.theShipCardDataTable.card_list.Find(p => p.cidx == reward.v1);
				comp.GetGameObject("Reward_Card").SetActive(true);
				comp.GetLabel("Label_Card_Num").text = reward.v2.ToString("N0");
				comp.GetLabel("Label_Card_Num01").text = reward.v2.ToString("N0");
				comp.GetSprite("Sprite_Character").atlas = LobbyGUIManager.Instance.atlas_cap;
				comp.GetSprite("Sprite_Character").spriteName = cardTable.icon;
				comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Normal;
			}
			if (reward.type == DLL_Common.Enums.RewardType.CARD_CREW)
			{
				UserAssets.CrewCardDesc cardTable = ConfigData.theCrewCardDataTable.card_list.Find(p => p.cidx == reward.v1);
				comp.GetGameObject("Reward_Card").SetActive(true);
				comp.GetLabel("Label_Card_Num").text = reward.v2.ToString("N0");
				comp.GetLabel("Label_Card_Num01").text = reward.v2.ToString("N0");
				comp.GetSprite("Sprite_Character").atlas = LobbyGUIManager.Instance.atlas_crew;
				comp.GetSprite("Sprite_Character").spriteName = cardTable.icon;
				// Grade selects the frame sprite; grades outside the four listed values use the
				// normal frame.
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

	/// <summary>
	/// Overrides the base refresh with no action, so a refresh leaves the page contents as
	/// SetPageData last set them.
	/// </summary>
	public override void PageRefresh(string _name)
	{

	}

	private void OnClickFreeAD()
	{

	}
	private void OnClickClose()
	{
		// Passes this GameObject's name to PageManager as the page to close.
		PageManager.Instance.ClosePage(gameObject.name);
	}
}
