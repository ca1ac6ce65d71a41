/*
 * Shows one roadmap reward slot in the lobby. SetRoadmapReward looks up the roadmap row for an
 * index and hides every reward sprite in both the normal and the "_dis" set. It then turns on and
 * fills the one pair that matches the row's reward type. UpdateRoadmapReward then chooses between
 * the "nor" and "dis" containers and an animation clip from the user's server data, and it can be
 * called again on its own when that data changes. Awake must run first, because both paths use the
 * cached UtilComponent and Animator.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Controller_Lobby_Loadmap_Reward3 : MonoBehaviour
{
	/// <summary>
	/// Named-child lookup for this slot's sprites and containers; every later call depends on
	/// InitComponent having run in Awake.
	/// </summary>
	private UtilComponent comp;
	/// <summary>
	/// Roadmap key kept for UpdateRoadmapReward. It is stored before the key check, so an unknown
	/// index is still remembered.
	/// </summary>
	private int index;
	private Animator anim;

	public Controller_Lobby_Loadmap_Reward3()
	{
	}

	private void Awake()
	{
		comp = GetComponent<UtilComponent>();
		// Initialised before any GetGameObject or GetSprite call in this class.
		comp.InitComponent();
		anim = GetComponent<Animator>();
	}

	/// <summary>
	/// Entry point for a slot: the index must be a key of dic_roadmap for anything to change on
	/// screen.
	/// </summary>
	public void SetRoadmapReward(int _index)
	{
		index = _index;
		// On an unknown key the method returns before touching any sprite, so whatever a previous
		// call showed stays visible and UpdateRoadmapReward is not run.
		if (!ConfigData.theRoadMapDataTable.dic_roadmap.ContainsKey(index))
		{
			return;
		}
		else
		{
			DLL_DataTables.RoadMap.RoadMapDesc rd = ConfigData.theRoadMapDataTable.dic_roadmap[_index];
			// All eight sprites are hidden first so a slot reused for a different reward type
			// shows only the pair enabled by the switch below.
			comp.GetGameObject("Sprite_Coin").SetActive(false);
			comp.GetGameObject("Sprite_Gem").SetActive(false);
			comp.GetGameObject("Sprite_Box").SetActive(false);
			comp.GetGameObject("Sprite_Card").SetActive(false);
			comp.GetGameObject("Sprite_Coin_dis").SetActive(false);
			comp.GetGameObject("Sprite_Gem_dis").SetActive(false);
			comp.GetGameObject("Sprite_Box_dis").SetActive(false);
			comp.GetGameObject("Sprite_Card_dis").SetActive(false);
			// A reward type not listed here leaves every sprite hidden, but the nor/dis state is
			// still updated below.
			switch (rd.reward_type)
			{
			case DLL_Common.Enums.RewardType.GOLD:
				SetGold();
				break;
			case DLL_Common.Enums.RewardType.GEM:
				SetGem();
				break;
			case DLL_Common.Enums.RewardType.TCBOX:
				// For boxes reward_v1 is matched against tcbox_idx; for the three card types it is
				// matched against the card's cidx.
				SetBox(rd.reward_v1);
				break;
			case DLL_Common.Enums.RewardType.CARD_CAPTAIN:
				SetCard_Captain(rd.reward_v1);
				break;
			case DLL_Common.Enums.RewardType.CARD_SHIP:
				SetCard_Ship(rd.reward_v1);
				break;
			case DLL_Common.Enums.RewardType.CARD_CREW:
				SetCard_Crew(rd.reward_v1);
				break;
			}
			UpdateRoadmapReward();
			return;
		}
	}

	private void SetGold()
	{
		comp.GetGameObject("Sprite_Coin").SetActive(true);
		comp.GetGameObject("Sprite_Coin_dis").SetActive(true);
	}

	private void SetGem()
	{
		comp.GetGameObject("Sprite_Gem").SetActive(true);
		comp.GetGameObject("Sprite_Gem_dis").SetActive(true);
	}

	/// <summary>
	/// Takes the first box whose tcbox_idx equals _bidx and copies its icon to all four box
	/// sprites, the "00" copies included.
	/// </summary>
	private void SetBox(int _bidx)
	{
		DLL_DataTables.DropContainers.TCBoxPrimeInfo tcbox = ConfigData.theTCBoxDataTable.tcbox_list.Find((DLL_DataTables.DropContainers.TCBoxPrimeInfo p) =>
		{
			return p.tcbox_idx == _bidx;
		});
		comp.GetGameObject("Sprite_Box").SetActive(true);
		comp.GetGameObject("Sprite_Box_dis").SetActive(true);
		comp.GetSprite("Sprite_Box").spriteName = tcbox.icon;
		comp.GetSprite("Sprite_Box00").spriteName = tcbox.icon;
		comp.GetSprite("Sprite_Box_dis").spriteName = tcbox.icon;
		comp.GetSprite("Sprite_Box00_dis").spriteName = tcbox.icon;
	}

	private void SetCard_Captain(int _cidx)
	{
		DLL_DataTables.UserAssets.CaptainCardDesc card = ConfigData.theCaptainCardDataTable.card_list.Find((DLL_DataTables.UserAssets.CaptainCardDesc p) =>
		{
			return p.cidx == _cidx;
		});
		comp.GetGameObject("Sprite_Card").SetActive(true);
		comp.GetGameObject("Sprite_Card_dis").SetActive(true);
		// Captain cards use the captain atlas and the Frame_Efic frame whatever the card's grade.
		comp.GetSprite("Sprite_Character").atlas = LobbyGUIManager.Instance.atlas_cap;
		comp.GetSprite("Sprite_Character_dis").atlas = LobbyGUIManager.Instance.atlas_cap;
		comp.GetSprite("Sprite_Character").spriteName = card.icon;
		comp.GetSprite("Sprite_Character_dis").spriteName = card.icon;
        comp.GetSprite("Sprite_Card").spriteName = ConfigData.Frame_Efic;
        comp.GetSprite("Sprite_Card_dis").spriteName = ConfigData.Frame_Efic;
	}

	private void SetCard_Ship(int _cidx)
	{
		DLL_DataTables.UserAssets.ShipCardDesc card = ConfigData.theShipCardDataTable.card_list.Find((DLL_DataTables.UserAssets.ShipCardDesc p) =>
		{
			return p.cidx == _cidx;
		});
		comp.GetGameObject("Sprite_Card").SetActive(true);
		comp.GetGameObject("Sprite_Card_dis").SetActive(true);
		// Ship cards share the captain atlas and always get Frame_Normal.
		comp.GetSprite("Sprite_Character").atlas = LobbyGUIManager.Instance.atlas_cap;
		comp.GetSprite("Sprite_Character_dis").atlas = LobbyGUIManager.Instance.atlas_cap;
		comp.GetSprite("Sprite_Character").spriteName = card.icon;
		comp.GetSprite("Sprite_Character_dis").spriteName = card.icon;
        comp.GetSprite("Sprite_Card").spriteName = ConfigData.Frame_Normal;
        comp.GetSprite("Sprite_Card_dis").spriteName = ConfigData.Frame_Normal;
	}

	private void SetCard_Crew(int _cidx)
	{
		DLL_DataTables.UserAssets.CrewCardDesc card = ConfigData.theCrewCardDataTable.card_list.Find((DLL_DataTables.UserAssets.CrewCardDesc p) =>
		{
			return p.cidx == _cidx;
		});
		comp.GetGameObject("Sprite_Card").SetActive(true);
		comp.GetGameObject("Sprite_Card_dis").SetActive(true);
		comp.GetSprite("Sprite_Character").atlas = LobbyGUIManager.Instance.atlas_crew;
		comp.GetSprite("Sprite_Character_dis").atlas = LobbyGUIManager.Instance.atlas_crew;
		comp.GetSprite("Sprite_Character").spriteName = card.icon;
		comp.GetSprite("Sprite_Character_dis").spriteName = card.icon;
		// Frame by crew grade: 1 Normal, 2 Rare, 3 Efic, 4 Legend. Any other grade keeps the
		// Frame_Normal default, e.g. grade 5 gives Frame_Normal.
		string sprName = ConfigData.Frame_Normal;
		switch (card.grade)
		{
		case 1:
                sprName = ConfigData.Frame_Normal;
			break;
		case 2:
                sprName = ConfigData.Frame_Rare;
			break;
		case 3:
                sprName = ConfigData.Frame_Efic;
			break;
		case 4:
                sprName = ConfigData.Frame_Legend;
			break;
		}
        comp.GetSprite("Sprite_Card").spriteName = sprName;
        comp.GetSprite("Sprite_Card_dis").spriteName = sprName;
	}

	/// <summary>
	/// Safe to call alone after server data changes, but index must be a key of dic_roadmap,
	/// because the btpt lookup below uses the indexer unchecked.
	/// </summary>
	public void UpdateRoadmapReward()
	{
		comp.GetGameObject("nor").SetActive(false);
		comp.GetGameObject("dis").SetActive(false);
		// An index found in the server's roadmap_list shows "dis" with the idle clip. Otherwise
		// "nor" is shown and the clip depends on btpt.
		bool b = MonoSingleton<MyUserData>.instance.srvData.roadmap_list.Contains(index);
		if (b)
		{
			// Layer 0 at normalized time 0 restarts the clip from its first frame on each call.
			anim.Play("lobby_loadmap_reward_idle", 0, 0f);
			comp.GetGameObject("dis").SetActive(true);
			return;
		}
		else
		{
			comp.GetGameObject("nor").SetActive(true);
			// E.g. user btpt 900 against a row btpt of 1000 plays idle; 1000 or more plays the
			// lobby_loadmap_reward clip.
			if (MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt < ConfigData.theRoadMapDataTable.dic_roadmap[index].btpt)
			{
				anim.Play("lobby_loadmap_reward_idle", 0, 0f);
			}
			else
			{
				anim.Play("lobby_loadmap_reward", 0, 0f);
			}
			return;
		}
	}
}
