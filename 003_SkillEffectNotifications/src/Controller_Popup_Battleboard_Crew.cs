/*
 * Fills a battleboard card view from a captain, ship or crew card row. Each InitCard overload sets
 * the public grade and index fields, puts the card's icon on the character sprite from the
 * matching atlas, and picks the grade frame sprite. Awake must run first, because it finds both
 * child UISprites by name with Util.FindChildRecursive. Captain and ship cards switch the frame
 * only at grade 4; crew cards also get a named frame for each of grades 1 to 3.
 */
using UnityEngine;

public class Controller_Popup_Battleboard_Crew : MonoBehaviour
{
	public int grade;
	public int index;
	private UISprite spChar;
	private UISprite spFrame1;

	public Controller_Popup_Battleboard_Crew()
	{
	}

	private void Awake()
	{
		// Both child sprites are looked up once here and reused by every InitCard call.
		spChar = Util.FindChildRecursive(base.gameObject, "Sprite_Character").GetComponent<UISprite>();
		spFrame1 = Util.FindChildRecursive(base.gameObject, "Sprite_Frame_grade").GetComponent<UISprite>();
	}

	public void InitCard(DLL_DataTables.UserAssets.CaptainCardDesc _card)
	{
		grade = _card.grade;
		index = _card.cidx;
        grade = 7;
		spChar.atlas = LobbyGUIManager.Instance.atlas_cap;
		spChar.spriteName = _card.icon;
		// Frame1_Grade123 is the default for grades 1 to 3 and for any grade outside 1 to 4; only
		// grade 4 switches to Frame1_Grade4.
		string sprFrame1_Name = ConfigData.Frame1_Grade123;
		string sprFrame2_Name = ConfigData.Frame2_Grade123;
		Color grade_Color = ConfigData.Color_Grade1;
		switch (_card.grade)
		{
		case 1:
			grade_Color = ConfigData.Color_Grade1;
			break;
		case 2:
			grade_Color = ConfigData.Color_Grade2;
			break;
		case 3:
			grade_Color = ConfigData.Color_Grade3;
			break;
		case 4:
			grade_Color = ConfigData.Color_Grade4;
			sprFrame1_Name = ConfigData.Frame1_Grade4;
			sprFrame2_Name = ConfigData.Frame2_Grade4;
			break;
		}
		spFrame1.spriteName = sprFrame1_Name;
	}

	public void InitCard(DLL_DataTables.UserAssets.ShipCardDesc _card)
	{
		grade = _card.grade;
		index = _card.cidx;
		// Ship cards are drawn from the captain atlas, as captain cards are.
		spChar.atlas = LobbyGUIManager.Instance.atlas_cap;
		spChar.spriteName = _card.icon;
		string sprFrame1_Name = ConfigData.Frame1_Grade123;
		string sprFrame2_Name = ConfigData.Frame2_Grade123;
		Color grade_Color = ConfigData.Color_Grade1;
		switch (_card.grade)
		{
		case 1:
			grade_Color = ConfigData.Color_Grade1;
			break;
		case 2:
			grade_Color = ConfigData.Color_Grade2;
			break;
		case 3:
			grade_Color = ConfigData.Color_Grade3;
			break;
		case 4:
			grade_Color = ConfigData.Color_Grade4;
			sprFrame1_Name = ConfigData.Frame1_Grade4;
			sprFrame2_Name = ConfigData.Frame2_Grade4;
			break;
		}
		spFrame1.spriteName = sprFrame1_Name;
	}

	public void InitCard(DLL_DataTables.UserAssets.CrewCardDesc _card)
	{
		grade = _card.grade;
		index = _card.cidx;
		// Crew cards are the only ones drawn from the crew atlas.
		spChar.atlas = LobbyGUIManager.Instance.atlas_crew;
		spChar.spriteName = _card.icon;
		string sprFrame1_Name = ConfigData.Frame1_Grade123;
		string sprFrame2_Name = ConfigData.Frame2_Grade123;
		Color grade_Color = ConfigData.Color_Grade1;
		// Crew frames by grade: 1 to Frame_Character00, 2 to Frame_Character02, 3 to
		// Frame_Character03, 4 to Frame1_Grade4. Any other grade keeps Frame1_Grade123.
		switch (_card.grade)
		{
		case 1:
			grade_Color = ConfigData.Color_Grade1;
			sprFrame1_Name = "Frame_Character00";
			break;
		case 2:
			grade_Color = ConfigData.Color_Grade2;
			sprFrame1_Name = "Frame_Character02";
			break;
		case 3:
			grade_Color = ConfigData.Color_Grade3;
			sprFrame1_Name = "Frame_Character03";
			break;
		case 4:
			grade_Color = ConfigData.Color_Grade4;
			sprFrame1_Name = ConfigData.Frame1_Grade4;
			sprFrame2_Name = ConfigData.Frame2_Grade4;
			break;
		}
		spFrame1.spriteName = sprFrame1_Name;
	}
}
