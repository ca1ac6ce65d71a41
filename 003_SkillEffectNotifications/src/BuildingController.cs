/*
 * Drives the visuals of one building on a board tile. Init loads a tile prefab chosen by attack
 * type and caches its Animator and four labels, so it must run before every other member except
 * Bound. The SetBuild* methods record level, power, owner and tile index, then start a build,
 * upgrade or color-change animation through a BuildPlay coroutine. That coroutine brackets the
 * animation with InGameManager.ChangeTileLevelStart/End, hides a captain until layer 0 finishes,
 * then updates the building count and runs the callback. SetBreakBuild starts a destroy animation
 * and keeps its callback until CompleteDestroyBuild is called.
 */
using UnityEngine;
using System.Collections;
using DLL_Common;
using DLL_Common.Protocol;
using GameRoom = DLL_Common.Protocol.GameRoom;

public class BuildingController : MonoBehaviour {

    /// <summary>
    /// Animator of the loaded tile: the Play calls use layer 0 for build, upgrade, change and
    /// destroy, layer 1 for rebound, layer 2 for energy up/down and layer 3 for hit shake.
    /// </summary>
    private Animator anim;
    /// <summary>
    /// Shows the previous power; it is always copied from lbAtt just before lbAtt changes.
    /// </summary>
    private UILabel lbPreAtt;
    private UILabel lbAtt;
    /// <summary>
    /// lbPowerUp and lbPowerDown show the size of a power change; AttributeChangeValue leaves
    /// exactly one of them non-empty.
    /// </summary>
    private UILabel lbPowerUp;
    private UILabel lbPowerDown;

    /// <summary>
    /// 0 means no building, 1 built, 2 upgraded; destroy and color-change animations are chosen
    /// only for 1 and 2.
    /// </summary>
    public int    level;
    /// <summary>
    /// Tile index handed to ChangeTileLevelStart/End; SetBreakBuild does not reset it, so
    /// CompleteDestroyBuild still reaches the same tile.
    /// </summary>
    public int    seq;
    /// <summary>
    /// Account uid compared with the local account uid to choose own or opponent colors; 0 after a
    /// break or clear.
    /// </summary>
    public long   owner;
    public int    power;
    /// <summary>
    /// Target power of the pending attribute change, applied in ShowSkillEffectStart.
    /// </summary>
    public int    chgPower;

    /// <summary>
    /// Color given to lbAtt after an attribute change: white, green or red depending on which
    /// setter ran.
    /// </summary>
    Color colorAtt = Color.white;

    /// <summary>
    /// Set by SetBreakBuild, run once and cleared by CompleteDestroyBuild.
    /// </summary>
    private CompleteSubNotification deleBreakBuild;

    public void Init(ATT_TYPE _type)
    {
        level = 0;
        // Starts with the attack prefab, so a type matching none of the three branches still loads
        // the attack tile.
        string tileName = "UI/Ingame/Unit/Building/TileBuilding_atack00";
        if (_type == ATT_TYPE.attack)
        {
            tileName = "UI/Ingame/Unit/Building/TileBuilding_atack00";
        }
        else if (_type == ATT_TYPE.heal)
        {
            tileName = "UI/Ingame/Unit/Building/TileBuilding_heal00";
        }
        else if (_type == ATT_TYPE.attack_heal)
        {
            tileName = "UI/Ingame/Unit/Building/TileBuilding_atackheal00";
        }
        GameObject tile = ObjectLoader.Instance.MakeGO(tileName);
        // The tile goes under this object's first child, so the building object needs at least one
        // child.
        Util.AttachTransform(tile, this.transform.GetChild(0));

        anim = tile.GetComponentInChildren<Animator>();
        // Labels are looked up by name and used at once, so the prefab must contain each of the
        // four names.
        lbPreAtt  = (Util.FindChildRecursive(tile, "LabelPrevDef").GetComponent<UILabel>());
        lbAtt     = (Util.FindChildRecursive(tile, "LabelDef")    .GetComponent<UILabel>());
        lbPowerUp = (Util.FindChildRecursive(tile, "LabelDef_up") .GetComponent<UILabel>());
        lbPowerDown=(Util.FindChildRecursive(tile, "LabelDef_down").GetComponent<UILabel>());

        ParticleSystem[] lsPart = tile.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem ps in lsPart)
        {
            // Inactive particle systems are included (true), so effects enabled later also draw at
            // sorting order 31.
            ps.GetComponent<Renderer>().sortingOrder = 31;
        }
    }

    /// <summary>
    /// Restores a level-1 building at once: BuildPlay_Reconnect jumps to the last frame, with no
    /// sound, captain hiding, tile-level bracket or callback.
    /// </summary>
    public void SetBuildLevel1_Reconnect(long _owner, int _power,int _tile)
    {
        power = _power;
        lbAtt.text = _power.ToString();
        lbAtt.color = Color.white;
        level = 1;
        seq = _tile;
        owner = _owner;

        string anim = string.Empty;

        // Own buildings use red when red_my_color is set, otherwise blue; opponents get the other
        // color. Example: red_my_color true, owner is local, gives "red_build"; any other owner
        // gives "blue_build".
        if (_owner == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            if (GameGUIManager.Instance.red_my_color)
            {
                anim = "red_build";
            }
            else
            {
                anim = "blue_build";
            }
            BuildPlay_Reconnect(anim, true);
        }
        else
        {
            if (GameGUIManager.Instance.red_my_color)
            {
                anim = "blue_build";
            }
            else
            {
                anim = "red_build";
            }
            BuildPlay_Reconnect(anim, false);
        }
    }


    /// <summary>
    /// Same as the level-1 restore, but with the upgrade animations and level 2.
    /// </summary>
    public void SetBuildLevel2_Reconnect(long _owner,int _power,int _tile)
    {
        power = _power;
        lbAtt.text = _power.ToString();
        lbAtt.color = Color.white;
        level = 2;
        seq = _tile;
        owner = _owner;

        string anim = string.Empty;

        if (_owner == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            if (GameGUIManager.Instance.red_my_color)
            {
                anim = "red_upgrade";
            }
            else
            {
                anim = "blue_upgrade";
            }
            BuildPlay_Reconnect(anim, true);
        }
        else
        {
            if (GameGUIManager.Instance.red_my_color)
            {
                anim = "blue_upgrade";
            }
            else
            {
                anim = "red_upgrade";
            }
            BuildPlay_Reconnect(anim, false);
        }
    }

    /// <summary>
    /// Power comes from the tile's att1 at whereTileIdx, not from the notice; this overload passes
    /// a DeleGenericNoParam callback to the matching BuildPlay.
    /// </summary>
    public void SetBuildLevel1( GameRoom.Notice_ReplyFortressBuildAsk_Build _notice, DeleGenericNoParam _dele )
    {
        TileController tileController = TileManager.Instance.GetTileController(_notice.whereTileIdx);
        power = tileController.att1;
        lbAtt.text = tileController.att1.ToString();
        lbAtt.color = Color.white;
        level = 1;
        seq = _notice.whereTileIdx;
        owner = _notice.who;
        string anim = string.Empty;

        if (_notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            if (GameGUIManager.Instance.red_my_color)
            {
                anim = "red_build";
            }
            else
            {
                anim = "blue_build";
            }
            StartCoroutine(BuildPlay(anim, true, _dele));
        }
        else
        {
            if (GameGUIManager.Instance.red_my_color)
            {
                anim = "blue_build";
            }
            else
            {
                anim = "red_build";
            }
            StartCoroutine(BuildPlay(anim, false, _dele));
        }
        SoundManager.Instance.PlayEffect_ID("EF_19");
    }

    /// <summary>
    /// Same as the notice overload, with owner and tile given directly and a
    /// CompleteSubNotification callback.
    /// </summary>
    public void SetBuildLevel1(long _owner, int _fort, CompleteSubNotification _dele)
    {
        TileController tileController = TileManager.Instance.GetTileController(_fort);
        power = tileController.att1;
        lbAtt.text = tileController.att1.ToString();
        lbAtt.color = Color.white;
        level = 1;
        seq = _fort;
        owner = _owner;
        string anim = string.Empty;

        if (_owner == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            if (GameGUIManager.Instance.red_my_color)
            {
                anim = "red_build";
            }
            else
            {
                anim = "blue_build";
            }
            StartCoroutine(BuildPlay(anim, true, _dele));
        }
        else
        {
            if (GameGUIManager.Instance.red_my_color)
            {
                anim = "blue_build";
            }
            else
            {
                anim = "red_build";
            }
            StartCoroutine(BuildPlay(anim, false, _dele));
        }
        SoundManager.Instance.PlayEffect_ID("EF_19");
    }

    /// <summary>
    /// Sets neither seq nor owner, so BuildPlay brackets whatever tile seq already holds. _red true
    /// plays "blue_build" and passes true as _my, which hides the local captain.
    /// </summary>
    public void SetBuildLevel1(bool _red,int _att,CompleteSubNotification _dele)
    {
        power = _att;

        lbAtt.text = _att.ToString();
        lbAtt.color = Color.white;
        level = 1;

        if (_red)
        {
            StartCoroutine(BuildPlay("blue_build", _red, _dele));
        }
        else
        {
            StartCoroutine(BuildPlay("red_build", _red, _dele));
        }

        SoundManager.Instance.PlayEffect_ID("EF_19");
    }

    public void SetBuildLevel2(GameRoom.Notice_ReplyFortressBuildAsk_Build _notice, DeleGenericNoParam _dele )
    {
        TileController tileController = TileManager.Instance.GetTileController(_notice.whereTileIdx);
        power = tileController.att2;
        // Copies the level-1 text to lbPreAtt before lbAtt is overwritten with att2.
        lbPreAtt.text = lbAtt.text.ToString();
        lbAtt.text = tileController.att2.ToString();
        lbAtt.color = Color.white;
        level = 2;
        seq = _notice.whereTileIdx;
        owner = _notice.who;
        string anim = string.Empty;

        if (_notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            if (GameGUIManager.Instance.red_my_color)
            {
                anim = "red_upgrade";
            }
            else
            {
                anim = "blue_upgrade";
            }
            StartCoroutine(BuildPlay(anim, true, _dele));
        }
        else
        {
            if (GameGUIManager.Instance.red_my_color)
            {
                anim = "blue_upgrade";
            }
            else
            {
                anim = "red_upgrade";
            }
            StartCoroutine(BuildPlay(anim, false, _dele));
        }
        SoundManager.Instance.PlayEffect_ID("EF_20");
    }

    /// <summary>
    /// Like the bool level-1 overload, seq and owner stay unchanged; _my true plays "blue_upgrade".
    /// </summary>
    public void SetBuildLevel2(bool _my,int _att,CompleteSubNotification _dele)
    {
        power = _att;

        lbPreAtt.text = lbAtt.text.ToString();
        lbAtt.text = _att.ToString();
        lbAtt.color = Color.white;
        level = 2;

        if (_my)
        {
            StartCoroutine(BuildPlay("blue_upgrade", _my, _dele));
        }
        else
        {
            StartCoroutine(BuildPlay("red_upgrade", _my, _dele));
        }

        SoundManager.Instance.PlayEffect_ID("EF_20");
    }

    /// <summary>
    /// The animation is chosen from owner and level before both are reset, so this order must stay.
    /// Destroy names use blue for own and red for others, whatever red_my_color says.
    /// </summary>
    public void SetBreakBuild(CompleteSubNotification _dele = null)
    {
        deleBreakBuild = _dele;
        string anim = string.Empty;
        bool my = owner == MyUserData.instance.srvData.accPrimeIf.uid;
        if (my)
        {
            if (level == 1)
            {
                anim = "build_01_blue_destroy";
            }
            if (level == 2)
            {
                anim = "build_02_blue_destroy";
            }
        }
        else
        {
            if (level == 1)
            {
                anim = "build_01_red_destroy";
            }
            if (level == 2)
            {
                anim = "build_02_red_destroy";
            }
        }
        power = 0;
        level = 0;
        owner = 0;
        // Opens the tile-level change; the matching ChangeTileLevelEnd comes from
        // CompleteDestroyBuild.
        InGameManager.Instance.ChangeTileLevelStart(seq);
        this.anim.Play(anim, 0, 0f);

        SoundManager.Instance.PlayEffect_ID("EF_23");
    }

    /// <summary>
    /// Same choice of destroy animation as SetBreakBuild, but it plays at normalized time 1 to show
    /// the end pose at once, with no tile-level bracket, callback or sound.
    /// </summary>
    public void SetClearBuild()
    {
        string anim = string.Empty;
        bool my = owner == MyUserData.instance.srvData.accPrimeIf.uid;
        if (my)
        {
            if (level == 1)
            {
                anim = "build_01_blue_destroy";
            }
            if (level == 2)
            {
                anim = "build_02_blue_destroy";
            }
        }
        else
        {
            if (level == 1)
            {
                anim = "build_01_red_destroy";
            }
            if (level == 2)
            {
                anim = "build_02_red_destroy";
            }
        }
        power = 0;
        level = 0;
        owner = 0;
        this.anim.Play(anim, 0, 1f);
    }

    public void CompleteDestroyBuild()
    {
        GameGUIManager.Instance.UpdateBuildingCount();
        InGameManager.Instance.ChangeTileLevelEnd(seq);

        // Cleared after the call so a second CompleteDestroyBuild does not run the callback again.
        if (deleBreakBuild != null)
        {
            deleBreakBuild();
            deleBreakBuild = null;
        }
    }

    /// <summary>
    /// owner is set first, so the color check uses the new owner. Only levels 1 and 2 start a
    /// coroutine; at level 0 the sound still plays but _dele is never invoked.
    /// </summary>
    public void SetBuildColorChange(long _uid, CompleteSubNotification _dele = null)
    {
        string anim = string.Empty;
        owner = _uid;
        if (level == 1)
        {
            if (owner == MyUserData.instance.srvData.accPrimeIf.uid)
            {
                if (GameGUIManager.Instance.red_my_color)
                {
                    anim = "red_change1";
                }
                else
                {
                    anim = "blue_change1";
                }
                StartCoroutine(BuildPlay(anim, true, _dele));
            }
            else
            {
                if (GameGUIManager.Instance.red_my_color)
                {
                    anim = "blue_change1";
                }
                else
                {
                    anim = "red_change1";
                }
                StartCoroutine(BuildPlay(anim, false, _dele));
            }
        }
        if (level == 2)
        {
            if (owner == MyUserData.instance.srvData.accPrimeIf.uid)
            {
                if (GameGUIManager.Instance.red_my_color)
                {
                    anim = "red_change2";
                }
                else
                {
                    anim = "blue_change2";
                }
                StartCoroutine(BuildPlay(anim, true, _dele));
            }
            else
            {
                if (GameGUIManager.Instance.red_my_color)
                {
                    anim = "blue_change2";
                }
                else
                {
                    anim = "red_change2";
                }
                StartCoroutine(BuildPlay(anim, false, _dele));
            }
        }
        SoundManager.Instance.PlayEffect_ID("EF_23");
    }

    /// <summary>
    /// SetAttributeWhite, SetAttributeUp and SetAttributeDown differ only in the label color. An
    /// unchanged value returns early, with no label or animation change.
    /// </summary>
    public void SetAttributeWhite(bool _red,int _att)
    {

        if (power == _att) return;
        colorAtt = Color.white;

        chgPower = _att;
        ShowSkillEffectStart();
    }
    public void SetAttributeUp(bool _red, int _att)
    {

        if (power == _att) return;
        colorAtt = Color.green;

        chgPower = _att;
        ShowSkillEffectStart();
    }
    public void SetAttributeDown(bool _red,int _att)
    {
        if (power == _att) return;
        colorAtt = Color.red;

        chgPower = _att;
        ShowSkillEffectStart();
    }

    /// <summary>
    /// AttributeChangeValue must run before power is overwritten because it measures against the
    /// old value. Example: power 5, chgPower 8 shows "3" on the up label and plays energy_up; then
    /// lbPreAtt shows "5" and lbAtt shows "8".
    /// </summary>
    void ShowSkillEffectStart()
    {
        AttributeChangeValue(chgPower);
        power = chgPower;
        lbPreAtt.text = lbAtt.text.ToString();
        lbAtt.text = power.ToString();
        lbAtt.color = colorAtt;
        

    }

    void AttributeChangeValue(int _att)
    {
        // The else branch would also take equal values, but every caller returns early when the
        // values are equal.
        if (_att > power)
        {
            lbPowerUp.text = Mathf.Abs(_att - power).ToString();
            lbPowerDown.text = string.Empty;

            anim.Play("energy_up", 2, 0);
        }
        else
        {
            lbPowerUp.text = string.Empty;
            lbPowerDown.text = Mathf.Abs(_att - power).ToString();

            anim.Play("energy_down", 2, 0);
            anim.Play("hit_shake", 3, 0);
        }
    }


    /// <summary>
    /// Play takes effect on a later frame, so the first loop waits until layer 0 reports the new
    /// state. Without it, the second loop could read normalizedTime from the previous state. The
    /// second loop waits until the state has played once through.
    /// </summary>
    IEnumerator BuildPlay(string _anim, bool _my, DeleGenericNoParam _dele = null)
    {
        anim.Play(_anim, 0, 0);
        anim.speed = 1;
        if (_my)
        {
            GameGUIManager.Instance.HideCaptainMe();
        }
        else
        {
            GameGUIManager.Instance.HideCaptainYou();
        }
        InGameManager.Instance.ChangeTileLevelStart(seq);
        while (!anim.GetCurrentAnimatorStateInfo(0).IsName(_anim))
        {
            yield return null;
        }
        while (anim.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1f)
        {
            yield return null;
        }
        if (_my)
        {
            GameGUIManager.Instance.ShowCaptainMe();
        }
        else
        {
            GameGUIManager.Instance.ShowCaptainYou();
        }
        InGameManager.Instance.ChangeTileLevelEnd(seq);


        GameGUIManager.Instance.UpdateBuildingCount();
        if (_dele != null)
        {
            _dele();
        }
    }

    /// <summary>
    /// Same steps as the DeleGenericNoParam overload; calls that pass a CompleteSubNotification
    /// bind here.
    /// </summary>
    IEnumerator BuildPlay(string _anim, bool _my, CompleteSubNotification _dele)
    {
        anim.Play(_anim, 0, 0);
        anim.speed = 1;
        if (_my)
        {
            GameGUIManager.Instance.HideCaptainMe();
        }
        else
        {
            GameGUIManager.Instance.HideCaptainYou();
        }
        InGameManager.Instance.ChangeTileLevelStart(seq);
        while (!anim.GetCurrentAnimatorStateInfo(0).IsName(_anim))
        {
            yield return null;
        }
        while (anim.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1f)
        {
            yield return null;
        }
        if (_my)
        {
            GameGUIManager.Instance.ShowCaptainMe();
        }
        else
        {
            GameGUIManager.Instance.ShowCaptainYou();
        }
        InGameManager.Instance.ChangeTileLevelEnd(seq);

        GameGUIManager.Instance.UpdateBuildingCount();
        if (_dele != null)
        {
            _dele();
        }
    }

    /// <summary>
    /// Starts at the given layer and time, but both wait loops still watch layer 0, and the
    /// callback receives _my.
    /// </summary>
    IEnumerator BuildPlay(string _name,int _layer,float _normalizedTime,bool _my, DeleGenericOneParam<bool> _dele = null)
    {
        anim.Play(_name, _layer, _normalizedTime);
        anim.speed = 1;
        if (_my)
        {
            GameGUIManager.Instance.HideCaptainMe();
        }
        else
        {
            GameGUIManager.Instance.HideCaptainYou();
        }
        InGameManager.Instance.ChangeTileLevelStart(seq);
        while (!anim.GetCurrentAnimatorStateInfo(0).IsName(_name))
        {
            yield return null;
        }
        while (anim.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1f)
        {
            yield return null;
        }
        if (_my)
        {
            GameGUIManager.Instance.ShowCaptainMe();
        }
        else
        {
            GameGUIManager.Instance.ShowCaptainYou();
        }
        InGameManager.Instance.ChangeTileLevelEnd(seq);

        GameGUIManager.Instance.UpdateBuildingCount();
        if (_dele != null)
        {
            _dele(_my);
        }
    }

    void OnCompletePlayed(string _name)
    {
        Debug.Log(_name);
    }

    /// <summary>
    /// Returns quietly when Init has not run yet; otherwise restarts the rebound state on layer 1.
    /// </summary>
    public void Bound()
    {
        if (anim == null)
            return;
        anim.Play("rebound", 1, 0);
    }

    #region Reconnect

    /// <summary>
    /// Normalized time 1 jumps straight to the end pose, then refreshes the building count.
    /// </summary>
    private void BuildPlay_Reconnect(string _anim, bool _my)
    {
        anim.Play(_anim, 0, 1);
        GameGUIManager.Instance.UpdateBuildingCount();
    }

    #endregion



}
