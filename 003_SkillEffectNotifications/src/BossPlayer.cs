/*
 * Drives the boss figure on the middle tile: its death animation, and a speech bubble with a
 * caption and a voice sound chosen by GameGUIManager's boss_id. SetBoss must run first, to find
 * the animators, labels and medal effect and to reset the dead flag. BossKill and BossTalk each
 * store a callback, which OnCompleteBossKill and OnCompleteBossTalk run once and clear. A talk
 * after BossKill uses the second bubble clip.
 */
using DLL_Common;
using DLL_DataTables.Clients;
using System.Collections.Generic;
using UnityEngine;

public class BossPlayer : MonoBehaviour
{
    private Animator anim_boss;
    private Animator anim_talk;
    private UILabel lbComment;
    private UILabel lbComment_Die;

    /// <summary>
    /// Set by BossKill and cleared by SetBoss; BossTalk picks its bubble clip by it.
    /// </summary>
    private bool isBossDie;
    private GameObject goFxAttackMedal;

    private DeleGenericNoParam deleCompleteBossDie;
    private DeleGenericNoParam deleCompleteBossTalk;

    public void SetBoss()
    {
        this.isBossDie = false;

        Transform trBoss = TileManager.Instance.GetTileController(TileManager.Instance.GetMiddleSeq()).transform;
        this.anim_boss = Util.FindChildRecursive(trBoss, "Boss").GetComponent<Animator>();
        this.anim_talk = Util.FindChildRecursive(trBoss, "Speechbubble_position").GetComponent<Animator>();

        // Child 0 and child 1 of the bubble each hold a Label_Description, and BossTalk writes the
        // same text to both.
        this.lbComment = Util.FindChildRecursive(this.anim_talk.transform.GetChild(0), "Label_Description").GetComponent<UILabel>();
        this.lbComment_Die = Util.FindChildRecursive(this.anim_talk.transform.GetChild(1), "Label_Description").GetComponent<UILabel>();

        this.goFxAttackMedal = Util.FindChildRecursive(trBoss, "FX_boss_medal_01").gameObject;
    }

    public void BossKill(DeleGenericNoParam _dele)
    {
        this.isBossDie = true;
        this.deleCompleteBossDie = _dele;

        anim_boss.Play("die", 0, 0.0f);

        // Ids 1 to 6 each have their own sound; any other id falls back to the id 1 sound.
        switch (GameGUIManager.Instance.boss_id)
        {
            case 1:
                SoundManager.Instance.PlayEffect_ID("EF_1046", false, false);
                break;
            case 2:
                SoundManager.Instance.PlayEffect_ID("EF_1047", false, false);
                break;
            case 3:
                SoundManager.Instance.PlayEffect_ID("EF_1048", false, false);
                break;
            case 4:
                SoundManager.Instance.PlayEffect_ID("EF_1049", false, false);
                break;
            case 5:
                SoundManager.Instance.PlayEffect_ID("EF_1050", false, false);
                break;
            case 6:
                SoundManager.Instance.PlayEffect_ID("EF_1099", false, false);
                break;
            default:
                SoundManager.Instance.PlayEffect_ID("EF_1046", false, false);
                break;
        }
    }

    /// <summary>
    /// Runs the kill callback at most once; a second call finds it null.
    /// </summary>
    private void OnCompleteBossKill()
    {
        if (this.deleCompleteBossDie != null)
        {
            this.deleCompleteBossDie();
            this.deleCompleteBossDie = null;
        }
    }

    /// <summary>
    /// A non-empty _comment is shown as is, with no sound. An empty or omitted one pulls a random
    /// caption for the boss and plays that boss's voice.
    /// </summary>
    public void BossTalk(DeleGenericNoParam _dele, string _comment = "")
    {
        this.deleCompleteBossTalk = _dele;

        if (this.isBossDie)
        {
            anim_talk.Play("boss_speechbubble_02", 0, 0.0f);
        }
        else
        {
            anim_talk.Play("boss_speechbubble_01", 0, 0.0f);
        }
        
        if (string.IsNullOrEmpty(_comment) == false)
        {
            lbComment.text = _comment;
            lbComment_Die.text = _comment;
        }
        else
        {
            // Talking
            List<BossCaptionDesc> captions = ConfigData.theCaptionScriptDataTable.ingame_boss_script.FindAll((BossCaptionDesc p) => p.bbgrade == GameGUIManager.Instance.boss_id);
            // The int overload of Random.Range excludes its upper bound, so with 3 matching
            // captions the index is 0, 1 or 2; at least one caption must match boss_id.
            int index = Random.Range(0, captions.Count);
            lbComment.text = Util.GetCaption(captions[index].caption);
            lbComment_Die.text = Util.GetCaption(captions[index].caption);            

            // Same fallback as BossKill: ids outside 1 to 6 use the id 1 sound.
            switch (GameGUIManager.Instance.boss_id)
            {
                case 1:
                    SoundManager.Instance.PlayEffect_ID("EF_1051", false, true);
                    break;
                case 2:
                    SoundManager.Instance.PlayEffect_ID("EF_1052", false, true);
                    break;
                case 3:
                    SoundManager.Instance.PlayEffect_ID("EF_1053", false, true);
                    break;
                case 4:
                    SoundManager.Instance.PlayEffect_ID("EF_1054", false, true);
                    break;
                case 5:
                    SoundManager.Instance.PlayEffect_ID("EF_1055", false, true);
                    break;
                case 6:
                    SoundManager.Instance.PlayEffect_ID("EF_1098", false, true);
                    break;
                default:
                    SoundManager.Instance.PlayEffect_ID("EF_1051", false, true);
                    break;
            }
        }
    }

    /// <summary>
    /// Same once-only rule, applied to the talk callback.
    /// </summary>
    private void OnCompleteBossTalk()
    {
        if (this.deleCompleteBossTalk != null)
        {
            this.deleCompleteBossTalk();
            this.deleCompleteBossTalk = null;
        }
    }

    /// <summary>
    /// Activates the medal effect found by SetBoss, so SetBoss must have run first.
    /// </summary>
    public void BossMedalGet_Attack()
    {
        this.goFxAttackMedal.SetActive(true);
    }
}
