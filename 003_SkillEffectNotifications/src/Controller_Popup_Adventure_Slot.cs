/*
 * Drives one task slot in the adventure popup. SetSlot is the entry point: it finds the task's
 * table row by category (DAILY or RECORD) and current quest index, then fills the title and
 * description, button state, progress bar and reward icons. It then copies the task keys into
 * public fields and wires the reward button to the page's OnClickReward, with this slot as the
 * argument. When _taked is true the bar is animated instead of set: it drains from full to empty,
 * then fills to the new ratio, and a tween value of 1 or more can switch the button to claimable.
 * Awake must run before SetSlot.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

// achievement
public class Controller_Popup_Adventure_Slot : MonoBehaviour
{
    public GameObject goGold;
    public GameObject goGem;
    private GameObject goGoldDis;
    private GameObject goGemDis;
    private UIGrid grid;
    private UIGrid grid_dis;
    private UtilComponent comp;
    /// <summary>
    /// Copied from the task at the end of SetSlot so the page's click handler can tell which task
    /// this slot holds. Awake sets it to NONE.
    /// </summary>
    public DLL_Common.Adventure.AdventureCategory category;
    public int qidx;
    public long ridx;
    public byte done;
    public byte taked;
    private Animator anim;
    /// <summary>
    /// Target ratio saved by RefreshProgress for the second, filling tween started in
    /// OnCompleteRefreshEmpty.
    /// </summary>
    private float refreshValue;

    public void Awake()
    {
        comp = base.GetComponent<UtilComponent>();
        comp.InitComponent();
        category = DLL_Common.Adventure.AdventureCategory.NONE;
        // Cleared so a slot that SetSlot has not filled shows no text.
        comp.GetLabel("Label_Title").text = string.Empty;
        comp.GetLabel("Label_Description").text = string.Empty;
        anim = base.GetComponent<Animator>();
    }

    /// <summary>
    /// Example: _cur 3, _max 5 gives refreshValue 0.6. The bar tweens linearly from 1 to 0 over 0.3
    /// s, then OnCompleteRefreshEmpty tweens it from 0 to 0.6 over another 0.3 s.
    /// </summary>
    private void RefreshProgress(int _cur, int _max)
    {
        refreshValue = (float)_cur / (float)_max;
        comp.GetLabel("Label_Num_Cur").text = _cur + "/" + _max;
        var tween = DOVirtual.Float(1f, 0f, .3f, OnUpdateSliderRefresh).SetEase(Ease.Linear).OnComplete(OnCompleteRefreshEmpty);
    }

    private void OnUpdateSliderRefresh(float _value)
    {
        // Negative values are clamped to 0; there is no upper clamp.
        if (_value < 0) _value = 0;
        comp.GetSlider("ProgressBar_Cur_Adventure").value = _value;

        // During either tween, a value of 1 or more makes the button claimable, but only while
        // "completed" is inactive, so a taken task stays shown as completed.
        if (_value >= 1 && !comp.GetGameObject("completed").activeInHierarchy) SetButton(1, 0);
    }

    private void OnCompleteRefreshEmpty()
    {
        var tween = DOVirtual.Float(0f, refreshValue, .3f, OnUpdateSliderRefresh).SetEase(Ease.Linear);
    }

    private void SetProgress(int _cur, int _max)
    {
        // Float division, so 3 of 5 gives 0.6. With _cur 0 and _max 0 the ratio is NaN, which the
        // next check replaces with 0.
        comp.GetSlider("ProgressBar_Cur_Adventure").value = (float)_cur / (float)_max;

        if (_cur < 1) comp.GetSlider("ProgressBar_Cur_Adventure").value = 0;

        comp.GetLabel("Label_Num_Cur").text = _cur + "/" + _max;
    }

    /// <summary>
    /// First resets all four reward labels and objects. It then shows each reward kind that has an
    /// AdventureReward row whose idx equals _index, and finally re-lays the grid.
    /// </summary>
    private void SetReward(int _index)
    {
        // Layer 0 change clip, restarted each time the slot's rewards are rebuilt.
        anim.Play("achievement_slot_change", 0, 0f);

        comp.GetLabel("Label_Gold_Num").text = string.Empty;
        comp.GetLabel("Label_Gem_Num").text = string.Empty;
        comp.GetLabel("Label_Box_Name").text = string.Empty;
        comp.GetLabel("Label_Card_Num").text = string.Empty;

        comp.GetGameObject("Reward_Gold").SetActive(false);
        comp.GetGameObject("Reward_Gem").SetActive(false);
        comp.GetGameObject("Reward_Box").SetActive(false);
        comp.GetGameObject("Reward_Card").SetActive(false);

        List<DLL_DataTables.Adventure.AdventureReward> rewards = ConfigData.theAdventureDataTable.DT_AdventureReward.FindAll((DLL_DataTables.Adventure.AdventureReward p) =>
        {
            return p.idx == _index;
        });
        // FindAll returns an empty list when nothing matches, so the Count check is the case that
        // returns here, before the grid is repositioned.
        if (rewards == null)
        {
            return;
        }
        else if (rewards.Count < 1)
        {
            return;
        }
        else
        {
            foreach (DLL_DataTables.Adventure.AdventureReward reward in rewards)
            {
                if (reward.type == DLL_Common.Enums.RewardType.GOLD)
                {
                    comp.GetGameObject("Reward_Gold").SetActive(true);
                    // "N0" adds group separators and drops decimals, e.g. 12500 shows as "12,500"
                    // under an English culture.
                    comp.GetLabel("Label_Gold_Num").text = reward.v1.ToString("N0");
                }
                if (reward.type == DLL_Common.Enums.RewardType.GEM)
                {
                    comp.GetGameObject("Reward_Gem").SetActive(true);
                    comp.GetLabel("Label_Gem_Num").text = reward.v1.ToString("N0");
                }
                if (reward.type == DLL_Common.Enums.RewardType.TCBOX)
                {
                    DLL_DataTables.DropContainers.TCBoxPrimeInfo tcbox = ConfigData.theTCBoxDataTable.tcbox_list.Find((DLL_DataTables.DropContainers.TCBoxPrimeInfo p) =>
                    {
                        // For box rewards v1 is a tcbox_idx; for card rewards v1 is the card's
                        // cidx and v2 the count shown on the label.
                        return p.tcbox_idx == reward.v1;
                    });
                    comp.GetGameObject("Reward_Box").SetActive(true);
                    comp.GetSprite("Sprite_Box").spriteName = tcbox.icon;
                    comp.GetSprite("Sprite_Box01").spriteName = tcbox.icon;
                    comp.GetLabel("Label_Box_Name").text = Util.GetCaption(tcbox.name);
                }
                if (reward.type == DLL_Common.Enums.RewardType.CARD_CAPTAIN)
                {
                    DLL_DataTables.UserAssets.CaptainCardDesc card = ConfigData.theCaptainCardDataTable.card_list.Find((DLL_DataTables.UserAssets.CaptainCardDesc p) =>
                    {
                        return p.cidx == reward.v1;
                    });
                    comp.GetGameObject("Reward_Card").SetActive(true);
                    comp.GetLabel("Label_Card_Num").text = reward.v2.ToString("N0");
                    comp.GetSprite("Sprite_Character").atlas = LobbyGUIManager.Instance.atlas_cap;
                    comp.GetSprite("Sprite_Character").spriteName = card.icon;
                    // Captain rewards always use the Frame_Efic frame, and ship rewards
                    // Frame_Normal, whatever their grade.
                    comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Efic;
                }
                if (reward.type == DLL_Common.Enums.RewardType.CARD_SHIP)
                {
                    DLL_DataTables.UserAssets.ShipCardDesc card = ConfigData.theShipCardDataTable.card_list.Find((DLL_DataTables.UserAssets.ShipCardDesc p) =>
                    {
                        return p.cidx == reward.v1;
                    });
                    comp.GetGameObject("Reward_Card").SetActive(true);
                    comp.GetLabel("Label_Card_Num").text = reward.v2.ToString("N0");
                    comp.GetSprite("Sprite_Character").atlas = LobbyGUIManager.Instance.atlas_cap;
                    comp.GetSprite("Sprite_Character").spriteName = card.icon;
                    comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Normal;
                }
                if (reward.type == DLL_Common.Enums.RewardType.CARD_CREW)
                {
                    DLL_DataTables.UserAssets.CrewCardDesc card = ConfigData.theCrewCardDataTable.card_list.Find((DLL_DataTables.UserAssets.CrewCardDesc p) =>
                    {
                        return p.cidx == reward.v1;
                    });
                    comp.GetGameObject("Reward_Card").SetActive(true);
                    comp.GetLabel("Label_Card_Num").text = reward.v2.ToString("N0");
                    comp.GetSprite("Sprite_Character").atlas = LobbyGUIManager.Instance.atlas_crew;
                    comp.GetSprite("Sprite_Character").spriteName = card.icon;
                    // Same grade-to-frame mapping as elsewhere, but with an explicit default, so
                    // e.g. grade 0 gets Frame_Normal.
                    switch (card.grade)
                    {
                    case 1:
                            comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Normal;
                        break;
                    case 2:
                            comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Rare;
                        break;
                    case 3:
                            comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Efic;
                        break;
                    case 4:
                            comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Legend;
                        break;
                    default:
                            comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Normal;
                        break;
                    }
                }
            }
            // Reposition re-lays the grid after the Reward_* objects were toggled above.
            comp.GetGrid("Grid_Reward").Reposition();
            return;
        }
    }

    /// <summary>
    /// Examples: (x, 1) shows "completed"; (1, 0) shows "nor", enables the button and plays the
    /// reward clip; (0, 0) shows "dis". The button stays disabled in every case except "nor".
    /// </summary>
    public void SetButton(byte _done, byte _taked)
    {
        // Button clips run on animator layer 1, separate from the layer 0 slot change clip.
        anim.Play("achivement_reward_btn_idle", 1, 0f);

        comp.GetGameObject("nor").SetActive(false);
        comp.GetGameObject("dis").SetActive(false);
        comp.GetGameObject("completed").SetActive(false);
        comp.GetButton("Button_Reward").enabled = false;

        if (_taked > 0)
        {
            comp.GetGameObject("completed").SetActive(true);
        }
        else if (_done > 0 && _taked < 1)
        {
            anim.Play("achivement_reward_btn", 1, 0f);
            comp.GetButton("Button_Reward").enabled = true;
            comp.GetGameObject("nor").SetActive(true);
        }
        else
        {
            comp.GetGameObject("dis").SetActive(true);
        }
    }

    public void SetSlot(DLL_Common.Adventure.PerformAdventureTaskCli _task, PageController_Lobby_Popup_Adventure _adv, bool _taked = false)
    {
        // Both backgrounds are hidden first so that exactly one is re-enabled below for DAILY and
        // RECORD tasks.
        comp.GetGameObject("Sprite_slotBg_nor_Today").SetActive(false);
        comp.GetGameObject("Sprite_slotBg_nor").SetActive(false);
        DLL_DataTables.Adventure.AdventureCommon data = null;
        if (_task.category == DLL_Common.Adventure.AdventureCategory.DAILY)
        {
            data = ConfigData.theAdventureDataTable.DT_AdventureDaily.Find((DLL_DataTables.Adventure.AdventureDaily p) =>
            {
                return p.idx == _task.curqidx;
            });
            if (_task.slot == 1) // 일일 미션 슬롯 1번만
            {
                comp.GetGameObject("Sprite_slotBg_nor_Today").SetActive(true);
            }
            else
            {
                comp.GetGameObject("Sprite_slotBg_nor").SetActive(true);
            }
        }
        if (_task.category == DLL_Common.Adventure.AdventureCategory.RECORD)
        {
            data = ConfigData.theAdventureDataTable.DT_AdventureRecord.Find((DLL_DataTables.Adventure.AdventureRecord p) =>
            {
                return p.idx == _task.curqidx;
            });
            comp.GetGameObject("Sprite_slotBg_nor").SetActive(true);
        }

        // For other categories, or when no row matches curqidx, only the backgrounds change. The
        // labels, button, stored fields and click handler keep their earlier values.
        if (data == null) return;

        comp.GetLabel("Label_Title").text = Util.GetCaption(data.descTitle);
        // The descSub caption is used as a format string with data.times as {0}.
        comp.GetLabel("Label_Description").text = string.Format(Util.GetCaption(data.descSub), data.times);

        if (_taked)
        {
            // A task that is done but not yet taken starts as "dis" here, so the animated bar in
            // RefreshProgress can turn it claimable.
            if (_task.done > 0 && _task.taked < 1) SetButton(0, 0);
            else SetButton(_task.done, _task.taked);
        }
        else
        {
            SetButton(_task.done, _task.taked);
        }

        // _taked picks the animated refresh over the immediate bar set; both show the same
        // "cur/max" text.
        if (_taked) RefreshProgress(_task.prgCur, data.times);
        else SetProgress(_task.prgCur, data.times);

        SetReward(data.reward_idx);

        category = _task.category;
        qidx = _task.curqidx;
        ridx = _task.ridx;
        done = _task.done;
        taked = _task.taked;

        // The delegate names OnClickReward on the page object, and its first parameter is set to
        // this slot so the handler receives it.
        var ed = new EventDelegate(_adv, "OnClickReward");
        ed.parameters[0] = Util.MakeParameter(this, typeof(Controller_Popup_Adventure_Slot));

        var btn = comp.GetButton("Button_Reward");
        // Cleared before adding so a reused slot does not also fire delegates from earlier SetSlot
        // calls.
        btn.onClick.Clear();
        btn.onClick.Add(ed);
    }
}
