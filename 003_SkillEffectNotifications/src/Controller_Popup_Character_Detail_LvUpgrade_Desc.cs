/*
 * Fills one row of a level-upgrade description with two icon sprites and a text label, which Awake
 * finds by child name and caches. Each setter sets both icon names and writes one formatted
 * caption into the label. The stat setters show a signed amount. SetSKillDesc instead finds the
 * matching effect of the previous level's skill and shows how each of its five values changed,
 * building each change through MakeChangeValueString. Awake must run before any setter, because
 * every setter writes through the cached references.
 */
using UnityEngine;
using DLL_DataTables.UserAssets;

public class Controller_Popup_Character_Detail_LvUpgrade_Desc : MonoBehaviour
{
	private UISprite spIcon1;
	private UISprite spIcon2;
	private UILabel lbDescription;
	
	void Awake()
	{
		spIcon1 = Util.FindChildRecursive (this.gameObject , "Sprite_Icon_Skill0").GetComponent<UISprite>();
		spIcon2 = Util.FindChildRecursive (this.gameObject , "Sprite_Icon_Skill1").GetComponent<UISprite>();
		lbDescription = Util.FindChildRecursive (this.gameObject , "Label_Upgrade1").GetComponent<UILabel>();
	}
	
	/// <summary>
	/// Values of zero or more get a leading plus, so 5 becomes "+5", 0 becomes "+0" and -3 stays
	/// "-3". The second icon is set to the sprite name "-".
	/// </summary>
	public void SetHPDesc(int _hp)
	{
		string str_hp = string.Format("{0}",_hp);
		if (_hp >= 0)
			str_hp = string.Format("+{0}",_hp);
		
		spIcon1.spriteName = "Icon_Hp_s";
		spIcon2.spriteName = "-";
		lbDescription.text = string.Format(Util.GetCaption("caption_all_130"),str_hp);
	}
	public void SetInGoldDesc(int _ingold)
	{
		string str_ingold = string.Format("{0}",_ingold);
		if (_ingold >= 0)
			str_ingold = string.Format("+{0}",str_ingold);
		
		spIcon1.spriteName = "Icon_Gold_s";
		spIcon2.spriteName = "-";
		lbDescription.text = string.Format(Util.GetCaption("caption_all_138"),str_ingold);
	}
	public void SetGoldDesc(int _gold)
	{
		string str_gold = string.Format("{0}",_gold);
		if (_gold >= 0)
			str_gold = string.Format("+{0}",str_gold);
		
		spIcon1.spriteName = "Icon_Gold_s";
		spIcon2.spriteName = "-";
		lbDescription.text = string.Format(Util.GetCaption("caption_all_138"),str_gold);
	}
	public void SetChargDesc(int _charg)
	{
		string str_charg = string.Format("{0}",_charg);
		if (_charg >= 0)
			str_charg = string.Format("+{0}",_charg);
		
		spIcon1.spriteName = "Icon_Coolturn_s";
		spIcon2.spriteName = "-";
		lbDescription.text = string.Format(Util.GetCaption("caption_all_132"),str_charg);
	}
	public void SetRangeDesc()
	{
		spIcon1.spriteName = "Icon_Area_s";
		spIcon2.spriteName = "-";
		lbDescription.text = Util.GetCaption("caption_range_up");
	}
	public void SetSKillDesc(CardSkillEffectDesc _skill,int _cidx,int _lv)
	{
		// Looks up the stat row for the previous level (_lv - 1) of the same card index in the
		// captain, ship and crew tables. The later checks overwrite the earlier ones, so a crew
		// match beats a ship match, which beats a captain match. If no table matches, a_as_id
		// stays -1.
		CaptainCardLevelStatDesc curCap = ConfigData.theCaptainCardDataTable.card_lvlist.Find (p=>p.cidx == _cidx && p.clv == _lv-1);
		ShipCardLevelStatDesc curship = ConfigData.theShipCardDataTable.card_lvlist.Find (p=>p.cidx == _cidx && p.lv == _lv-1);
		CrewCardLevelStatDesc curcrew = ConfigData.theCrewCardDataTable.card_lvlist.Find (p=>p.cidx == _cidx && p.clv == _lv-1);
		int a_as_id = -1;
		if(curCap != null)
		{
			a_as_id = curCap.as_id;
		}
		if(curship != null)
		{
			a_as_id = curship.as_id;
		}
		if(curcrew != null)
		{
			a_as_id = curcrew.as_id;
		}
		
		// Uses the same overwrite order to pick the previous skill's effect that has this effect's
		// eftype.
		CardSkillEffectDesc before_captain_skill = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.Find (p=>p.sid == a_as_id&&p.eftype==_skill.eftype);
		CardSkillEffectDesc before_ship_skill = ConfigData.theShipCardSkillDataTable.skilleffectlist.Find (p=>p.sid == a_as_id&&p.eftype==_skill.eftype);
		CardSkillEffectDesc before_crew_skill = ConfigData.theCrewCardSkillDataTable.skilleffectlist.Find (p=>p.sid == a_as_id&&p.eftype==_skill.eftype);
		CardSkillEffectDesc beforeSkill = null;
		if(before_captain_skill != null)
		{
			beforeSkill = before_captain_skill;
		}
		if(before_ship_skill != null)
		{
			beforeSkill = before_ship_skill;
		}
		if(before_crew_skill != null)
		{
			beforeSkill = before_crew_skill;
		}
		// With no previous effect, the method returns early and the sprites and label keep
		// whatever they showed before.
		if(beforeSkill == null)
			return;
		
		string val_ev5 = MakeChangeValueString(_skill.ev5,beforeSkill.ev5);
		string val_ev4 = MakeChangeValueString(_skill.ev4,beforeSkill.ev4);
		string val_ev3 = MakeChangeValueString(_skill.ev3,beforeSkill.ev3);
		string val_ev2 = MakeChangeValueString(_skill.ev2,beforeSkill.ev2);
		string val_ev1 = MakeChangeValueString(_skill.ev1,beforeSkill.ev1);
		
		// Util.sb is a shared StringBuilder, so it is emptied before this text is built.
		Util.sb.Remove(0, Util.sb.Length);
		// The caption looked up from _skill.desc is used as a format string: placeholders {0} to
		// {4} receive the changes in ev1 to ev5.
		Util.sb.Append(string.Format(Util.GetCaption (_skill.desc),val_ev1,val_ev2,val_ev3,val_ev4,val_ev5));

		spIcon1.spriteName = _skill.icon1;
		spIcon2.spriteName = _skill.icon2;
		lbDescription.text = Util.sb.ToString();
	}
	
	/// <summary>
	/// Returns the signed difference, or an empty string when nothing changed. For example, 12
	/// against 10 gives "+2", 8 against 10 gives "-2", and 10 against 10 gives "".
	/// </summary>
	private string MakeChangeValueString(int _curValue,int _beforeValue)
	{
		int diff = _curValue - _beforeValue;
		
		string diffBefore = string.Empty;
		
		if(diff<0)
		{
			diffBefore = string.Format("{0}",diff);
		}
		if(diff>0)
		{
			diffBefore = string.Format("+{0}",diff);
		}
		return diffBefore;
	}
}
