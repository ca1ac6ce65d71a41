/*
 * Shows a trap icon on a tile's Building_Skill_Trap mount, coloured blue when the caster's uid
 * matches the local account and red otherwise. Both setup methods hide that side's captain and
 * feed the tile's level to the animator, and CompleteAttach shows the captain again. Level change
 * callbacks for the same tile hold the idle clip and then play the appear clip for the new level.
 * OwnerChange recolours the icon without touching the captain.
 */
using DLL_DataTables.InGames;
using UnityEngine;

public class AttachTrap_Shark : AttachEffect
{
    private Animator anim;
    private UISprite uiTrap1;
    private UISprite uiTrap2;
    private GameObject goBlue;
    private GameObject goRed;

    private CompleteSubNotification dele_attach;

    private void Awake()
    {
        this.anim = base.GetComponentInChildren<Animator>();
        GameObject go_trap = Util.FindChildRecursive(base.gameObject, "trap");
        // Each icon sprite is the first child of its named node under trap, so the prefab needs
        // that layout.
        this.uiTrap1 = Util.FindChildRecursive(go_trap, "Building_Skill_Trap").transform.GetChild(0).GetComponent<UISprite>();
        this.uiTrap2 = Util.FindChildRecursive(go_trap, "Ani_Building_Skill_Trap").transform.GetChild(0).GetComponent<UISprite>();
        this.goBlue = Util.FindChildRecursive(go_trap, "Sprite_SkillBg_color_Blue");
        this.goRed = Util.FindChildRecursive(go_trap, "Sprite_SkillBg_color_Red");
    }

    public void SetAttachEffectTrap(long _uid, int _tidx, int _efidx, string _icon)
    {
        this.caster = _uid;
        this.target = _tidx;
        this.efidx = _efidx;
        this.uiTrap1.spriteName = _icon;
        this.uiTrap2.spriteName = _icon;

        TileController tileController = TileManager.Instance.GetTileController(_tidx);
        Transform root = tileController.transform;
        Transform trAttach = Util.FindChildRecursive(root, "Building_Skill_Trap");
        Util.AttachTransform(base.gameObject, trAttach);

        // Level is 0 when the tile has no bc, and the animator's level parameter receives it
        // before the setup clip starts.
        int level = 0;
        if (tileController.bc != null)
            level = tileController.bc.level;

        this.anim.SetInteger("level", level);
        // Normalized time 0 plays the setup clip from its start.
        this.anim.Play("skill_trap_setup", 0, 0.0f);


        if (caster == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            GameGUIManager.Instance.HideCaptainMe();

            this.goBlue.SetActive(true);
            this.goRed.SetActive(false);
        }
        else
        {
            GameGUIManager.Instance.HideCaptainYou();

            this.goBlue.SetActive(false);
            this.goRed.SetActive(true);
        }
    }


    public void SetAttachEffectTrap_Reconnect(long _uid, int _tidx, int _efidx)
    {
        this.caster = _uid;
        this.target = _tidx;
        this.efidx = _efidx;

        // On reconnect the icon comes from the rule's eft_script_sub rather than a passed name, so
        // the rule for _efidx has to exist.
        SkillEffectRuleDesc skillEffectRuleDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((SkillEffectRuleDesc p) => p.efidx == _efidx);

        this.uiTrap1.spriteName = skillEffectRuleDesc.eft_script_sub;
        this.uiTrap2.spriteName = skillEffectRuleDesc.eft_script_sub;

        TileController tileController = TileManager.Instance.GetTileController(_tidx);
        Transform root = tileController.transform;
        Transform trAttach = Util.FindChildRecursive(root, "Building_Skill_Trap");
        Util.AttachTransform(base.gameObject, trAttach);

        int level = 0;
        if (tileController.bc != null)
            level = tileController.bc.level;

        this.anim.SetInteger("level", level);
        // Normalized time 1 jumps to the end of the setup clip, so a restored trap appears already
        // set up.
        this.anim.Play("skill_trap_setup", 0, 1.0f);


        if (caster == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            GameGUIManager.Instance.HideCaptainMe();

            this.goBlue.SetActive(true);
            this.goRed.SetActive(false);
        }
        else
        {
            GameGUIManager.Instance.HideCaptainYou();

            this.goBlue.SetActive(false);
            this.goRed.SetActive(true);
        }
    }

    private void SEND_Tile_Level_Change_Start(int _tidx)
    {
        if (this.target != _tidx)
            return;

        this.anim.Play("skill_trap_idle", 0, 0.0f);
    }

    private void SEND_Tile_Level_Change_End(int _tidx)
    {
        if (this.target != _tidx)
            return;

        TileController tileController = TileManager.Instance.GetTileController(_tidx);

        int level = 0;
        if (tileController.bc != null)
            level = tileController.bc.level;

        // {0:00} pads to two digits, so level 3 gives skill_trap_icon_appear_03.
        string ani = string.Format("skill_trap_icon_appear_{0:00}", level); 
        this.anim.Play(ani, 0, 0.0f);
    }

    /// <summary>
    /// Undoes the captain hide from setup, choosing the side by the current caster.
    /// </summary>
    public override void CompleteAttach()
    {
        if (caster == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            GameGUIManager.Instance.ShowCaptainMe();
        }
        else
        {
            GameGUIManager.Instance.ShowCaptainYou();
        }
    }

    /// <summary>
    /// Only the new owner matters: the colour flips to match it, and the captain stays as it is.
    /// </summary>
    public override void OwnerChange(long _preowner, long _nowowner)
    {
        this.caster = _nowowner;

        if (caster == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            this.goBlue.SetActive(true);
            this.goRed.SetActive(false);
        }
        else
        {
            this.goBlue.SetActive(false);
            this.goRed.SetActive(true);
        }
    }
}
