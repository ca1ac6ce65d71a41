/*
 * Mounts a skill effect directly on a tile's transform and, when activated, plays the rule's
 * eft_script_finish for its effect index. Activate stores the callback before playing, and
 * CompleteEffectFinish runs it once and clears it. SetAttachEffect must run first, because
 * RunActivate looks the rule up by the efidx it stores.
 */
using DLL_DataTables.InGames;
using UnityEngine;

public class AttachEffect_Fortress_Aura : AttachEffect
{
    private Transform trAttach;
    private CompleteSubNotification dele_activate;

    public void SetAttachEffect(long _uid, long _tidx, int _efidx, long _efseqid, string _icon)
    {
        this.efidx = _efidx;

        TileController tileController = TileManager.Instance.GetTileController((int)_tidx);
        this.trAttach = tileController.transform;

        Util.AttachTransform(base.gameObject, this.trAttach);
    }

    public override void Activate(CompleteSubNotification _dele)
    {
        this.dele_activate = _dele;
        this.RunActivate();
    }

    private void RunActivate()
    {
        SkillEffectRuleDesc skillEffectRuleDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((SkillEffectRuleDesc p) => p.efidx == this.efidx);
        Util.ShowSkillEffect(skillEffectRuleDesc.eft_script_finish, base.gameObject.transform, 51, new DeleGenericNoParam(CompleteEffectFinish), true, false);
    }

    private void CompleteEffectFinish()
    {
        if (this.dele_activate != null)
        {
            Debug.Log("dele_activate");
            this.dele_activate();
            this.dele_activate = null;
        }
    }
}
