/*
 * Fills a popup listing what changes when a captain, ship or crew card reaches a given level. Each
 * SetLvUpgrade overload first sets the title and the level-up markers, then finds the same card's
 * row one level lower. For each stat whose difference is nonzero, it adds a copy of a description
 * prefab under the grid. SetCommon_Skill then compares the level's skill effects with the lower
 * level's by effect type. It adds one range row if any range differs and one row per effect whose
 * ev1 to ev5 values changed, then lays out the grid. Rows are appended on each call and nothing
 * here clears the grid.
 */
using UnityEngine;
using System.Collections.Generic;
using DLL_DataTables.UserAssets;
using DLL_DataTables;


public class Controller_Popup_Character_Detail_LvUpgrade : MonoBehaviour 
{
    /// <summary>
    /// Level being previewed. SetCommon_TitleDisNext sets it, and SkillLvUpdate compares against
    /// it.
    /// </summary>
    private int		m_level = 0;

    private UILabel		lbTitle = null;
    private GameObject	goDis = null;
    private GameObject	goNext = null;
    private UIGrid		grid = null;
    private GameObject	pre_desc = null;

    void Awake()
    {
        lbTitle		= Util.FindChildRecursive(this.gameObject, "Label_Title").GetComponent<UILabel> ();
        goDis		= Util.FindChildRecursive (this.gameObject, "Sprite_dis_title");
        goNext		= Util.FindChildRecursive (this.gameObject, "Sprite_nextLevel_U");
        grid		= Util.FindChildRecursive (this.gameObject, "Grid").GetComponent<UIGrid> ();
        // Prefab loaded once; each row added to the grid is a fresh instance parented under the
        // grid.
        pre_desc	= Resources.Load ("LobbyItem/Popup_Character_Detail_LvUpgrade_Desc") as GameObject;
    }

    public void SetLvUpgrade(CaptainCardLevelStatDesc desc)
    {
        SetCommon_TitleDisNext (desc.cidx, desc.clv);

        // Despite its name, _aftercard is the row for level clv-1. Each delta is this level minus
        // that row: maxhp 1200 against 1000 adds a +200 HP row, and a zero delta adds nothing.
        CaptainCardLevelStatDesc _aftercard = ConfigData.theCaptainCardDataTable.card_lvlist.Find (p => p.cidx == desc.cidx && p.clv == (desc.clv-1));
        int addrate_hp = desc.maxhp - _aftercard.maxhp;
        if (addrate_hp != 0)
        {
            GameObject _obj = GameObject.Instantiate (pre_desc) as GameObject;
            Util.AttachTransform (_obj, grid.transform);
            _obj.GetComponent<Controller_Popup_Character_Detail_LvUpgrade_Desc> ().SetHPDesc (addrate_hp);
        }

        int addrate_gold = desc.ingame_gold - _aftercard.ingame_gold;
        if (addrate_gold != 0)
        {
            GameObject _obj = GameObject.Instantiate (pre_desc) as GameObject;
            Util.AttachTransform (_obj, grid.transform);
            _obj.GetComponent<Controller_Popup_Character_Detail_LvUpgrade_Desc> ().SetInGoldDesc (addrate_gold);
        }

        int addrate_charge = desc.as_chargup - _aftercard.as_chargup;
        if (addrate_charge != 0)
        {
            GameObject _obj = GameObject.Instantiate (pre_desc) as GameObject;
            Util.AttachTransform (_obj, grid.transform);
            _obj.GetComponent<Controller_Popup_Character_Detail_LvUpgrade_Desc> ().SetChargDesc (addrate_charge);
        }

        SetCommon_Skill (desc.as_id, desc.cidx, desc.clv);
    }

    /// <summary>
    /// Ship rows use lv instead of clv and have no maxhp delta, so only gold and charge rows can
    /// appear.
    /// </summary>
    public void SetLvUpgrade(ShipCardLevelStatDesc desc)
    {
        SetCommon_TitleDisNext (desc.cidx, desc.lv);

        ShipCardLevelStatDesc _aftercard = ConfigData.theShipCardDataTable.card_lvlist.Find (p => p.cidx == desc.cidx && p.lv == (desc.lv - 1));

        int addrate_gold = desc.ingame_gold - _aftercard.ingame_gold;
        if (addrate_gold != 0)
        {
            GameObject _obj = GameObject.Instantiate (pre_desc) as GameObject;
            Util.AttachTransform (_obj, grid.transform);
            _obj.GetComponent<Controller_Popup_Character_Detail_LvUpgrade_Desc> ().SetInGoldDesc (addrate_gold);
        }

        int addrate_charge = desc.as_chargup - _aftercard.as_chargup;
        if (addrate_charge != 0)
        {
            GameObject _obj = GameObject.Instantiate (pre_desc) as GameObject;
            Util.AttachTransform (_obj, grid.transform);
            _obj.GetComponent<Controller_Popup_Character_Detail_LvUpgrade_Desc> ().SetChargDesc (addrate_charge);
        }

        SetCommon_Skill (desc.as_id, desc.cidx, desc.lv);
    }

    /// <summary>
    /// Crew cards show HP and gold deltas but no charge row.
    /// </summary>
    public void SetLvUpgrade(CrewCardLevelStatDesc desc)
    {
        SetCommon_TitleDisNext (desc.cidx, desc.clv);

        CrewCardLevelStatDesc _aftercard = ConfigData.theCrewCardDataTable.card_lvlist.Find (p => p.cidx == desc.cidx && p.clv == (desc.clv-1));
        int addrate_hp = desc.maxhp - _aftercard.maxhp;
        if (addrate_hp != 0)
        {
            GameObject _obj = GameObject.Instantiate (pre_desc) as GameObject;
            Util.AttachTransform (_obj, grid.transform);
            _obj.GetComponent<Controller_Popup_Character_Detail_LvUpgrade_Desc> ().SetHPDesc (addrate_hp);
        }

        int addrate_gold = desc.ingame_gold - _aftercard.ingame_gold;
        if (addrate_gold != 0)
        {
            GameObject _obj = GameObject.Instantiate (pre_desc) as GameObject;
            Util.AttachTransform (_obj, grid.transform);
            _obj.GetComponent<Controller_Popup_Character_Detail_LvUpgrade_Desc> ().SetInGoldDesc (addrate_gold);
        }

        SetCommon_Skill (desc.as_id, desc.cidx, desc.clv);
    }

    private void SetCommon_TitleDisNext(int _cidx, int _lv)
    {
        m_level = _lv;

        // The caption string is used as a format with the level as argument {0}.
        lbTitle.text = string.Format(Util.GetCaption ("caption_all_129"), _lv);

        // 비활성
        goDis.SetActive(false);
        goNext.SetActive(false);

        // With m_level 5, an owned level of 3 shows only the dis marker. An owned level of 4 shows
        // only the next marker. An owned level of 5 or more shows neither.
        int _myCurLv = Util.GetCardLevel_ID(_cidx);
        if (_myCurLv < m_level)
        {
            // 레벨업 불가
            goDis.SetActive(true);
        }

        if(_myCurLv == m_level-1)
        {
            // 레벨업 가능
            goDis.SetActive(false);
            goNext.SetActive(true);
        }
    }
    private void SetCommon_Skill(int _as_id, int _cidx, int _lv)
    {
        // The skill id is searched in all three skill tables. The checks below let a later
        // non-empty result replace an earlier one, so crew beats ship and ship beats captain.
        List<CardSkillEffectDesc>	_list_pre_cap = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll (p => p.sid == _as_id);
        List<CardSkillEffectDesc>	_list_pre_pse = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll (p => p.sid == _as_id);
        List<CardSkillEffectDesc>	_list_pre_crew = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == _as_id);

        List<CardSkillEffectDesc> _list_pre_CurSkillEffDesc = null;
        if(_list_pre_cap.Count > 0)
        {
            _list_pre_CurSkillEffDesc = _list_pre_cap;
        }

        if(_list_pre_pse.Count > 0)
        {
            _list_pre_CurSkillEffDesc = _list_pre_pse;
        }

        if (_list_pre_crew.Count > 0)
        {
            _list_pre_CurSkillEffDesc = _list_pre_crew;
        }

        // The first pass only decides whether a single range row goes in, ahead of the per-effect
        // rows.
        bool bChangeRnage = false;
        foreach (var skill in _list_pre_CurSkillEffDesc)
        {
            // The lower level's stat row is searched by cidx across all three card tables, and the
            // last non-null row supplies that level's skill id. The id stays -1 when no table has
            // a row for that level.
            CaptainCardLevelStatDesc _captain_stat = ConfigData.theCaptainCardDataTable.card_lvlist.Find (p => p.cidx == _cidx && p.clv == (_lv - 1));
            ShipCardLevelStatDesc _ship_stat = ConfigData.theShipCardDataTable.card_lvlist.Find (p => p.cidx == _cidx && p.lv == (_lv - 1));
            CrewCardLevelStatDesc _crew_stat = ConfigData.theCrewCardDataTable.card_lvlist.Find (p => p.cidx == _cidx && p.clv == (_lv - 1));

            int _b_as_id = -1;
            if (_captain_stat != null)
            {
                _b_as_id = _captain_stat.as_id;
            }

            if (_ship_stat != null)
            {
                _b_as_id = _ship_stat.as_id;
            }

            if (_crew_stat != null)
            {
                _b_as_id = _crew_stat.as_id;
            }

            // The earlier effect must have the same eftype. An effect type with no earlier match
            // is skipped, so it adds neither a range change nor a skill row.
            CardSkillEffectDesc _b_cap = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.Find(p => p.sid == _b_as_id && p.eftype == skill.eftype);
            CardSkillEffectDesc _b_pse = ConfigData.theShipCardSkillDataTable.skilleffectlist.Find(p => p.sid == _b_as_id && p.eftype == skill.eftype);
            CardSkillEffectDesc _b_crew = ConfigData.theCrewCardSkillDataTable.skilleffectlist.Find(p => p.sid == _b_as_id && p.eftype == skill.eftype);

            CardSkillEffectDesc _before_skilleff = null;
            if(_b_cap != null)
            {
                _before_skilleff = _b_cap;
            }
            if(_b_pse != null)
            {
                _before_skilleff = _b_pse;
            }
            if( _b_crew != null)
            {
                _before_skilleff = _b_crew;
            }

            if (_before_skilleff == null)
            {
                continue;
            }

            if (skill.rangeinfo.Equals(_before_skilleff.rangeinfo) == false)
            {
                bChangeRnage = true;
            }
        }

        if (bChangeRnage)
        {
            GameObject _obj = GameObject.Instantiate (pre_desc) as GameObject;
            Util.AttachTransform (_obj, grid.transform);
            _obj.GetComponent<Controller_Popup_Character_Detail_LvUpgrade_Desc> ().SetRangeDesc ();
        }


        // The second pass repeats the same lower-level lookup. An effect gets its own row only
        // when at least one of ev1 to ev5 differs.
        foreach (var skill in _list_pre_CurSkillEffDesc)
        {
            CaptainCardLevelStatDesc _captain_stat = ConfigData.theCaptainCardDataTable.card_lvlist.Find (p => p.cidx == _cidx && p.clv == (_lv - 1));
            ShipCardLevelStatDesc _ship_stat = ConfigData.theShipCardDataTable.card_lvlist.Find (p => p.cidx == _cidx && p.lv == (_lv - 1));
            CrewCardLevelStatDesc _crew_stat = ConfigData.theCrewCardDataTable.card_lvlist.Find (p => p.cidx == _cidx && p.clv == (_lv - 1));

            int _b_as_id = -1;
            if (_captain_stat != null)
            {
                _b_as_id = _captain_stat.as_id;
            }

            if (_ship_stat != null)
            {
                _b_as_id = _ship_stat.as_id;
            }

            if (_crew_stat != null)
            {
                _b_as_id = _crew_stat.as_id;
            }

            CardSkillEffectDesc _b_cap = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.Find(p => p.sid == _b_as_id && p.eftype == skill.eftype);
            CardSkillEffectDesc _b_pse = ConfigData.theShipCardSkillDataTable.skilleffectlist.Find(p => p.sid == _b_as_id && p.eftype == skill.eftype);
            CardSkillEffectDesc _b_crew = ConfigData.theCrewCardSkillDataTable.skilleffectlist.Find(p => p.sid == _b_as_id && p.eftype == skill.eftype);

            CardSkillEffectDesc _before_skilleff = null;
            if(_b_cap != null)
            {
                _before_skilleff = _b_cap;
            }
            if(_b_pse != null)
            {
                _before_skilleff = _b_pse;
            }
            if( _b_crew != null)
            {
                _before_skilleff = _b_crew;
            }

            if (_before_skilleff == null)
            {
                continue;
            }

            if ((skill.ev5 - _before_skilleff.ev5) == 0 && 
                (skill.ev4 - _before_skilleff.ev4) == 0 &&
                (skill.ev3 - _before_skilleff.ev3) == 0 &&
                (skill.ev2 - _before_skilleff.ev2) == 0 &&
                (skill.ev1 - _before_skilleff.ev1) == 0)
            {
                continue;
            }

            // The shared Util.sb is emptied before the row is created and SetSKillDesc runs.
            Util.sb.Remove (0, Util.sb.Length);
            GameObject _obj = GameObject.Instantiate (pre_desc) as GameObject;
            Util.AttachTransform (_obj, grid.transform);
            _obj.GetComponent<Controller_Popup_Character_Detail_LvUpgrade_Desc> ().SetSKillDesc (skill, _cidx, _lv);
        }

        // This runs after the stat rows and the skill rows have all been appended, so the grid is
        // laid out once for the whole list.
        grid.Reposition(); 
    }

    /// <summary>
    /// Redoes only the marker part of SetCommon_TitleDisNext against the stored m_level. The title
    /// and rows are left as they are.
    /// </summary>
    private void SkillLvUpdate(int _cidx)
    {
        // 비활성
        goDis.SetActive(false);
        goNext.SetActive(false);

        int _myCurLv = Util.GetCardLevel_ID(_cidx);
        if (_myCurLv < m_level)
        {
            // 레벨업 불가
            goDis.SetActive(true);
        }

        if(_myCurLv == m_level-1)
        {
            // 레벨업 가능
            goDis.SetActive(false);
            goNext.SetActive(true);
        }
    }
}
