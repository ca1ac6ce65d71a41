/*
 * Shows a card's portrait and frame in a league-end congratulation popup. There are three InitCard
 * overloads, one each for captain, ship and crew card descriptions. Each overload points the
 * character sprite at an atlas, sets the card's icon, and picks a frame from the card grade. Awake
 * caches both sprites, so it must run before InitCard.
 */
using UnityEngine;

using DLL_DataTables.UserAssets;

public class Controller_Popup_Congratuation_LeagueEnd_Card : MonoBehaviour {
	
	private UISprite spChar;
	private UISprite spFrame1;
	
	Color fame_color;

	void Awake() {
		spChar = Util.FindChildRecursive (this.gameObject, "Sprite_Character").GetComponent<UISprite>();
		spFrame1 = Util.FindChildRecursive (this.gameObject, "Sprite_Frame").GetComponent<UISprite>();
	}
	
	public void InitCard(CaptainCardDesc _card) {
		spChar.atlas = LobbyGUIManager.Instance.atlas_cap;
		spChar.spriteName = _card.icon;
		
		
		string frame = "Frame_Character00";
		string frame4 = "Frame_Character01";
		
		Color color = ConfigData.Color_Grade1;
		
		// Only grade 4 switches to the 4-star frame. Grades 1 to 3, and any other value, keep
		// "Frame_Character00".
		switch(_card.grade) {
		case 1: color = ConfigData.Color_Grade1; break;
		case 2: color = ConfigData.Color_Grade2; break;
		case 3: color = ConfigData.Color_Grade3; break;
		case 4: color = ConfigData.Color_Grade4; frame = "Frame_Character00_4star"; frame4 = "Frame_Character01_4star";break;
		}
		
		spFrame1.spriteName = frame;
	}
	
	public void InitCard(ShipCardDesc _card) {
		// Ship cards draw their icon from the captain atlas, the same as captain cards.
		spChar.atlas = LobbyGUIManager.Instance.atlas_cap;
		spChar.spriteName = _card.icon;
		
		
		string frame = "Frame_Character00";
		string frame4 = "Frame_Character01";
		
		Color color = ConfigData.Color_Grade1;
		
		switch(_card.grade) {
		case 1: color = ConfigData.Color_Grade1; break;
		case 2: color = ConfigData.Color_Grade2; break;
		case 3: color = ConfigData.Color_Grade3; break;
		case 4: color = ConfigData.Color_Grade4; frame = "Frame_Character00_4star"; frame4 = "Frame_Character01_4star";break;
		}
		
		spFrame1.spriteName = frame;
	}
	
	public void InitCard(CrewCardDesc _card) {
		// Crew cards are the only ones that use the crew atlas.
		spChar.atlas = LobbyGUIManager.Instance.atlas_crew;
		spChar.spriteName = _card.icon;
		
		string frame = "Frame_Character00";
		string frame4 = "Frame_Character01";
		
		Color color = ConfigData.Color_Grade1;
		
		switch(_card.grade) {
		case 1: color = ConfigData.Color_Grade1; break;
		case 2: color = ConfigData.Color_Grade2; break;
		case 3: color = ConfigData.Color_Grade3; break;
		case 4: color = ConfigData.Color_Grade4; frame = "Frame_Character00_4star"; frame4 = "Frame_Character01_4star"; break;
		}
		
		spFrame1.spriteName = frame;
	}
	
}
