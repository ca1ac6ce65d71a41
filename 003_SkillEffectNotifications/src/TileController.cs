/*
 * Drives one board tile. Awake turns the tile into a clickable button and builds its skill-range
 * overlay, and Init finds its glow, monopoly and attribute-marker objects. The tile records seq,
 * owner, level, prices and one of three kinds (attack, heal or attack-heal), set by SetAttHeal,
 * SetAttAttack or SetAttAttackHeal. That kind decides which Building child hosts the spawned
 * TileBuilding, which ATT_TYPE its BuildingController gets, and which cost rows SetToolTip reads.
 * Build, upgrade, attack, ownership and attribute calls update the tile's fields and pass the
 * visual change on to that BuildingController, creating it on first use.
 */
using UnityEngine;
using System.Collections.Generic;

using DLL_DataTables.BattleBoards;

public class TileController : MonoBehaviour
{
    private BoxCollider btCollider;
    private UIButton bt;
    private UISprite sp;
    public int seq;
    public long owner;
    public int level;
    public int att;
    public int combo;
    public bool activeLandSkill;
    public BuildingController bc;
    /// <summary>
    /// Set by SetActiveLandSkill; while it is non-null, a tile click reports seq to it instead of
    /// cancelling GUI buttons.
    /// </summary>
    public ActiveLandSkillDelegate activeDele;

    private GameObject focus;

    private GameObject goMonopoly;
    private GameObject goMonopoly_Alert;

    private GameObject goFxMonopolyRed;
    private GameObject goFxMonopolyBlue;

    private Transform trAtt;
    protected Animator animAtt;
    private UILabel lbBuy;
    private UILabel lbToll;
    /// <summary>
    /// Level 1 displays use price_buy and price_toll1, level 2 displays use price_upgrade and
    /// price_toll2.
    /// </summary>
    public int price_buy;
    public int price_upgrade;
    public int price_toll1;
    public int price_toll2;
    /// <summary>
    /// Baseline attribute values for level 1 and level 2 buildings; SetAtt compares incoming values
    /// against them.
    /// </summary>
    public int att1;
    public int att2;
    /// <summary>
    /// Each SetAtt* method sets one of these flags and clears the other two.
    /// </summary>
    public bool attackTile;
    public bool healTile;
    public bool attackHealTile;

    /// <summary>
    /// Parent that spawned buildings are moved under after being positioned at the tile's Building
    /// slot.
    /// </summary>
    private Transform buildTran;

    private Animator animRange;
    private BoxCollider colliderRange;

    private GameObject goDicePreview;
    private UILabel lbDicePreview;

    public bool ActiveLandSkill
    {
        get { return activeLandSkill; }
        set { activeLandSkill = value; }
    }

    protected Animator animTile;

    public Transform trDummyText;

    void Awake()
    {
        activeLandSkill = false;
        // Anchor for the building info popup in BuildChange; falls back to the tile itself when
        // the named child is absent.
        trDummyText = Util.FindChildRecursive(gameObject.transform, "Dummy_Building_Info");
        if (null == trDummyText)
            trDummyText = gameObject.transform;

        // The tile becomes an NGUI button with a 100x100 collider; the EventDelegate binds
        // OnClickTile by name, so renaming that method silently breaks clicks.
        btCollider = gameObject.AddComponent<BoxCollider>();
        bt = gameObject.AddComponent<UIButton>();
        btCollider.size = new Vector3(100, 100, 1);
        btCollider.center = new Vector3(0, 0, 0);
        EventDelegate evt = new EventDelegate(this, "OnClickTile");

        // Clearing first leaves exactly one click handler on the button.
        bt.onClick.Clear();
        bt.onClick.Add(evt);

        Transform dummy = Util.FindChildRecursive(gameObject.transform, "Skill_Range_dummy");
        if (null != dummy)
        {
            dummy.gameObject.SetActive(true);
            // The range overlay is positioned at the dummy, then reparented to TileManager's
            // shared range root so it lives outside the tile hierarchy.
            GameObject skillRangeGO = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Tile/Tile_Skill_Range");
            Util.AttachTransform(skillRangeGO, dummy);
            skillRangeGO.transform.parent = TileManager.Instance.trRangeRoot;

            animRange = skillRangeGO.GetComponent<Animator>();
            // The first child of the overlay holds the clickable mark area; its button routes to
            // OnClickTileMark.
            colliderRange = skillRangeGO.transform.GetChild(0).GetComponent<BoxCollider>();

            evt = new EventDelegate(this, "OnClickTileMark");
            skillRangeGO.transform.GetChild(0).GetComponent<UIButton>().onClick.Add(evt);

            // The overlay starts hidden with empty mark sprites.
            SetIdleRange();
        }

        goDicePreview = Util.FindChildRecursive(gameObject, "Dice_Num");
        if (null != goDicePreview)
            lbDicePreview = goDicePreview.GetComponentInChildren<UILabel>();

        // Animator on the tile's first child, played by Bound.
        animTile = transform.GetChild(0).GetComponent<Animator>();
    }

    public void Init(int _seq, Transform _buildTran)
    {
        buildTran = _buildTran;

        seq = _seq;

        GameObject event_go = Util.FindChildRecursive(this.gameObject, "Event");

        // Tiles without an Event child keep focus, monopoly, FX and trAtt references unset.
        if (null == event_go)
            return;

        focus = Util.FindChildRecursive(event_go, "Sprite_glow");
        goMonopoly = Util.FindChildRecursive(event_go, "Label_Monopoly");
        goMonopoly_Alert = Util.FindChildRecursive(event_go, "Sprite_monopoly");

        goFxMonopolyRed = Util.FindChildRecursive(this.gameObject, "FX_monofoly_red");
        goFxMonopolyBlue = Util.FindChildRecursive(this.gameObject, "FX_monofoly_blue");

        trAtt = Util.FindChildRecursive(this.gameObject.transform, "Tile_attackheal");

        if (null != focus)
            focus.SetActive(false);

        if (null != goMonopoly_Alert)
            goMonopoly_Alert.SetActive(false);

        if (null != goMonopoly)
            goMonopoly.SetActive(false);
    }

    public void SetAttHeal()
    {
        // Instantiates the heal marker under trAtt; animAtt must be set here before any build
        // method plays it.
        GameObject Tile_attackheal = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Tile/Tile_heal");
        Util.AttachTransform(Tile_attackheal, trAtt);
        healTile = true;
        attackTile = false;
        attackHealTile = false;

        animAtt = Tile_attackheal.GetComponentInChildren<Animator>();
    }
    public void SetAttAttack()
    {
        GameObject Tile_attackheal = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Tile/Tile_attack");
        Util.AttachTransform(Tile_attackheal, trAtt);
        healTile = false;
        attackTile = true;
        attackHealTile = false;

        animAtt = Tile_attackheal.GetComponentInChildren<Animator>();
    }
    public void SetAttAttackHeal()
    {
        GameObject Tile_attackheal = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Tile/Tile_attackheal");
        Util.AttachTransform(Tile_attackheal, trAtt);
        healTile = false;
        attackTile = false;
        attackHealTile = true;

        animAtt = Tile_attackheal.GetComponentInChildren<Animator>();
    }

    public void SetToolTip(int _buy, int _upgrade, int _toll1, int _toll2)
    {
        price_buy = _buy;
        price_upgrade = _upgrade;
        price_toll1 = _toll1;
        price_toll2 = _toll2;

        if (null != lbBuy)
            lbBuy.text = price_buy.ToString();
        if (null != lbToll)
            lbToll.text = price_toll1.ToString();
    }

    public void SetToolTip(List<BuildingCostRule> _costList)
    {
        // An empty list shows "No Info" and leaves all stored prices unchanged.
        if (1 > _costList.Count)
        {
            if (null != lbBuy)
                lbBuy.text = "No Info";

            if (null != lbToll)
                lbToll.text = "No Info";

            return;
        }

        // The level 1 build row gives the buy price and the level 2 build row gives the upgrade
        // price.
        price_buy = _costList.Find(p => p.lv == 1 && p.type == BuildingCostRule.ContextType.build).costvalue;
        price_upgrade = _costList.Find(p => p.lv == 2 && p.type == BuildingCostRule.ContextType.build).costvalue;

        // Heal tiles read hlstat rows and attack tiles read prstat rows; attack-heal tiles keep
        // their existing att1 and att2.
        if (healTile)
        {
            att1 = _costList.Find(p => p.lv == 1 && p.type == BuildingCostRule.ContextType.hlstat).costvalue;
            att2 = _costList.Find(p => p.lv == 2 && p.type == BuildingCostRule.ContextType.hlstat).costvalue;
        }

        if (attackTile)
        {
            att1 = _costList.Find(p => p.lv == 1 && p.type == BuildingCostRule.ContextType.prstat).costvalue;
            att2 = _costList.Find(p => p.lv == 2 && p.type == BuildingCostRule.ContextType.prstat).costvalue;
        }

        if (null != lbBuy)
            lbBuy.text = price_buy.ToString();

        // The toll label uses price_toll1, which this overload does not update.
        if (null != lbToll)
            lbToll.text = price_toll1.ToString();
    }

    /// <summary>
    /// The glow shows while the land skill is active; passing a null delegate restores the default
    /// click behaviour.
    /// </summary>
    public void SetActiveLandSkill(bool _active, ActiveLandSkillDelegate _dele)
    {
        if (null != focus)
            focus.SetActive(_active);
        activeLandSkill = _active;
        activeDele = _dele;
    }

    protected virtual void OnClickTile()
    {
        if (null != activeDele)
            activeDele(seq);
        else
            GameGUIManager.Instance.AllButtonCancle();
    }

    /// <summary>
    /// Restores a building at level 1 or 2 after a reconnect. In this method, attack tiles use
    /// Building child 0, heal tiles child 1 and attack-heal tiles child 2.
    /// </summary>
    public virtual void MakeBuild_Reconnect(long _owner, int _level, int _power)
    {
        owner = _owner;

        if (null == bc)
        {
            Transform building = Util.FindChildRecursive(transform, "Building");

            if (attackTile)
                building = building.GetChild(0);
            if (healTile)
                building = building.GetChild(1);
            if (attackHealTile)
                building = building.GetChild(2);

            GameObject buildGO = ObjectLoader.Instance.MakeGO("TileBuilding");
            Util.AttachTransform(buildGO, building);
            buildGO.transform.parent = buildTran;
            bc = buildGO.GetComponent<BuildingController>();
            if (attackHealTile)
                bc.Init(ATT_TYPE.attack_heal);
            if (attackTile)
                bc.Init(ATT_TYPE.attack);
            if (healTile)
                bc.Init(ATT_TYPE.heal);

        }

        // A normalized time of 1.0 jumps to the end of "hide", so the marker disappears without
        // replaying the animation.
        animAtt.Play("hide", 0, 1.0f);
        if (_level == 1)
            bc.SetBuildLevel1_Reconnect(_owner, _power, seq);
        if (_level == 2)
            bc.SetBuildLevel2_Reconnect(_owner, _power, seq);

        // SetAtt compares _power against att1 or att2, chosen by the tile's current level field.
        SetAtt(MyUserData.instance.srvData.accPrimeIf.uid == _owner, _power);
    }

    /// <summary>
    /// Builds level 1 from a server notice; this overload also copies seq onto a newly created
    /// controller.
    /// </summary>
    public virtual void MakeBuild(DLL_Common.Protocol.GameRoom.Notice_ReplyFortressBuildAsk_Build _notice, DeleGenericNoParam _dele)
    {
        owner = _notice.who;

        if (null == bc)
        {
            Transform building = Util.FindChildRecursive(transform, "Building");

            if (attackTile)
                building = building.GetChild(0);
            if (healTile)
                building = building.GetChild(1);
            if (attackHealTile)
                building = building.GetChild(2);

            GameObject buildGO = ObjectLoader.Instance.MakeGO("TileBuilding");
            Util.AttachTransform(buildGO, building);
            buildGO.transform.parent = buildTran;
            bc = buildGO.GetComponent<BuildingController>();
            bc.seq = seq;
            if (attackHealTile)
                bc.Init(ATT_TYPE.attack_heal);
            if (attackTile)
                bc.Init(ATT_TYPE.attack);
            if (healTile)
                bc.Init(ATT_TYPE.heal);
        }

        if (null != lbBuy)
            lbBuy.text = price_buy.ToString();

        if (null != lbToll)
            lbToll.text = price_toll1.ToString();

        // Playing "hide" from the start animates the attribute marker away as the building
        // appears.
        animAtt.Play("hide", 0, 0f);

        bc.SetBuildLevel1(_notice, _dele);
    }

    /// <summary>
    /// In this overload and in BuildUpgrade, attack-heal tiles use Building child 0, attack tiles
    /// child 1 and heal tiles child 2.
    /// </summary>
    public virtual void MakeBuild(long _owner, int _fort, CompleteSubNotification _dele)
    {
        owner = _owner;

        if (null == bc)
        {
            Transform building = Util.FindChildRecursive(transform, "Building");

            if (attackHealTile)
                building = building.GetChild(0);
            if (attackTile)
                building = building.GetChild(1);
            if (healTile)
                building = building.GetChild(2);
            GameObject buildGO = ObjectLoader.Instance.MakeGO("TileBuilding");
            Util.AttachTransform(buildGO, building);
            buildGO.transform.parent = buildTran;
            bc = buildGO.GetComponent<BuildingController>();
            if (attackHealTile)
                bc.Init(ATT_TYPE.attack_heal);
            if (attackTile)
                bc.Init(ATT_TYPE.attack);
            if (healTile)
                bc.Init(ATT_TYPE.heal);
        }

        if (null != lbBuy)
            lbBuy.text = price_buy.ToString();

        if (null != lbToll)
            lbToll.text = price_toll1.ToString();

        animAtt.Play("hide", 0, 0f);

        bc.SetBuildLevel1(_owner, _fort, _dele);
    }

    /// <summary>
    /// Creates the controller if it is absent, shows the upgrade price and level-2 toll, then snaps
    /// the marker to hidden.
    /// </summary>
    public virtual void BuildUpgrade(DLL_Common.Protocol.GameRoom.Notice_ReplyFortressBuildAsk_Build _notice, DeleGenericNoParam _dele)
    {
        owner = _notice.who;

        if (null == bc)
        {
            Transform building = Util.FindChildRecursive(transform, "Building");

            if (attackHealTile)
                building = building.GetChild(0);
            if (attackTile)
                building = building.GetChild(1);
            if (healTile)
                building = building.GetChild(2);
            GameObject buildGO = ObjectLoader.Instance.MakeGO("TileBuilding");
            Util.AttachTransform(buildGO, building);
            buildGO.transform.parent = buildTran;
            bc = buildGO.GetComponent<BuildingController>();
            if (attackHealTile)
                bc.Init(ATT_TYPE.attack_heal);
            if (attackTile)
                bc.Init(ATT_TYPE.attack);
            if (healTile)
                bc.Init(ATT_TYPE.heal);
        }

        if (null != lbBuy)
            lbBuy.text = price_upgrade.ToString();

        if (null != lbToll)
            lbToll.text = price_toll2.ToString();

        bc.SetBuildLevel2(_notice, _dele);

        animAtt.Play("hide", 0, 1.0f);
    }

    #region 다른 유저땅 공격
    /// <summary>
    /// Re-renders from the level field set elsewhere, not from a parameter. Levels 1 and 2 refresh
    /// the building with att, coloured by whether _id is the local user. Level 0 breaks the
    /// building and plays "show" so the attribute marker returns.
    /// </summary>
    public virtual void AttackBuild(long _id, CompleteSubNotification _dele = null)
    {
        owner = _id;
        if (bc == null)
        {
            Debug.LogError("!!!!!!!!!!!!");
        }

        if (level == 1)
        {
            if (null != lbBuy)
                lbBuy.text = price_buy.ToString();

            if (null != lbToll)
                lbToll.text = price_toll1.ToString();

            bc.SetBuildLevel1(MyUserData.instance.srvData.accPrimeIf.uid == _id, att, _dele);

            animAtt.Play("hide", 0, 1.0f);
        }
        if (level == 2)
        {
            if (null != lbBuy)
                lbBuy.text = price_upgrade.ToString();

            if (null != lbToll)
                lbToll.text = price_toll2.ToString();

            bc.SetBuildLevel2(MyUserData.instance.srvData.accPrimeIf.uid == _id, att, _dele);

            animAtt.Play("hide", 0, 1.0f);
        }

        if(level == 0)
        {
            if (null != lbBuy)
                lbBuy.text = price_buy.ToString();

            if (null != lbToll)
                lbToll.text = price_toll1.ToString();

            bc.SetBreakBuild(null);

            animAtt.Play("show", 0, 0.0f);
        }
    }

    /// <summary>
    /// Shares the whole AttackBuild path.
    /// </summary>
    public virtual void UpgradeBuild(long _id, CompleteSubNotification _dele = null)
    {
        AttackBuild(_id, _dele);
    }

    /// <summary>
    /// Resets ownership, level, attribute and combo before breaking the building; unlike
    /// AttackBuild at level 0, it passes the completion callback on.
    /// </summary>
    public virtual void DestroyBuild(CompleteSubNotification _dele)
    {
        owner = 0;
        level = 0;
        att = 0;
        combo = 0;

        animAtt.Play("show", 0, 1.0f);

        bc.SetBreakBuild(_dele);
    }

    public virtual void ClearBuild()
    {
        // Does nothing on a tile that never had a building.
        if (null == bc)
            return;

        owner = 0;
        level = 0;
        att = 0;
        combo = 0;

        animAtt.Play("show", 0, 1.0f);

        bc.SetClearBuild();
    }
    #endregion

    //타일의 소유주가 바뀜(원래는 있었는데 없기 했던 일은 이 함수로 잘 안옴)
    public virtual void BuildChange(long _id, CompleteSubNotification _dele = null)
    {
        // Ids below 1 count as no owner and are ignored; an unchanged owner is also ignored, so no
        // recolour or popup repeats.
        if (1 > _id)
            return;

        if (owner == _id)
            return;

        owner = _id;
        bc.SetBuildColorChange(owner, _dele);

        // The popup receives 5 for a building the local user owns and 6 for anyone else's.
        if (_id == MyUserData.instance.srvData.accPrimeIf.uid)       //내건물
            GameGUIManager.Instance.ShowBuildingInfo(_id, trDummyText, 5);
        else
            GameGUIManager.Instance.ShowBuildingInfo(_id, trDummyText, 6);
    }

    /// <summary>
    /// Differs from SetAttributeDown only in the sound effect played.
    /// </summary>
    public virtual void SetAttributeUp(long _uid, int _att)
    {
        SetAtt(MyUserData.instance.srvData.accPrimeIf.uid == _uid, _att);

        SoundManager.Instance.PlayEffect_ID("EF_32", false, false);
    }

    public virtual void SetAttributeDown(long _uid, int _att)
    {
        SetAtt(MyUserData.instance.srvData.accPrimeIf.uid == _uid, _att);

        SoundManager.Instance.PlayEffect_ID("EF_33", false, false);
    }

    /// <summary>
    /// Stores the combo count but displays _combostat as the attribute.
    /// </summary>
    public virtual void SetCombo(long _owner, int _combo, int _combostat)
    {
        combo = _combo;
        SetAtt(MyUserData.instance.srvData.accPrimeIf.uid == _owner, _combostat);
    }

    /// <summary>
    /// Example: at level 2 with att2 = 30, an _att of 45 shows Up, 30 shows White and 20 shows
    /// Down. At level 0 the baseline stays 0, so any positive value shows Up. Nothing is shown when
    /// there is no building.
    /// </summary>
    private void SetAtt(bool isMy, int _att)
    {
        int _currentAtt = 0;
        if (level == 1)
            _currentAtt = att1;
        if (level == 2)
            _currentAtt = att2;

        if (null == bc)
            return;

        if (_currentAtt == _att)
            bc.SetAttributeWhite(isMy, _att);
        if (_currentAtt < _att)
            bc.SetAttributeUp(isMy, _att);
        if (_currentAtt > _att)
            bc.SetAttributeDown(isMy, _att);
    }

    public virtual void Monopoly_On()
    {
        goMonopoly.SetActive(true);

        // The red effect marks a monopoly held by the local user, and the blue effect one held by
        // anyone else.
        if (MyUserData.instance.srvData.accPrimeIf.uid == owner)
            goFxMonopolyRed.SetActive(true);
        else
            goFxMonopolyBlue.SetActive(true);
    }

    public virtual void Monopoly_Off()
    {
        goMonopoly.SetActive(false);
    }


    #region 타겟팅
    /// <summary>
    /// Overlay children: 0 and 1 are markers, 2 is the small mark and 3 is the big mark. Clearing
    /// both sprite names resets the mark slots, so the next selection starts from empty. The
    /// disabled collider makes the overlay unclickable.
    /// </summary>
    public virtual void SetIdleRange()
    {
        if (null == animRange)
            return;

        colliderRange.enabled = false;

        animRange.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        animRange.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
        animRange.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
        animRange.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
        animRange.transform.GetChild(0).gameObject.SetActive(false);

        animRange.transform.GetChild(0).GetChild(2).GetComponent<UISprite>().spriteName = string.Empty;
        animRange.transform.GetChild(0).GetChild(3).GetComponent<UISprite>().spriteName = string.Empty;

        animRange.Play("tile_range_idle", 0, 0.0f); 
    }

    public virtual void SetAppearNonRange(bool _isTuto = false)
    {
        if (null == animRange)
            return;

        animRange.transform.GetChild(0).gameObject.SetActive(true);

        animRange.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);

        string mark_s = animRange.transform.GetChild(0).GetChild(2).GetComponent<UISprite>().spriteName;
        string mark_b = animRange.transform.GetChild(0).GetChild(3).GetComponent<UISprite>().spriteName;

        // The no-range marker shows only when no mark is assigned; tiles that already carry marks
        // keep them, and their collider is left as it was.
        if (string.IsNullOrEmpty(mark_s) && string.IsNullOrEmpty(mark_b))
        {
            animRange.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);

            if (_isTuto && null != GameGUIManager.Instance.tutorial)
                GameGUIManager.Instance.tutorial.SetTutorialOn_Add(animRange.transform.GetChild(0).gameObject);

            colliderRange.enabled = false;
        }

        animRange.Play("tile_range_appear", 0, 0.0f);
    }

    /// <summary>
    /// Enables clicking and fills the mark slots; "-" means that mark is absent.
    /// </summary>
    public virtual void SetAppearSelectRange(string mark_s, string mark_b, bool _isTuto = false)
    {
        if (null == animRange)
            return;

        animRange.transform.GetChild(0).gameObject.SetActive(true);
        animRange.Play("tile_range_appear", 0, 0.0f);

        animRange.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        animRange.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
        animRange.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
        animRange.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);

        UISprite spMark_s = animRange.transform.GetChild(0).GetChild(2).GetComponent<UISprite>();
        UISprite spMark_b = animRange.transform.GetChild(0).GetChild(3).GetComponent<UISprite>();

        if(_isTuto && null != GameGUIManager.Instance.tutorial)
            GameGUIManager.Instance.tutorial.SetTutorialOn_Add(animRange.transform.GetChild(0).gameObject);

        colliderRange.enabled = true;

        // When both slots are empty: mark_s="A" with mark_b="-" gives small="A"; mark_s="-" with
        // mark_b="B" gives small="B"; with both present, small=mark_b and big=mark_s.
        if (string.IsNullOrEmpty(spMark_s.spriteName) && string.IsNullOrEmpty(spMark_b.spriteName))
        {
            if (mark_b != "-")
                spMark_s.spriteName = mark_b;
            if (mark_s != "-")
                spMark_s.spriteName = mark_s;
            if (mark_b != "-" && mark_s != "-")
            {
                spMark_s.spriteName = mark_b;
                spMark_b.spriteName = mark_s;
            }
        }
        else
        {
            // When small is already filled and big is empty, big takes mark_s if it is present,
            // else mark_b. When both are filled, nothing changes until SetIdleRange clears them.
            if(string.IsNullOrEmpty(spMark_b.spriteName))
            {
                if (mark_b != "-")
                    spMark_b.spriteName = mark_b;
                if (mark_s != "-")
                    spMark_b.spriteName = mark_s;
            }
        }
    }

    private void OnClickTileMark()
    {
        // Clicks on the range mark report this tile's seq as the target.
        GameGUIManager.Instance.Click_Target(seq);
    }

    public void SetDicePreview_On(int _num)
    {
        if (null == goDicePreview)
            return;

        // Only values 1 to 12 are shown; anything else leaves the preview as it was.
        if (1 > _num || 12 < _num)
            return;

        lbDicePreview.text = _num.ToString();

        goDicePreview.SetActive(true);
    }

    public void SetDicePreview_Off()
    {
        if (null == goDicePreview)
            return;

        lbDicePreview.text = string.Empty;

        goDicePreview.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Plays the tile rebound animation, then the building's if one exists; with no tile animator,
    /// neither plays.
    /// </summary>
    public void Bound()
    {
        if (null == animTile)
            return;
        
        animTile.Play("tile_rebound", 0, 0.0f);

        if (null == bc)
            return;

        bc.Bound();
    }
}
