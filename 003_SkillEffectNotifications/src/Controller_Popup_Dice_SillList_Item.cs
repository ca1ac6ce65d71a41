/*
 * Shows one dice option row. Awake initializes the child UtilComponent. Start then looks up the
 * row whose dice_opt equals opt and fills the icon, the translated title and the min and max
 * labels from it. opt must be set before Start runs.
 */
using UnityEngine;

using DLL_DataTables.UserAssets;

public class Controller_Popup_Dice_SillList_Item : MonoBehaviour {
	
	public DLL_Common.Enums.eDiceOpt opt;
	
	private UtilComponent comp;
	
	void Awake() {
		comp = GetComponentInChildren<UtilComponent>();
		comp.InitComponent();
		
	}

	// Use this for initialization
	void Start () {
		OptCaptionDesc desc = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find( p => p.dice_opt == opt );

		comp.GetSprite("Sprite_Icon_DiceSkill0").spriteName = desc.opt_icon;
		comp.GetLabel("Label_Skill_Title").text = Util.GetCaption(desc.opt_desc);

		comp.GetLabel("Label_Skill_min_Num").text = desc.opt_min;
		comp.GetLabel("Label_Skill_max_Num").text = desc.opt_max;

	}
}
