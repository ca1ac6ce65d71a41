/*
 * Shows a skill effect mounted on a map tile, with a progress bar driven by turn counts and a
 * finish sequence that starts once the bar reaches zero. Three setup methods mount it. Two of them
 * play the effect's install script and attach in that script's callback, and the other attaches at
 * once. TurnChange tweens the bar and plays warning clips. Finish sets runFinish and drains the
 * bar, and RunFinish starts the finish effect only when runFinish is set and the bar is at 0.
 * CompleteEffectFinish then runs the stored finish and activate callbacks once each.
 */
using DLL_Common;
using Enums = DLL_Common.Enums;
using DLL_DataTables;
using DLL_DataTables.InGames;
using DLL_DataTables.UserAssets;
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;

public class AttachEffect_Fortress : AttachEffect
{
    /// <summary>
    /// Set by the two overloads that take it, and it picks how the bar moves: eMe and eYou follow 1
    /// - cur/max, eTurn stays at 0, and only eMe times its warnings by turns left.
    /// </summary>
    public Enums.eDestroyedWise wise;

    private Transform trLineRoot;
    private UISlider slider;
    /// <summary>
    /// Set by Finish. Once it is true, TurnChange stops moving the bar, and until it is true,
    /// RunFinish does nothing.
    /// </summary>
    private bool runFinish;
    private Animator anim_effect;
    /// <summary>
    /// Stays 1 unless the crew card tables give another grade; a value of 4 sends RunFinish down
    /// the Legend path.
    /// </summary>
    public int grade;

    /// <summary>
    /// Mount point chosen in each setup method and used by CompleteEffectEnd when it reparents this
    /// object.
    /// </summary>
    private Transform trAttach;
    /// <summary>
    /// Only the first overload fills it, and CompleteAttach calls it once.
    /// </summary>
    private DeleGenericNoParam dele_attach;
    private CompleteSubNotification dele_finish;
    private CompleteSubNotification dele_activate;

    private void Awake()
    {
        this.dele_attach = null;

        // Components are cached once here, so the prefab needs an Animator and children named
        // Skill_Line_Dummy and Progress Bar.
        this.anim_effect = base.gameObject.GetComponentInChildren<Animator>();
        this.trLineRoot = Util.FindChildRecursive(base.gameObject, "Skill_Line_Dummy").transform;
        this.slider = Util.FindChildRecursive(base.gameObject, "Progress Bar").GetComponent<UISlider>();
    }

    /// <summary>
    /// Starts a fresh attach: it plays eft_script on the tile, and only when that effect calls back
    /// CompleteEffectEnd does the object mount and play its appear clip. The slider keeps its
    /// current value.
    /// </summary>
    public void SetAttachEffect(long _uid, long _tidx, int _efidx, int _turn, long _efseqid, DeleGenericNoParam _dele)
    {
        TileController tileController = TileManager.Instance.GetTileController((int)_tidx);

        this.runFinish = false;
        this.efseqid = _efseqid;
        this.caster = _uid;
        this.target = _tidx;
        this.efidx = _efidx;
        this.dele_attach = _dele;
        this.grade = 1;

        // Grade comes from two lookups: the level entry whose as_id equals the effect index, then
        // the card with that entry's cidx. If either is missing, grade stays 1.
        CrewCardLevelStatDesc card_lv_crew = ConfigData.theCrewCardDataTable.card_lvlist.Find((CrewCardLevelStatDesc p) => p.as_id == _efidx);
        if (card_lv_crew != null)
        {
            CrewCardDesc crewCardDesc = ConfigData.theCrewCardDataTable.card_list.Find((CrewCardDesc p) => p.cidx == card_lv_crew.cidx);
            if (crewCardDesc != null)
            {
                this.grade = crewCardDesc.grade;
            }
        }

        // 이펙트 데이타 가져오기.
        SkillEffectRuleDesc skillEffectRuleDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((SkillEffectRuleDesc p) => p.efidx == _efidx);
        // eft_script_sub names the icon sprite, so the rule for _efidx has to exist.
        Util.FindChildRecursive(base.gameObject, "Sprite_Skill_Icon").GetComponent<UISprite>().spriteName = skillEffectRuleDesc.eft_script_sub;

        // With no bc, or a bc at level 0, the effect mounts on the tile's Building_Skill_Trap;
        // otherwise it mounts on the bc's own Skill_Dummy.
        if (tileController.bc == null)
        {
            this.trAttach = Util.FindChildRecursive(tileController.transform, "Building_Skill_Trap");
        }
        else
        {
            if (tileController.bc.level == 0)
            {
                this.trAttach = Util.FindChildRecursive(tileController.transform, "Building_Skill_Trap");
            }
            else
            {
                this.trAttach = Util.FindChildRecursive(tileController.bc.transform, "Skill_Dummy");
            }
        }

        // CompleteEffectEnd is this effect's completion callback, so mounting happens after
        // eft_script has played.
        Util.ShowSkillEffect(skillEffectRuleDesc.eft_script, tileController.transform, 55, new DeleGenericNoParam(this.CompleteEffectEnd), false, false);
    }

    /// <summary>
    /// Restores an effect without the install script: CompleteEffectEnd is called directly at the
    /// end, and the bar starts full for eMe and empty for eYou and eTurn.
    /// </summary>
    public void SetAttachEffect(long _uid, long _tidx, int _efidx, int _curturn, int _maxturn, Enums.eDestroyedWise _wise, long _efseqid, string _icon)
    {
        TileController tileController = TileManager.Instance.GetTileController((int)_tidx);

        this.runFinish = false;
        this.efseqid = _efseqid;
        this.caster = _uid;
        this.target = _tidx;
        this.efidx = _efidx;
        this.wise = _wise;
        this.grade = 1;

        CrewCardLevelStatDesc card_lv_crew = ConfigData.theCrewCardDataTable.card_lvlist.Find((CrewCardLevelStatDesc p) => p.as_id == _efidx);
        if (card_lv_crew != null)
        {
            CrewCardDesc crewCardDesc = ConfigData.theCrewCardDataTable.card_list.Find((CrewCardDesc p) => p.cidx == card_lv_crew.cidx);
            if (crewCardDesc != null)
            {
                this.grade = crewCardDesc.grade;
            }
        }

        // 이펙트 데이타 가져오기.
        SkillEffectRuleDesc skillEffectRuleDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((SkillEffectRuleDesc p) => p.efidx == _efidx);
        Util.FindChildRecursive(base.gameObject, "Sprite_Skill_Icon").GetComponent<UISprite>().spriteName = skillEffectRuleDesc.eft_script_sub;

        if (tileController.bc == null)
        {
            this.trAttach = Util.FindChildRecursive(tileController.transform, "Building_Skill_Trap");
        }
        else
        {
            if (tileController.bc.level == 0)
            {
                this.trAttach = Util.FindChildRecursive(tileController.transform, "Building_Skill_Trap");
            }
            else
            {
                this.trAttach = Util.FindChildRecursive(tileController.bc.transform, "Skill_Dummy");
            }
        }

        // Example: an eMe bar starts at 1, and a later TurnChange with cur 1 and max 5 moves it to
        // 0.8.
        if (_wise == Enums.eDestroyedWise.eMe)
        {
            this.slider.value = 1.0f;
        }
        if (_wise == Enums.eDestroyedWise.eYou)
        {
            this.slider.value = 0.0f;
        }
        if (_wise == Enums.eDestroyedWise.eTurn)
        {
            this.slider.value = 0.0f;  
        }

        this.CompleteEffectEnd();
    }

    /// <summary>
    /// Like the first overload, it plays eft_script before mounting, but it sets the bar from the
    /// turns already spent and does not touch dele_attach.
    /// </summary>
    public void SetAttachEffect_Reconnect(long _uid, long _tidx, int _efidx, int _curturn, int _maxturn, Enums.eDestroyedWise _wise, long _efseqid, Enums.GameRoom.EffectEquipType _type)
    {
        TileController tileController = TileManager.Instance.GetTileController((int)_tidx);

        this.runFinish = false;
        this.efseqid = _efseqid;
        this.caster = _uid;
        this.target = _tidx;
        this.efidx = _efidx;
        this.wise = _wise;
        this.grade = 1;

        CrewCardLevelStatDesc card_lv_crew = ConfigData.theCrewCardDataTable.card_lvlist.Find((CrewCardLevelStatDesc p) => p.as_id == _efidx);
        if (card_lv_crew != null)
        {
            CrewCardDesc crewCardDesc = ConfigData.theCrewCardDataTable.card_list.Find((CrewCardDesc p) => p.cidx == card_lv_crew.cidx);
            if (crewCardDesc != null)
            {
                this.grade = crewCardDesc.grade;
            }
        }

        // 이펙트 데이타 가져오기.
        SkillEffectRuleDesc skillEffectRuleDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((SkillEffectRuleDesc p) => p.efidx == _efidx);
        Util.FindChildRecursive(base.gameObject, "Sprite_Skill_Icon").GetComponent<UISprite>().spriteName = skillEffectRuleDesc.eft_script_sub;

        if (tileController.bc == null)
        {
            this.trAttach = Util.FindChildRecursive(tileController.transform, "Building_Skill_Trap");
        }
        else
        {
            if (tileController.bc.level == 0)
            {
                this.trAttach = Util.FindChildRecursive(tileController.transform, "Building_Skill_Trap");
            }
            else
            {
                this.trAttach = Util.FindChildRecursive(tileController.bc.transform, "Skill_Dummy");
            }
        }

        Util.ShowSkillEffect(skillEffectRuleDesc.eft_script, tileController.transform, 55, new DeleGenericNoParam(this.CompleteEffectEnd), false, false);

        if (this.wise == Enums.eDestroyedWise.eMe)
        {
            // Example: cur 2 of max 5 gives 1 - 0.4 = 0.6, and cur equal to max gives 0.
            this.slider.value = 1.0f - (float)_curturn / (float)_maxturn;
        }
        if (this.wise == Enums.eDestroyedWise.eYou)
        {
            this.slider.value = 1.0f - (float)_curturn / (float)_maxturn;
        }
        if (this.wise == Enums.eDestroyedWise.eTurn)
        {
            this.slider.value = 0.0f;  
        }
    }

    /// <summary>
    /// Compares the caster with the local account's uid to choose the blue or red appear clip on
    /// layer 0, then reparents this object under trAttach, which the caller must have set first.
    /// </summary>
    private void CompleteEffectEnd()
    {
        if (caster == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
            this.anim_effect.Play("skill_type_install_appear_blue", 0, 0f);
        else
            this.anim_effect.Play("skill_type_install_appear_red", 0, 0f);

        Util.AttachTransform(base.gameObject, this.trAttach);
    }

    /// <summary>
    /// Runs the stored callback at most once; later calls find it null.
    /// </summary>
    public override void CompleteAttach()
    {
        if (this.dele_attach != null)
        {
            this.dele_attach();
            this.dele_attach = null;
        }
    }

    /// <summary>
    /// Computes the bar target for the new turn, plays a warning clip on layer 1 at set points, and
    /// tweens the bar there over 0.1 s. The tween's end reaches RunFinish through OnFinished, and
    /// RunFinish stays idle until Finish has set runFinish.
    /// </summary>
    public override void TurnChange(int _curturn, int _maxturn)
    {
        // Once Finish has begun, turn updates must not push the bar back up while it drains to 0.
        if (this.runFinish)
            return;


        float from_value = this.slider.value;
        // With from and to equal, any wise other than the three checked below leaves the bar where
        // it is.
        float to_value = this.slider.value;

        if (this.wise == Enums.eDestroyedWise.eMe)
        {
            to_value = 1.0f - (float)_curturn / (float)_maxturn;
        }
        if (this.wise == Enums.eDestroyedWise.eYou)
        {
            to_value = 1.0f - (float)_curturn / (float)_maxturn;
        }
        if (this.wise == Enums.eDestroyedWise.eTurn)
        {
            to_value = 0.0f;
        }

            // eMe counts turns left: with max 5, cur 2 plays warning_01 and cur 4 plays
            // warning_02. Other wises compare cur itself to 3 and 1.
            if (this.wise == Enums.eDestroyedWise.eMe)
            {
                if ((_maxturn - _curturn) == 3)
                {
                    this.anim_effect.Play("ingame_building_skill_warning_01", 1, 0f);
                }
                if ((_maxturn - _curturn) == 1)
                {
                    this.anim_effect.Play("ingame_building_skill_warning_02", 1, 0f);
                }
            }
            else
            {
                if (_curturn == 3)
                {
                    this.anim_effect.Play("ingame_building_skill_warning_01", 1, 0f);
                }
                if (_curturn == 1)
                {
                    this.anim_effect.Play("ingame_building_skill_warning_02", 1, 0f);

                }
            }

        var test = DOVirtual.Float(from_value, to_value, 0.1f, OnProgressbar).SetEase(Ease.Linear);
        // ForceInit sets the tween up at once rather than on its first update.
        test.ForceInit();
        test.OnComplete(this.OnFinished);
    }


    private void OnProgressbar(float _value)
    {
        this.slider.value = _value;
    }

    /// <summary>
    /// Skipped when the object is inactive, since Unity can't start a coroutine on an inactive
    /// object; the coroutine waits one frame before calling RunFinish.
    /// </summary>
    private void OnFinished()
    {
        if (base.gameObject.activeInHierarchy)
        {
            base.StartCoroutine(this.ProcessRunFinish());
        }
    }

    private IEnumerator ProcessRunFinish()
    {
        yield return null;

        RunFinish();
    }

    /// <summary>
    /// A bar already at 0 finishes at once. Otherwise the direct RunFinish call returns, and the
    /// 0.1 s drain's OnFinished runs it a frame after the drain ends.
    /// </summary>
    public override void Finish(CompleteSubNotification _dele)
    {
        Debug.Log("Finish");
        if (this.slider.value > 0.0f)
        {
            var test = DOVirtual.Float(this.slider.value, 0.0f, 0.1f, OnProgressbar).SetEase(Ease.Linear);
            test.ForceInit();
            test.OnComplete(this.OnFinished);
        }

        // Both fields are set before RunFinish, which needs the flag and reaches
        // CompleteEffectFinish only through effect callbacks.
        this.dele_finish = _dele;
        this.runFinish = true;
        RunFinish();
    }

    /// <summary>
    /// Unlike Finish, this ignores the bar: it plays eft_script_finish right away, and
    /// CompleteEffectFinish hands back to _dele.
    /// </summary>
    public override void Activate(CompleteSubNotification _dele)
    {
        this.dele_activate = _dele;
        RunActivate();
    }

    /// <summary>
    /// Gates on both runFinish and an empty bar, so the finish effect starts from whichever of
    /// Finish or the tween's delayed OnFinished finds both true.
    /// </summary>
    private void RunFinish()
    {
        if (this.runFinish == false)
            return;

        if(this.slider.value > 0.0f )
            return;    

        SkillEffectRuleDesc skillEffectRuleDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((SkillEffectRuleDesc p) => p.efidx == this.efidx);

        // Grade 4 plays a fixed effect and then the Legend page, while every other grade plays
        // eft_script_finish_prepare; both paths end in CompleteEffectFinish.
        if (this.grade == 4)
        {
            Util.ShowSkillEffect("FX_skill_install_4th_active", base.gameObject.transform, 51, new DeleGenericNoParam(CompleteEffectFinish_Legend), false, false);
        }
        else
        {
            Util.ShowSkillEffect(skillEffectRuleDesc.eft_script_finish_prepare, base.gameObject.transform, 51, new DeleGenericNoParam(CompleteEffectFinish), false, false);
        }

        // The quake runs only when the rule's eft_script_quake is exactly "quake", whichever path
        // was taken above.
        if ("quake" == skillEffectRuleDesc.eft_script_quake)
        {
            GameGUIManager.Instance.Quake();
        }
    }

    private void RunActivate()
    {
        SkillEffectRuleDesc skillEffectRuleDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == this.efidx);
        Debug.Log(skillEffectRuleDesc.eft_script_finish);
        Util.ShowSkillEffect(skillEffectRuleDesc.eft_script_finish, base.gameObject.transform, 51, new DeleGenericNoParam(CompleteEffectFinish), true, false);
    }

    private void CompleteEffectPrepare()
    {
    }

    /// <summary>
    /// Each stored callback runs once and is cleared, so a pending Finish and a pending Activate
    /// are both answered by whichever effect completes first.
    /// </summary>
    private void CompleteEffectFinish()
    {
        if (this.dele_finish != null)
        {
            this.CompleteEffectPrepare();
            this.dele_finish();
            this.dele_finish = null;
        }

        if (this.dele_activate != null)
        {
            this.dele_activate();
            this.dele_activate = null;
        }
    }

    /// <summary>
    /// Opens the Ingame_Skill_Legend page and passes eft_script_finish_prepare to its controller,
    /// with CompleteEffectFinish as the callback for when it ends.
    /// </summary>
    private void CompleteEffectFinish_Legend()
    {
        SkillEffectRuleDesc skillEffectRuleDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == this.efidx);

        PageManager.Instance.OpenPage("Ingame_Skill_Legend", string.Empty, null);
        PageController_Ingame_Skill_Legend pageInfoLegendSkillIcon = PageManager.Instance.GetPageGameObject("Ingame_Skill_Legend").GetComponent<PageController_Ingame_Skill_Legend>();

        pageInfoLegendSkillIcon.PlayLegendSkill(skillEffectRuleDesc.eft_script_finish_prepare, new DeleGenericNoParam(CompleteEffectFinish));
    }

    /// <summary>
    /// Ignores other tiles. For this tile, it hides the skill line and holds the idle clip while
    /// the tile's level changes.
    /// </summary>
    private void SEND_Tile_Level_Change_Start(int _tidx)
    {
        if (this.target != _tidx)
            return;

        GameObject skill_line_root = Util.FindChildRecursive(base.gameObject, "Skill_Line_Dummy");
        skill_line_root.SetActive(false);

        this.anim_effect.Play("skill_type_install_idle", 0, 0f);
    }

    /// <summary>
    /// Remounts on the mount point for the new level, replays the appear clip for the caster's side
    /// and shows the skill line again. It reads bc.level directly, so the tile needs a bc here.
    /// </summary>
    private void SEND_Tile_Level_Change_End(int _tidx)
    {
        if (this.target != _tidx)
            return;

        TileController tileController = TileManager.Instance.GetTileController(_tidx);

        Transform trAttach = null;
        if (tileController.bc.level == 0)
        {
            trAttach = Util.FindChildRecursive(tileController.transform, "Building_Skill_Trap");
        }
        else
        {
            trAttach = Util.FindChildRecursive(tileController.bc.transform, "Skill_Dummy");
        }

        Util.AttachTransform(base.gameObject, trAttach);

        if (caster == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
            this.anim_effect.Play("skill_type_install_appear_blue", 0, 0f);
        else
            this.anim_effect.Play("skill_type_install_appear_red", 0, 0f);

        GameObject skill_line_root = Util.FindChildRecursive(base.gameObject, "Skill_Line_Dummy");
        skill_line_root.SetActive(true);
    }
}
