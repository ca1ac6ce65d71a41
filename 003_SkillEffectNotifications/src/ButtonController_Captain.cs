/*
 * Builds a captain skill button. Init reads the card and its level stats, collects the skill
 * effects and description text, and draws a charge gauge with one divider between each pair of
 * charge steps. The cooldown overrides move the yellow bar and play a sound once it is full. Using
 * the card sends its sid to InGameManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DLL_DataTables.UserAssets;
using DLL_Common.UserAssets;

public class ButtonController_Captain : ButtonController
{
    private UISlider progress_y;
    private UISlider progress_v;

    public override void Init(int _snum, DeckData.CardSlot _slot)
    {
        progress_y = Util.FindChildRecursive(this.gameObject, "Progress Bar_yellow").GetComponent<UISlider>();
        progress_v = Util.FindChildRecursive(this.gameObject, "Progress Bar_violet").GetComponent<UISlider>();
        base.Init(_snum, _slot);
        CaptainCardDesc cap = ConfigData.theCaptainCardDataTable.card_list.Find(p => p.cidx == _slot.card_idx);
        CaptainCardLevelStatDesc cap_lvl = ConfigData.theCaptainCardDataTable.card_lvlist.Find(p => p.cidx == _slot.card_idx && p.clv == _slot.card_lv);
        // Skills come from the level stat row's as_id, so the description and range follow the
        // card's level.
        skills = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll(p => p.sid == cap_lvl.as_id);

        Util.FindChildRecursive(this.gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = cap.icon;

        //스킬설명 표시.
        Util.sb.Remove(0, Util.sb.Length);
        // The shared Util.sb is cleared first; each effect's caption is formatted with ev1 to ev5
        // and appended with no separator.
        foreach (CardSkillEffectDesc item in skills)
        {
            Util.sb.Append (string.Format(Util.GetCaption(item.c_ingame_skill_desc), item.ev1, item.ev2, item.ev3, item.ev4, item.ev5));
        }
        string title = Util.GetCaption(cap.c_skill_name) + string.Format("(Lv{0})", _slot.card_lv);
        string desc = Util.sb.ToString();
        skillDesc = desc;

        //게이지 그리기
        Transform container = Util.FindChildRecursive(progress_y.transform, "Sprite_gageBg");
        float interval ;

        // Dividers split an 80-unit gauge into as_chargup parts; with as_chargup 4, the interval
        // is 20 and the lines sit at x -18, 2 and 22.
        interval = 80f / cap_lvl.as_chargup;
        for (int i = 1; i < cap_lvl.as_chargup; i++)
        {
            GameObject obj = ObjectLoader.Instance.MakeGO("GAGE_LINE");
            obj.transform.parent = container;
            obj.transform.localScale = Vector3.one;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localPosition = new Vector3(-40f + (interval * i) + 2f, 0f, 0f);
            obj.SetActive(false);
            obj.SetActive(true);
        }

        // cool_max matches the gauge steps, so CheckSkill needs as_chargup charges before the
        // skill counts as usable.
        cool_max = cap_lvl.as_chargup;


        progress_y.value = 0;
        progress_v.value = 0f;

        SetIconSkill(_slot.card_idx);
    }

    public override void UseCard()
    {
        // Sends the server skill id, not cidx.
        InGameManager.Instance.UsingSkill_Captain (this.sid);
    }
    /// <summary>
    /// The tile is ignored; a targeted captain skill is sent the same way as a direct use.
    /// </summary>
    public override void UseTarget(int _seq)
    {
        this.UseCard();
    }
    /// <summary>
    /// Left empty, so a captain button never enters the used state or opens the skill page through
    /// Set_Use.
    /// </summary>
    public override void Set_Use(DelegateClose _dele = null)
    {
    }
    /// <summary>
    /// The bar shows cur/max; with max 5 and cur 2 it reads 0.4. The sound plays on every call
    /// where cur has reached max.
    /// </summary>
    public override void Set_CoolTurn(int _cur, int _max)
    {
        cool_cur = _cur;
        cool_max = _max;
        progress_y.value = (float)cool_cur / (float)cool_max ;
        if (_cur == 0)
        {
            progress_y.value = 0;
        }
        if (cool_cur >= cool_max) {
            SoundManager.Instance.PlayEffect_ID("EF_36", false, false);
        }

    }
    /// <summary>
    /// Same as the two-argument form, but it keeps the current cool_max.
    /// </summary>
    public override void Set_CoolTurn(int _cur)
    {
        cool_cur = _cur;
        progress_y.value = (float)_cur/(float)cool_max;
        if (_cur == 0)
        {
            progress_y.value = 0;
        }
        if (cool_cur >= cool_max) {
            SoundManager.Instance.PlayEffect_ID("EF_36", false, false);
        }
    }
    public override void Set_CoolTurnMax()
    {
        cool_cur = cool_max;
        progress_y.value = 1f;
        SoundManager.Instance.PlayEffect_ID("EF_36", false, false);
    }
    /// <summary>
    /// -1 keeps cool_cur below any non-negative cool_max, so CheckSkill fails until the charge is
    /// raised again.
    /// </summary>
    public override void Set_CoolTurnInit()
    {
        cool_cur = -1;
        progress_y.value = 0;
    }
}
