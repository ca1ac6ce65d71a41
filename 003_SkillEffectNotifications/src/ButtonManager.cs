/*
 * Keeps a list of skill card buttons and passes state changes on to them: idle, disabled idle,
 * used, cancel, cooldown and card swaps. Buttons join through AddButtonController. Single-button
 * lookups match either slot plus reward type, or cidx. Set_Use clears turn_skill flags and then
 * re-derives every button's idle state from CheckSkill. In GUIDE mode it also shows or hides the
 * "Tutorial_Skill" hint objects under the GUI root.
 */
using System.Collections.Generic;
using UnityEngine;
using DLL_Common;
using Enums = DLL_Common.Enums;
using DLL_Common.UserAssets;

public class ButtonManager : MonoBehaviour
{
    #region 변수

    /// <summary>
    /// Awake empties this list, so inspector entries and any button added before Awake are dropped.
    /// </summary>
    public List<ButtonController> bcs = new List<ButtonController>();
    #endregion 변수

    #region Unity 생명주기

    private void Awake()
    {
        bcs.Clear();
    }
    #endregion Unity 생명주기

    #region 함수

    /// <summary>
    /// Sets turn_skill back to true on every button, undoing the flags Set_Use clears.
    /// </summary>
    public void ResetMyTurn()
    {
        foreach (ButtonController bc in bcs)
            bc.turn_skill = true;
    }

    public void AddButtonController(ButtonController _bc)
    {
        bcs.Add(_bc);
    }

    /// <summary>
    /// With the default null, no button is skipped and every one is cancelled. Otherwise every
    /// button except the clicked one is cancelled.
    /// </summary>
    public void ClickCard(ButtonController _bc = null)
    {
        foreach (ButtonController bc in bcs)
        {
            if (bc.Equals(_bc)) continue;
            bc.Set_Cancel();
        }
    }

    public void ChangCard(Enums.RewardType _type, int _slot, int _cardidx, int _level, long _sid)
    {
        foreach (ButtonController bc in bcs)
        {
            // Only the first button matching both slot and type is changed. If none match, nothing
            // happens.
            if (bc.slot == _slot && _type == bc.type)
            {
                bc.ChangeCard(_cardidx, _level, _sid);
                break;
            }
        }
    }

    public Transform GetCardTransform_Me(Enums.RewardType _type, int _slot)
    {
        // Stays null when no button matches, and that null is what gets logged and returned.
        Transform _tr = null;
        foreach (ButtonController bc in bcs)
        {
            if (bc.slot == _slot && _type == bc.type)
            {
                _tr = bc.model;
                break;
            }
        }
        Debug.Log(_tr);
        return _tr;
    }

    public void All_Idle()
    {
        Debug.Log("All_Idle");
        foreach (ButtonController bc in bcs)
            bc.Set_Idle();
    }
    public void All_Idle_Able()
    {
        foreach (ButtonController bc in bcs)
        {
            // Buttons whose CheckSkill passes go to normal idle. The rest go to the disabled idle
            // state.
            if (bc.CheckSkill())
                bc.Set_Idle();
            else
                bc.Set_SIdle();
        }
    }

    public bool NowAbleSkill()
    {
        bool _now = false;
        // Because || short-circuits, CheckSkill is not called again after the first true. The loop
        // still runs to the end, so the result matches CanAbleSkill. Both return false on an empty
        // list.
        foreach (ButtonController bc in bcs)
            _now = _now || bc.CheckSkill();
        return _now;
    }

    public bool CanAbleSkill()
    {
        foreach (ButtonController bc in bcs)
        {
            if (bc.CheckSkill())
                return true;
        }
        return false;
    }

    public void All_SIdle()
    {
        if (GameManager.GameMode == Enums.GameMode.GUIDE)
            GuideDeckTalk_Off();
        GameGUIManager.Instance.HideSkillTime_NoSound();
        foreach (ButtonController bc in bcs)
            bc.Set_SIdle();
    }

    /// <summary>
    /// Only the first button with this cidx is marked used. If no button has it, the non-potion
    /// branch below still runs.
    /// </summary>
    public void Set_Use(int _cidx, DelegateClose _dele = null)
    {
        bool potion = false;

        foreach (ButtonController bc in bcs)
        {
            if (bc.cidx == _cidx)
            {
                if (bc.type == Enums.RewardType.POTION_SKILL)
                    potion = true;
                bc.turn_skill = false;
                bc.Set_Use(_dele);
                break;
            }
        }

        // Using a potion leaves every other flag as it was. Using any other skill clears
        // turn_skill on all non-potion buttons and hides the skill-time GUI, while potion buttons
        // keep their flags.
        if (!potion)
        {
            foreach (ButtonController bc in bcs)
            {
                if (bc.type != Enums.RewardType.POTION_SKILL)
                    bc.turn_skill = false;
            }
            if (GameManager.GameMode == Enums.GameMode.GUIDE)
                GuideDeckTalk_Off();
            GameGUIManager.Instance.HideSkillTime_NoSound();
        }
        All_Idle_Able();
    }

    public void Set_CardState(int _cidx, bool _used)
    {
        foreach (ButtonController bc in bcs)
        {
            if (bc.cidx == _cidx)
            {
                bc.SetCardState(_used);
                break;
            }
        }
    }

    public void GuideDeckTalk_On(int _slot)
    {
        if (GameManager.GameMode != Enums.GameMode.GUIDE) return;
        if (MonoSingleton<MyUserData>.instance.srvData.guide_list == null)
            return;

        // Takes the step of the first guide entry not yet done. It stays 0 when all entries are
        // done.
        int _guideStep = 0;
        foreach (GuideModeInfo gmi in MonoSingleton<MyUserData>.instance.srvData.guide_list)
        {
            if (!gmi.bDone)
            {
                _guideStep = gmi.guide_step;
                break;
            }
        }
        if (_slot != _guideStep) return;

        GameObject _tutorialSkill = Util.FindChildRecursive(GameGUIManager.Instance.ui, "Tutorial_Skill");
        Transform _tutorialTrans = _tutorialSkill.transform.GetChild(0);
        _tutorialSkill.SetActive(true);
        _tutorialTrans.gameObject.SetActive(true);
        // Slot 1 maps to child 0, so the hint shown is for the current guide step.
        _tutorialTrans.GetChild(_slot - 1).gameObject.SetActive(true);
    }

    public void GuideDeckTalk_Off()
    {
        GameObject _tutorialSkill = Util.FindChildRecursive(GameGUIManager.Instance.ui, "Tutorial_Skill");
        Transform _tutorialTrans = _tutorialSkill.transform.GetChild(0);

        _tutorialSkill.SetActive(false);
        _tutorialTrans.gameObject.SetActive(false);
        // Hides children 0 to 4, so the hint container needs at least five children or GetChild
        // throws.
        _tutorialTrans.GetChild(0).gameObject.SetActive(false);
        _tutorialTrans.GetChild(1).gameObject.SetActive(false);
        _tutorialTrans.GetChild(2).gameObject.SetActive(false);
        _tutorialTrans.GetChild(3).gameObject.SetActive(false);
        _tutorialTrans.GetChild(4).gameObject.SetActive(false);
    }

    public void End_Cancel(ButtonController _bc)
    {
        foreach (ButtonController bc in bcs)
        {
            if (bc.Equals(_bc)) continue;
            bc.End_Cancel();
        }
    }

    public void Click_Target(int _seq)
    {
        foreach (ButtonController bc in bcs)
        {
            // Every button gets the target sequence, with no filtering here.
            bc.Click_Target(_seq);
        }
    }

    public void Set_CoolTurn(int _cidx, int _cur, int _max)
    {
        // Find returns null when no button has this cidx, and the call then throws
        // NullReferenceException. The same holds for the three methods below.
        bcs.Find(p => p.cidx == _cidx).Set_CoolTurn(_cur, _max);
    }

    public void Set_CoolTurn(int _cidx, int _cur)
    {
        bcs.Find(p => p.cidx == _cidx).Set_CoolTurn(_cur);
    }

    public void Set_CoolTurnMax(int _cidx)
    {
        bcs.Find(p => p.cidx == _cidx).Set_CoolTurnMax();
    }

    public void Set_CoolTurnInit(int _cidx)
    {
        bcs.Find(p => p.cidx == _cidx).Set_CoolTurnInit();
    }
    #endregion 함수

}
