/*
 * Runs the battle popup in which the local player (the blue "me" side) and the opponent (the red
 * "you" side) settle a captain fight or a fortress fight with dice. A SetPageData overload picks
 * the battle type, shows the captains or the building tile, and starts a countdown on the timer
 * slider. Pressing the roll button spins a needle tween, and releasing it, or letting the tween
 * end, sends the needle angle to InGameManager. The result comes back through
 * PlayResultDamagedMeYou or PlayResultFortress, which store the dice, the damage and who was hit
 * before PlayResult starts the crush effects and the battle animator. Animation events then call
 * OnCompleteAnimPage, dice_damage and dice_disappear, and OnDisappearEnd cleans up and closes the
 * page, while each stored completion callback runs at most once and is then cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DLL_Common;
using DLL_Common.Protocol.GameRoom;

public class PageController_Ingame_Battle : PageControllerPopupYesNo
{
    /// <summary>
    /// Chooses which InGameManager roll request OnClickRoll sends. Awake sets none, and with none a
    /// released roll sends nothing until a SetPageData overload sets captain or fotress.
    /// </summary>
    public enum BattleType
    {
        none,
        captain,
        fotress
    }

    /// <summary>
    /// Both labels always receive the same damage number in the two result methods.
    /// </summary>
    private UILabel lbDamage_Me;
    private UILabel lbDamage_Other;

    private Animator anim_battle;
    private Animator anim_roll;
    private Animator anim_timer;
    private Transform trMe;
    private Transform trYou;

    private GameObject goTileHeal_Me;
    private GameObject goTileAttack_Me;
    private GameObject goTileAttackHeal_Me;
    private GameObject goCap_Me;
    private GameObject go_Me;

    private GameObject goTileHeal_You;
    private GameObject goTileAttack_You;
    private GameObject goTileAttackHeal_You;
    private GameObject goCap_You;
    private GameObject go_You;

    private TweenRotation twrRoll;

    /// <summary>
    /// Dice still animating for each side. RollDiceFightMe/You set it to the number of values
    /// received, CompleteBattleMe/You count it down, and Open resets it to 0.
    /// </summary>
    private int countCompleteDice_Me;
    private int countCompleteDice_You;

    /// <summary>
    /// Filled by the result methods before PlayResult runs; result_dmg is applied later by
    /// dice_damage when the matching animation event arrives.
    /// </summary>
    private int result_dice_me;
    private int result_dice_you;
    private int result_dmg;

    /// <summary>
    /// Anchors for the crush or buff effects that SetEffectDamaged spawns; RemoveEffectDamaged
    /// unloads their children when the battle ends.
    /// </summary>
    private Transform trEffectDamagedOther1;
    private Transform trEffectDamagedOther2;
    private Transform trEffectDamagedMe1;
    private Transform trEffectDamagedMe2;
    /// <summary>
    /// Effect names taken from the skill table by SetBuffMe/SetBuffOther. When either is non-empty,
    /// SetEffectDamaged shows the buff effects in place of the plain crush. Open clears both for
    /// each new battle.
    /// </summary>
    private string effectNameBuffMe = string.Empty;
    private string effectNameBuffOther = string.Empty;

    /// <summary>
    /// Sounds played by ProcessPlayResult for the winning side. In a fortress fight one of the two
    /// is left empty.
    /// </summary>
    private string win_sound_me = string.Empty;
    private string win_sound_you = string.Empty;
    
    public BattleType battle_type = BattleType.none;

    /// <summary>
    /// Filled by SetDice in a fixed order that RollDiceFightMe/You depend on: index 0 is the main
    /// die, index 1 the extra 6-sided die and index 2 the extra 8-sided die.
    /// </summary>
    public List<DiceController_Animator> dice_me = new List<DiceController_Animator>();
    public List<DiceController_Animator> dice_you = new List<DiceController_Animator>();

    private int meGold = 1000;
    private int youGold = 1000;

    /// <summary>
    /// Countdown parts: the slider shows the remaining fraction falling from 1 to 0 over the notice
    /// timeout, and twPass is the tween that drives it.
    /// </summary>
    private GameObject goPassParticle;
    private UISlider slider_pass;
    private float pass_time;
    private Tweener twPass;

    /// <summary>
    /// Lock(true) disables this collider, so the roll button takes no input between sending an
    /// angle and receiving the answer.
    /// </summary>
    private BoxCollider bcBattleRoll;

    private TutoStepDesc tuto_desc;

    /// <summary>
    /// Set by the result methods and read by dice_damage to decide which side's health to lower. At
    /// most one of the first two is true after a result.
    /// </summary>
    private bool damaged_me;
    private bool damaged_you;
    private bool damaged_gold;

    /// <summary>
    /// Each callback is invoked at most once and then cleared, so a late or repeated event cannot
    /// run it again.
    /// </summary>
    private DeleGenericNoParam dele_complete_dice_me;
    private DeleGenericNoParam dele_complete_dice_you;
    private int fightMoney;
    private DeleGenericNoParam dele_complete_captain_fight;
    private DeleGenericNoParam dele_complete_fortress_fight;
    /// <summary>
    /// Run when the matching buff animation reports completion in OnCompleteAnimPage.
    /// </summary>
    private CompleteSubNotification dele_win_add_buff_me;
    private CompleteSubNotification dele_win_add_buff_other;

    /// <summary>
    /// Caches the page's children by name and creates the three building variants for each side
    /// once. Later code only toggles them. The roll button and needle handlers are bound by method
    /// name through NGUI's EventDelegate, so renaming OnPress, OnRelease or OnFishdedRoll would
    /// break those bindings.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        this.battle_type = BattleType.none;

        this.lbDamage_Me = Util.FindChildRecursive(base.gameObject, "Label_Damage_Me").GetComponent<UILabel>();
        this.lbDamage_Other = Util.FindChildRecursive(base.gameObject, "Label_Damage_Other").GetComponent<UILabel>(); 

        this.anim_battle = Util.FindChildRecursive(base.gameObject, "battle").GetComponent<Animator>();
        this.anim_roll = Util.FindChildRecursive(base.gameObject, "roll").GetComponent<Animator>();
        this.anim_timer = Util.FindChildRecursive(base.gameObject, "timer").GetComponent<Animator>();
        // Gives the battle animator's event listener this page object as its parent.
        this.anim_battle.GetComponent<AnimEventListener>().parent = base.gameObject;

        this.trMe = Util.FindChildRecursive(base.gameObject.transform, "Mask_me_captain");
        this.trYou = Util.FindChildRecursive(base.gameObject.transform, "Mask_other_captain");

        Transform t_me = Util.FindChildRecursive(base.gameObject.transform, "Building_Root_me");
        Transform t_you = Util.FindChildRecursive(base.gameObject.transform, "Building_Root_other");

        this.goTileHeal_Me = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Building/TileBuilding_heal00");        
        Util.AttachTransform(this.goTileHeal_Me, t_me);

        this.goTileAttack_Me = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Building/TileBuilding_atack00");
        Util.AttachTransform(this.goTileAttack_Me, t_me);

        this.goTileAttackHeal_Me = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Building/TileBuilding_atackheal00");
        Util.AttachTransform(this.goTileAttackHeal_Me, t_me);

        this.goTileHeal_You = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Building/TileBuilding_heal00");
        Util.AttachTransform(this.goTileHeal_You, t_you);

        this.goTileAttack_You = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Building/TileBuilding_atack00");
        Util.AttachTransform(this.goTileAttack_You, t_you);

        this.goTileAttackHeal_You = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Building/TileBuilding_atackheal00");
        Util.AttachTransform(this.goTileAttackHeal_You, t_you);

        this.go_Me = Util.FindChildRecursive(base.gameObject, "Container_me_blue");
        this.go_You = Util.FindChildRecursive(base.gameObject, "Container_other_red");
        this.go_Me.SetActive(true);
        this.go_You.SetActive(true);

        this.bcBattleRoll = Util.FindChildRecursive(base.gameObject, "Button_Battl_Roll").GetComponent<BoxCollider>();
        // Clearing each list before adding leaves exactly one press handler and one release
        // handler on the button.
        UIEventTrigger t = Util.FindChildRecursive(base.gameObject, "Button_Battl_Roll").AddComponent<UIEventTrigger>();
        EventDelegate eMouseDown = new EventDelegate(this, "OnPress");
        t.onPress.Clear();
        t.onPress.Add(eMouseDown);

        eMouseDown = new EventDelegate(this, "OnRelease");
        t.onRelease.Clear();
        t.onRelease.Add(eMouseDown);

        // If the needle tween plays to its end while the button is still held, OnFishdedRoll sends
        // the final angle exactly as a release would.
        this.twrRoll = Util.FindChildRecursive(base.gameObject, "Needle_dummy_battle").GetComponent<TweenRotation>();
        EventDelegate e_twrot = new EventDelegate(this, "OnFishdedRoll");
        this.twrRoll.onFinished.Clear();
        this.twrRoll.onFinished.Add(e_twrot);
        // Puts the needle at its start rotation and keeps the tween stopped until the first press.
        this.twrRoll.value = Quaternion.Euler(this.twrRoll.from);
        this.twrRoll.enabled = false;
        
        this.trEffectDamagedOther1 = Util.FindChildRecursive(Util.FindChildRecursive(base.gameObject, "other"), "FX_fight_crush_01").transform;
        this.trEffectDamagedOther2 = Util.FindChildRecursive(Util.FindChildRecursive(base.gameObject, "other"), "FX_fight_crush_02").transform;

        this.trEffectDamagedMe1 = Util.FindChildRecursive(Util.FindChildRecursive(base.gameObject, "me"), "FX_fight_crush_01").transform;
        this.trEffectDamagedMe2 = Util.FindChildRecursive(Util.FindChildRecursive(base.gameObject, "me"), "FX_fight_crush_02").transform;

        this.goPassParticle = Util.FindChildRecursive(base.gameObject, "FX_roll_spark");
        this.slider_pass = Util.FindChildRecursive(base.gameObject, "ProgressBar_Timer").GetComponent<UISlider>();
        this.pass_time = 10;
    }

    /// <summary>
    /// Creates the dice for both sides. The main die is 6-sided or 8-sided according to dice_max_me
    /// and dice_max_you, and only those two values select a prefab. Both sides also get one extra
    /// 6-sided die and one extra 8-sided die under the "_2" dummies. Every die starts hidden at
    /// zero scale, and RollDiceFightMe/You show them at half scale.
    /// </summary>
    public void SetDice()
    {        
        GameObject goMe = null;
        GameObject goYou = null;
        if (GameGUIManager.Instance.dice_max_me == 6)
        {
            goMe = Object.Instantiate(GameGUIManager.Instance.pre_battle_dice6);            
        }
        if (GameGUIManager.Instance.dice_max_me == 8)
        {
            goMe = Object.Instantiate(GameGUIManager.Instance.pre_battle_dice8);
        }

        if (GameGUIManager.Instance.dice_max_you == 6)
        {
            goYou = Object.Instantiate(GameGUIManager.Instance.pre_battle_dice6);
        }
        if (GameGUIManager.Instance.dice_max_you == 8)
        {
            goYou = Object.Instantiate(GameGUIManager.Instance.pre_battle_dice8);
        }


        Util.AttachTransform(goMe, Util.FindChildRecursive(base.gameObject, "Dummy_Me").transform);
        Util.AttachTransform(goYou, Util.FindChildRecursive(base.gameObject, "Dummy_You").transform);
        this.dice_me.Add(goMe.GetComponent<DiceController_Animator>());
        this.dice_you.Add(goYou.GetComponent<DiceController_Animator>());


        GameObject goMe2 = Object.Instantiate(GameGUIManager.Instance.pre_battle_dice6);
        Util.AttachTransform(goMe2, Util.FindChildRecursive(base.gameObject, "Dummy_Me_2").transform);

        GameObject goMe3 = Object.Instantiate(GameGUIManager.Instance.pre_battle_dice8);
        Util.AttachTransform(goMe3, Util.FindChildRecursive(base.gameObject, "Dummy_Me_2").transform);

        GameObject goYou2 = Object.Instantiate(GameGUIManager.Instance.pre_battle_dice6);
        Util.AttachTransform(goYou2, Util.FindChildRecursive(base.gameObject, "Dummy_You_2").transform);

        GameObject goYou3 = Object.Instantiate(GameGUIManager.Instance.pre_battle_dice8);
        Util.AttachTransform(goYou3, Util.FindChildRecursive(base.gameObject, "Dummy_You_2").transform);

        // The order of these Add calls fixes indices 1 and 2, which RollDiceFightMe/You use to
        // choose the extra die by value.
        this.dice_me.Add(goMe2.GetComponent<DiceController_Animator>());
        this.dice_me.Add(goMe3.GetComponent<DiceController_Animator>());
        this.dice_you.Add(goYou2.GetComponent<DiceController_Animator>());
        this.dice_you.Add(goYou3.GetComponent<DiceController_Animator>());

        foreach (DiceController_Animator dcAni in this.dice_me)
        {
            dcAni.transform.parent.localScale = Vector3.zero;
            dcAni.HideDice();
        }
        foreach (DiceController_Animator dcAni in this.dice_you)
        {
            dcAni.transform.parent.localScale = Vector3.zero;
            dcAni.HideDice();
        }
    }

    public void SetBuffDice(int _dice)
    {
    }

    /// <summary>
    /// true disables the roll button's collider and false enables it.
    /// </summary>
    private void Lock(bool onOff)
    {
        this.bcBattleRoll.enabled = !onOff;
    }

    /// <summary>
    /// Locks the button first so no further press can restart the needle, then stops the tween and
    /// sends its final angle.
    /// </summary>
    private void OnFishdedRoll()
    {
        this.Lock(true);

        this.twrRoll.enabled = false;

        this.OnClickRoll(this.twrRoll.value.eulerAngles.z);
    }
    
    /// <summary>
    /// Each press restarts the needle from its start rotation. Kill(false) stops the countdown
    /// without completing it, so OnPassTimeout cannot fire once the player has begun a roll.
    /// </summary>
    public void OnPress()
    {
        this.twrRoll.ResetToBeginning();
        this.twrRoll.enabled = true;
        this.twrRoll.PlayForward();
        this.goPassParticle.SetActive(false);
        this.twPass.Kill(false);

        SoundManager.Instance.PlayEffect_ID("EF_13", false, false);

        SoundManager.Instance.PlayEffectTimer_Off();
    }
    /// <summary>
    /// Ignores a release when no press is pending or when OnFishdedRoll has already sent the angle,
    /// which keeps it to one angle per press.
    /// </summary>
    public void OnRelease()
    {
        if (this.twrRoll.enabled == false)
        {
            return;
        }

        this.Lock(true);

        this.twrRoll.enabled = false;

        this.OnClickRoll(this.twrRoll.value.eulerAngles.z);
    }

    /// <summary>
    /// Resets per-battle state, including clearing any buff effect names from an earlier battle. It
    /// then plays "appear", and when that name reaches OnCompleteAnimPage the roll widget and the
    /// timer sound start.
    /// </summary>
    protected override void Open(int _pageCount)
    {
        this.effectNameBuffMe = string.Empty;
        this.effectNameBuffOther = string.Empty;

        this.twrRoll.value = Quaternion.Euler(this.twrRoll.from);
        this.countCompleteDice_Me = 0;
        this.countCompleteDice_You = 0;
        this.PageCount = _pageCount;
        this.twPass.Kill();
        this.anim_battle.Play("appear", 0, 0.0f);
        this.Lock(false);
    }
    /// <summary>
    /// Receives the tweened value from 1 down to 0 and shows it on the slider.
    /// </summary>
    void DoingPassTimer(float _value)
    {
        this.slider_pass.value = _value;
    }
    /// <summary>
    /// A timeout only hides the roll widget; nothing is sent to InGameManager from here. The active
    /// check keeps a page that has already closed from playing animations.
    /// </summary>
    private void OnPassTimeout()
    {
        if (gameObject.activeInHierarchy)
        {
            HideRoll();
        }
    }
    /// <summary>
    /// "blue" hides this player's dice, "red" hides the opponent's, "draw" hides both, and any
    /// other name does nothing.
    /// </summary>
    public void dice_disappear(string _name)
    {
        if (_name.Equals("blue"))
        {
            foreach (DiceController_Animator dcAni in this.dice_me)
            {
                dcAni.transform.parent.localScale = Vector3.zero;
                dcAni.HideDice();
            }
        }
        if (_name.Equals("red"))
        {
            foreach (DiceController_Animator dcAni in this.dice_you)
            {
                dcAni.transform.parent.localScale = Vector3.zero;
                dcAni.HideDice();
            }
        }
        if (_name.Equals("draw"))
        {
            foreach (DiceController_Animator dcAni in this.dice_me)
            {
                dcAni.transform.parent.localScale = Vector3.zero;
                dcAni.HideDice();
            }
            foreach (DiceController_Animator dcAni in this.dice_you)
            {
                dcAni.transform.parent.localScale = Vector3.zero;
                dcAni.HideDice();
            }
        }
    }
    /// <summary>
    /// Applies result_dmg to the side whose damaged flag the last result set. On a draw neither
    /// flag is set, so only the sound plays. When the damaged side's health reaches 0, slow motion
    /// is switched on only if a captain-fight callback is pending, and is switched off otherwise.
    /// </summary>
    public void dice_damage(string _name)
    {
        if (_name.Equals("red"))
        {
            if (damaged_you)
            {
                InGameManager.Instance.SetHealthYouDown(InGameManager.Instance.yourHealth, result_dmg);
                if (InGameManager.Instance.yourHealth <= 0)
                {
                    if (this.dele_complete_captain_fight != null)
                    {
                        GameGUIManager.Instance.SetSlow(true);
                    }
                    else
                    {
                        GameGUIManager.Instance.SetSlow(false);
                    }
                }
            }            
        }
        if (_name.Equals("blue"))
        {
            if (damaged_me)
            {
                InGameManager.Instance.SetHealthMeDown(InGameManager.Instance.myHealth, result_dmg);
                if (InGameManager.Instance.myHealth <= 0)
                {
                    if (this.dele_complete_captain_fight != null)
                    {
                        GameGUIManager.Instance.SetSlow(true);
                    }
                    else
                    {
                        GameGUIManager.Instance.SetSlow(false);
                    }
                }
            }
        }
        
        SoundManager.Instance.PlayEffect_ID("EF_226", false, false);
    }

    /// <summary>
    /// After the base close, runs whichever fight-completion callback is set and clears it, then
    /// stops the needle tween.
    /// </summary>
    public override void Close()
    {
        base.Close();
        if (this.dele_complete_captain_fight != null)
        {
            this.dele_complete_captain_fight();
            this.dele_complete_captain_fight = null;
        }
        if (this.dele_complete_fortress_fight != null)
        {
            this.dele_complete_fortress_fight();
            this.dele_complete_fortress_fight = null;
        }

        this.twrRoll.enabled = false;
    }

    public override void PageRefresh(string _name)
    {

    }

    private void SetPageData(string _result)
    {
        Debug.Log(_result);
    }
    
    /// <summary>
    /// Hides every building and both containers, then creates each captain the first time only. The
    /// asset path is built from the captain ID, so capID_Me 3 gives
    /// "UI/Ingame/Unit/Captain/Spine/Captain_3_Me". Because creation happens only while the field
    /// is null, a later change to capID_Me or capID_You does not rebuild the captain.
    /// </summary>
    private void InitBattleGUI()
    {
        this.goTileHeal_Me.SetActive(false);
        this.goTileAttack_Me.SetActive(false);
        this.goTileAttackHeal_Me.SetActive(false);
        this.go_Me.SetActive(false);

        this.goTileHeal_You.SetActive(false);
        this.goTileAttack_You.SetActive(false);
        this.goTileAttackHeal_You.SetActive(false);
        this.go_You.SetActive(false);

        if (null == this.goCap_Me)
        {
            // 캐릭터 유닛 생성
            string assetName = "UI/Ingame/Unit/Captain/Spine/Captain_" 
                + GameGUIManager.Instance.capID_Me.ToString() + "_Me";
            this.goCap_Me = ObjectLoader.Instance.MakeGO(assetName);

            // Uses a child named after the captain ID as the mount point when there is one, and
            // otherwise the mask root.
            Transform capTransform = Util.FindChildRecursive(this.trMe, GameGUIManager.Instance.capID_Me.ToString());
            if(null != capTransform)
            {
                Util.AttachTransform(this.goCap_Me, capTransform);
            }
            else
            {
                Util.AttachTransform(this.goCap_Me, this.trMe);
            }

            AnimController ac = this.goCap_Me.GetComponent<AnimController>();
            // The third argument is derived from PageCount, so PageCount 2 gives 2 * 100 + 4 =
            // 204.
            ac.InitAnim("idle", true, this.PageCount * 100 + 4);
        }
        if (null == this.goCap_You)
        {
            // 캐릭터 유닛 생성
            string assetName = "UI/Ingame/Unit/Captain/Spine/Captain_"
                + GameGUIManager.Instance.capID_You.ToString() + "_You";
            this.goCap_You = ObjectLoader.Instance.MakeGO(assetName);

            Transform capTransform = Util.FindChildRecursive(this.trYou, GameGUIManager.Instance.capID_You.ToString());
            if(null != capTransform)
            {
                Util.AttachTransform(this.goCap_You, capTransform);
            }
            else
            {
                Util.AttachTransform(this.goCap_You, this.trYou);
            }

            AnimController ac = this.goCap_You.GetComponent<AnimController>();
            ac.InitAnim("idle", true, this.PageCount * 100 + 4);
        }

        // Both captains are left hidden; each SetDisplay overload chooses which ones to show.
        this.goCap_Me.SetActive(false);
        this.goCap_You.SetActive(false);
    }

    /// <summary>
    /// Starts a fortress battle. The countdown falls linearly from 1 to 0 over notice.timeout
    /// seconds and calls OnPassTimeout when it ends. A tutorial step is cloned and held until
    /// "appear" completes, and while it is held the tutorial popup is closed and the timer object
    /// is hidden.
    /// </summary>
    void SetPageData(Notice_RollCombatDiceForSiegeWarAsk _notice)
    {
        this.battle_type = BattleType.fotress;
        this.SetDisplay(_notice);
        this.goPassParticle.SetActive(true);
        this.slider_pass.value = 1.0f;
        this.twPass = DOVirtual.Float(1f, 0f, _notice.timeout, this.DoingPassTimer).SetEase(Ease.Linear);
        this.twPass.OnComplete(this.OnPassTimeout);

        this.tuto_desc = null;
        if (_notice.tuto != null)
        {
            this.tuto_desc = _notice.tuto.Clone();
            PageManager.Instance.ClosePage("Popup_Tutorial");
            Util.FindChildRecursive(base.gameObject, "timer").SetActive(false);
        }
    }
    /// <summary>
    /// Same sequence as the fortress overload; only the battle type and the display setup differ.
    /// </summary>
    private void SetPageData(Notice_RollCombatDiceForCaptainCombatAsk _notice)
    {
        this.battle_type = BattleType.captain;
        this.SetDisplay(_notice);     
        this.goPassParticle.SetActive(true);
        this.slider_pass.value = 1.0f;
        this.twPass = DOVirtual.Float(1f, 0f, _notice.timeout, this.DoingPassTimer).SetEase(Ease.Linear);
        this.twPass.OnComplete(this.OnPassTimeout);

        this.tuto_desc = null;
        if (_notice.tuto != null)
        {
            this.tuto_desc = _notice.tuto.Clone();
            PageManager.Instance.ClosePage("Popup_Tutorial");
            Util.FindChildRecursive(base.gameObject, "timer").SetActive(false);
        }       
    }

    /// <summary>
    /// In a captain fight both captains and both containers are shown, and both sides get a win
    /// sound.
    /// </summary>
    private void SetDisplay(Notice_RollCombatDiceForCaptainCombatAsk _notice)
    {        
        this.InitBattleGUI();
        this.goCap_Me.SetActive(true);
        this.goCap_You.SetActive(true);
        this.go_Me.SetActive(true);
        this.go_You.SetActive(true);

        this.win_sound_me = GameGUIManager.Instance.capWinSoundID_Me;
        this.win_sound_you = GameGUIManager.Instance.capWinSoundID_You;
    }
    /// <summary>
    /// The stored callback is fired by CompleteBattleMe once the last of this player's dice
    /// finishes. Because the check happens only when a die finishes, it must be set before that
    /// moment.
    /// </summary>
    private void SetCompleteDeleMe(DeleGenericNoParam _dele)
    {
        this.dele_complete_dice_me = _dele;
    }
    /// <summary>
    /// Counterpart for the opponent's dice, fired by CompleteBattleYou.
    /// </summary>
    private void SetCompleteDeleYou(DeleGenericNoParam _dele)
    {
        this.dele_complete_dice_you = _dele;
    }

    /// <summary>
    /// The notice's who uid, compared with the local uid, decides which side is the fighter. Only
    /// that side's captain is shown and gets a win sound, and the building on the other side is
    /// shown with the tile's kind and level. With the local player fighting and red_my_color true,
    /// a level 2 tile plays "blue_idle_02" on the opponent's building.
    /// </summary>
    void SetDisplay(Notice_RollCombatDiceForSiegeWarAsk _notice)
    {
        bool me;

        if (_notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            me = true;
            this.win_sound_me = GameGUIManager.Instance.capWinSoundID_Me;
            this.win_sound_you = string.Empty;
        }
        else
        {
            me = false;
            this.win_sound_me = string.Empty;
            this.win_sound_you = GameGUIManager.Instance.capWinSoundID_You;
        }

        this.InitBattleGUI();
        this.go_Me.SetActive(true);
        this.go_You.SetActive(true);

        // When the tile cannot be found, the method returns after showing the containers, so no
        // building appears.
        TileController tc = TileManager.Instance.GetTileController(_notice.tile);
        if(null == tc)
        {
            Util.Log("Can't Find TileController", LogOption.FIRST, "FF0000");
            return;
        }
        
        GameObject tCont = null;
        string response = string.Empty;
        // 타일에 맞게 타일 띄우고
        if (me)
        {
            // 유저는 파이터
            goCap_Me.SetActive(true);

            // 행동 타일 띄우기
            if (tc.healTile == true)        // 치료 타일일때
            {
                tCont = goTileHeal_You;
            }
            if (tc.attackHealTile == true)  // 공격 치료 타일 일때
            {
                tCont = goTileAttackHeal_You;
            }
            if (tc.attackTile == true)      // 공격 타일 일때
            {
                tCont = goTileAttack_You;
            }

            // 레벨 타일 띄우기
            if(GameGUIManager.Instance.red_my_color)
            {
                if (tc.level == 1)              // 1단계 타일일때
                {
                    response = "blue_idle_01";
                }
                if (tc.level == 2)              // 2단계 타일일때
                {
                    response = "blue_idle_02";
                }
            }
            else
            {
                if (tc.level == 1)              // 1단계 타일일때
                {
                    response = "red_idle_01";
                }
                if (tc.level == 2)              // 2단계 타일일때
                {
                    response = "red_idle_02";
                }
            }
            
        }
        else
        {
            // 상대는 파이터
            goCap_You.SetActive(true);

            // 행동 타일 띄우기
            if (tc.healTile == true)        // 치료 타일일때
            {
                tCont = goTileHeal_Me;
            }
            if (tc.attackHealTile == true)  // 공격 치료 타일 일때
            {
                tCont = goTileAttackHeal_Me;
            }
            if (tc.attackTile == true)      // 공격 타일 일때
            {
                tCont = goTileAttack_Me;
            }

            // 레벨 타일 띄우기
            if (GameGUIManager.Instance.red_my_color)
            {
                if (tc.level == 1)              // 1단계 타일일때
                {
                    response = "red_idle_01";
                }
                if (tc.level == 2)              // 2단계 타일일때
                {
                    response = "red_idle_02";
                }
            }
            else
            {
                if (tc.level == 1)              // 1단계 타일일때
                {
                    response = "blue_idle_01";
                }
                if (tc.level == 2)              // 2단계 타일일때
                {
                    response = "blue_idle_02";
                }
            }
        }

        tCont.SetActive(true);
        tCont.GetComponentInChildren<Animator>().Play(response, 0, 0f);       
    }

    /// <summary>
    /// The Euler z angle lies between 0 and 360, and values above 180 are shifted to signed form
    /// before sending: 350 becomes -10 and 90 stays 90. With BattleType none neither request is
    /// sent.
    /// </summary>
    private void OnClickRoll(float _gagebar)
    {
        float gagebar = _gagebar;
        if (gagebar > 180.0f)
            gagebar -= 360f;

        if (this.battle_type == BattleType.captain)
        {
            InGameManager.Instance.FightCaptainRollDice(gagebar);
        }
        if (this.battle_type == BattleType.fotress)
        {
            InGameManager.Instance.FightFortressRollDice(gagebar);
        }
    }

    /// <summary>
    /// Turns off any tutorial pointer, hides the roll widget, stops the countdown and switches off
    /// the timer sound.
    /// </summary>
    private void HideRoll()
    {
        if (null != GameGUIManager.Instance.tutorial)
        {
            GameGUIManager.Instance.tutorial.SetTutorialOff();
        }
        this.anim_roll.Play("disappear", 0, 0f);
        this.twPass.Kill();
        SoundManager.Instance.PlayEffectTimer_Off();
    }

    /// <summary>
    /// Picks the stronger crush when the winner's value exceeds half of dice_max, using integer
    /// division: with dice_max 12 the threshold is 6, so 7 or more gives "FX_fight_crush_02". The
    /// effect goes on the loser's anchor, and a draw spawns none. StartCoroutine cannot run on an
    /// inactive object in Unity, so in that case cleanup and close happen at once.
    /// </summary>
    private void PlayResult(int _me, int _you)
    {
         if (_me > _you)
         {
             if (_me > GameGUIManager.Instance.dice_max / 2)
             {
                 this.SetEffectDamaged(this.trEffectDamagedOther2, this.effectNameBuffMe, this.effectNameBuffOther, "FX_fight_crush_02");
             }
             else
             {
                 this.SetEffectDamaged(this.trEffectDamagedOther1, this.effectNameBuffMe, this.effectNameBuffOther, "FX_fight_crush_01");
             }
         }
        if (_me < _you)
        {           
             if (_you > GameGUIManager.Instance.dice_max / 2)
             {
                 this.SetEffectDamaged(this.trEffectDamagedMe2, this.effectNameBuffMe, this.effectNameBuffOther, "FX_fight_crush_02");
             }
             else
             {
                 this.SetEffectDamaged(this.trEffectDamagedMe1, this.effectNameBuffMe, this.effectNameBuffOther, "FX_fight_crush_01");
             }
        }

        if (gameObject.activeInHierarchy == true)
        {
            StartCoroutine(this.ProcessPlayResult(_me, _you));
        }
        else
        {
            this.OnDisappearEnd();
        }
    }

    /// <summary>
    /// With no buff names the plain crush effect is shown. Otherwise each non-empty buff effect is
    /// shown and the plain crush is skipped. The last argument is baseCount + PageCount * basePer
    /// plus 80 or 81; for example, with baseCount 1000, basePer 100 and PageCount 2 the values are
    /// 1280 and 1281.
    /// </summary>
    private void SetEffectDamaged(Transform _tr, string _buffMe, string _buffYou, string _damaged)
    {
        if (string.IsNullOrEmpty(_buffMe) && string.IsNullOrEmpty(_buffYou))
        {
            Util.ShowSkillEffect(_damaged, _tr, this.baseCount + this.PageCount * this.basePer + 80);
        }
        else
        {
            if (string.IsNullOrEmpty(_buffMe) == false)
            {
                Util.ShowSkillEffect_BattleBuff(_buffMe, _tr, this.baseCount + this.PageCount * this.basePer + 81);
            }
            if (string.IsNullOrEmpty(_buffYou) == false)
            {
                Util.ShowSkillEffect_BattleBuff(_buffYou, _tr, this.baseCount + this.PageCount * this.basePer + 80);
            }            
        }
    }

    /// <summary>
    /// Writes both dice values into the animator's integer parameters, then plays one of three
    /// attack states. A draw plays no win sound. The coroutine yields once, and the rest of the
    /// sequence is driven by animation events.
    /// </summary>
    private IEnumerator ProcessPlayResult(int _me, int _you)
	{
        this.anim_battle.SetInteger("damage_b", _me);
        this.anim_battle.SetInteger("damage_r", _you);
        if (_me > _you)
        {
            this.anim_battle.Play("battle_attack_blue");
            SoundManager.Instance.PlayEffect_ID(this.win_sound_me, false, true);
        }
        if (_me < _you)
        {
            this.anim_battle.Play("battle_attack_red");
            SoundManager.Instance.PlayEffect_ID(this.win_sound_you, false, true);
        }
        if (_me == _you)
        {
            this.anim_battle.Play("battle_attack_draw");
        }

        yield return null;
    }

    /// <summary>
    /// Captain result. The callback is kept until Close runs it. Both health values come straight
    /// from the arguments before any animation plays. The lower die is the damaged side and a tie
    /// damages neither, so _me 5 against _you 3 sets damaged_you, and result_dmg is applied when
    /// the "red" event reaches dice_damage.
    /// </summary>
    public void PlayResultDamagedMeYou(int _me, int _you, int _meHP, int _youHP, int _dmg, DeleGenericNoParam _dele)
    {
        this.dele_complete_captain_fight = _dele;

        this.result_dice_me = _me;
        this.result_dice_you = _you;

        this.result_dmg = _dmg;

        InGameManager.Instance.myHealth = _meHP;
        InGameManager.Instance.yourHealth = _youHP;
        
        this.lbDamage_Me.text = _dmg.ToString();
        this.lbDamage_Other.text = _dmg.ToString();

        this.damaged_me = false;
        this.damaged_you = false;
        this.damaged_gold = false;

        if (_me < _you)
        {
            damaged_me = true;
        }
        if (_me > _you)
        {
            damaged_you = true;
        }

        this.PlayResult(_me, _you);
    }

    /// <summary>
    /// Fortress result. The giver and the receiver are mapped to this player or the opponent by
    /// uid. In both branches only the giver's side can be marked damaged, and only when the giver's
    /// die is lower than the receiver's.
    /// </summary>
    public void PlayResultFortress(Notice_ReplySiegeWarAsk_Battle _notice, DeleGenericNoParam _dele)
    {
        this.dele_complete_fortress_fight = _dele;
        
        this.damaged_me = false;
        this.damaged_you = false;
        this.damaged_gold = false;

        if (_notice.giver.uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            this.result_dice_me = _notice.giver_dice.ResultNo;
            this.result_dice_you = _notice.receiver_dice.ResultNo;

            this.result_dmg = _notice.totdmg;

            InGameManager.Instance.myHealth = _notice.giver.curHP;
            InGameManager.Instance.yourHealth = _notice.receiver.curHP;

            if (this.result_dice_me < this.result_dice_you)
            {
                damaged_me = true;
            }
        }
        else
        {
            this.result_dice_me = _notice.receiver_dice.ResultNo;
            this.result_dice_you = _notice.giver_dice.ResultNo;

            this.result_dmg = _notice.totdmg;

            InGameManager.Instance.myHealth = _notice.receiver.curHP;
            InGameManager.Instance.yourHealth = _notice.giver.curHP;

            if (this.result_dice_me > this.result_dice_you)
            {
                damaged_you = true;
            }
        }
         
        this.lbDamage_Me.text = _notice.totdmg.ToString();
        this.lbDamage_Other.text = _notice.totdmg.ToString();

        this.PlayResult(result_dice_me, result_dice_you);
    }

    /// <summary>
    /// The first value always goes to dice_me[0]. A second value goes to the extra 6-sided die when
    /// it is below 7, or to the extra 8-sided die when it is 7 or 8. For example, [4, 7] rolls
    /// dice_me[0] to 4 and dice_me[2] to 7 and sets the counter to 2. Each rolled die reports back
    /// through CompleteBattleMe.
    /// </summary>
    void RollDiceFightMe(List<int> _diceNumList)
    {
        this.countCompleteDice_Me = _diceNumList.Count;

        this.dice_me[0].ShowDice();
        this.dice_me[0].transform.parent.localScale = Vector3.one * 0.5f;
        this.dice_me[0].RollDice_Me(_diceNumList[0], false, this.CompleteBattleMe);

        if (this.countCompleteDice_Me > 1)
        {
            if (_diceNumList[1] < 7)
            {
                this.dice_me[1].ShowDice();
                this.dice_me[1].transform.parent.localScale = Vector3.one * 0.5f;
                this.dice_me[1].RollDice_Me(_diceNumList[1], false, this.CompleteBattleMe);
            }
            if (6 < _diceNumList[1] && _diceNumList[1] < 9)
            {
                this.dice_me[2].ShowDice();
                this.dice_me[2].transform.parent.localScale = Vector3.one * 0.5f;
                this.dice_me[2].RollDice_Me(_diceNumList[1], false, this.CompleteBattleMe);
            }
        }

        if(GameGUIManager.Instance.dice_max == 12)
        {
            SoundManager.Instance.PlayEffect_RollDice();
        }
        else
        {
            SoundManager.Instance.PlayEffect_RollDice();
        }
    }

    /// <summary>
    /// false means the roll is over and the widget is hidden. true replays the roll widget in the
    /// "battle_roll_even" state and unlocks the button, so another press and release can send a new
    /// angle.
    /// </summary>
    void RollDiceFightMe_Cri(bool _cri)
    {
        if (_cri == false)
        {
            this.HideRoll();
        }
        else
        {
            this.anim_roll.Play("battle_roll_even", 0, 0.0f);
            this.Lock(false);

            if (null != GameGUIManager.Instance.tutorial)
            {
                GameGUIManager.Instance.tutorial.SetTutorialOff();
            }

            SoundManager.Instance.PlayEffect_ID("EF_224", false, false);
        }
    }

    /// <summary>
    /// Mirror of RollDiceFightMe for the opponent's dice, reporting through CompleteBattleYou.
    /// </summary>
    void RollDiceFightYou(List<int> _diceNumList)
    {
        this.countCompleteDice_You = _diceNumList.Count;

        this.dice_you[0].ShowDice();
        this.dice_you[0].transform.parent.localScale = Vector3.one * 0.5f;
        this.dice_you[0].RollDice_You(_diceNumList[0], false, this.CompleteBattleYou);

        if (this.countCompleteDice_You > 1)
        {
            if (_diceNumList[1] < 7)
            {
                this.dice_you[1].ShowDice();
                this.dice_you[1].transform.parent.localScale = Vector3.one * 0.5f;
                this.dice_you[1].RollDice_You(_diceNumList[1], false, this.CompleteBattleYou);
            }
            if (6 < _diceNumList[1] && _diceNumList[1] < 9)
            {
                this.dice_you[2].ShowDice();
                this.dice_you[2].transform.parent.localScale = Vector3.one * 0.5f;
                this.dice_you[2].RollDice_You(_diceNumList[1], false, this.CompleteBattleYou);
            }
        }

        if (GameGUIManager.Instance.dice_max == 12)
        {
            SoundManager.Instance.PlayEffect_RollDice();
        }
        else
        {
            SoundManager.Instance.PlayEffect_RollDice();
        }
    }

    /// <summary>
    /// Called as each of this player's dice finishes. When the counter drops below 1, the stored
    /// callback runs once and is cleared.
    /// </summary>
    void CompleteBattleMe()
    {
        this.countCompleteDice_Me--;

        if (this.countCompleteDice_Me < 1 && this.dele_complete_dice_me != null)
        {
            this.dele_complete_dice_me();
            this.dele_complete_dice_me = null;
        }
    }

    /// <summary>
    /// Opponent counterpart of CompleteBattleMe.
    /// </summary>
    void CompleteBattleYou()
    {     
        this.countCompleteDice_You--;
        
        if (this.countCompleteDice_You < 1 && this.dele_complete_dice_you != null)
        {
            this.dele_complete_dice_you();
            this.dele_complete_dice_you = null;
        }
    }

    /// <summary>
    /// These overrides give the base popup's yes, no and close actions nothing to do; this page
    /// closes through OnDisappearEnd.
    /// </summary>
    public override void OnClickYes()
    {

    }
    public override void OnClickNo()
    {
    }
    public override void OnClickClose()
    {
    }

    #region 버프

    /// <summary>
    /// The caster's uid decides whether the buff is shown on this player's side or on the
    /// opponent's.
    /// </summary>
    public void SetBuff(long _caster, int _efidx, CompleteSubNotification _dele)
    {
        if (_caster == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            this.SetBuffMe(_efidx, _dele);
        }
        else
        {
            this.SetBuffOther(_efidx, _dele);
        }
    }
    /// <summary>
    /// Looks up the skill effect by index. The icon comes from eft_script_sub, and
    /// eft_script_finish is kept for the next PlayResult. The buff plays on animator layer 1, and
    /// _dele runs when "battle_add_buff_me" completes.
    /// </summary>
    private void SetBuffMe(int _efidx, CompleteSubNotification _dele)
    {
        DLL_DataTables.InGames.SkillEffectRuleDesc skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => p.efidx == _efidx);

        Util.FindChildRecursive(base.gameObject, "buff_icon_me").GetComponent<UISprite>().spriteName = skill.eft_script_sub;
        this.anim_battle.Play("battle_add_buff_me", 1, 0);
        this.effectNameBuffMe = skill.eft_script_finish;
        this.dele_win_add_buff_me = _dele;
    }
    /// <summary>
    /// Same as SetBuffMe, but for the opponent's side on animator layer 2.
    /// </summary>
    private void SetBuffOther(int _efidx, CompleteSubNotification _dele)
    {
        DLL_DataTables.InGames.SkillEffectRuleDesc skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => p.efidx == _efidx);

        Util.FindChildRecursive(base.gameObject, "buff_icon_other").GetComponent<UISprite>().spriteName = skill.eft_script_sub;
        this.anim_battle.Play("battle_add_buff_other", 2, 0);
        this.effectNameBuffOther = skill.eft_script_finish;
        this.dele_win_add_buff_other = _dele;
    }
    #endregion
    /// <summary>
    /// Handles animation-completion names with independent checks. On "appear", the tutorial
    /// pointer is placed on the roll button once and the held step is cleared, then the roll widget
    /// and the timer sound start. "attack_red" hides this player's dice and "attack_blue" hides the
    /// opponent's.
    /// </summary>
    private void OnCompleteAnimPage(string _name)
    {
        if (_name.Equals("appear"))
        {
            if (null != this.tuto_desc)
            {
                if (null != GameGUIManager.Instance.tutorial)
                {
                    GameGUIManager.Instance.tutorial.SetTutorialOn_Object(
                        this.tuto_desc,
                        Util.FindChildRecursive(base.gameObject, "Button_Battl_Roll"),
                        Util.FindChildRecursive(Util.FindChildRecursive(base.gameObject, "Button_Battl_Roll"), "Sprite_RollBg"));
                }

                this.tuto_desc = null;
            }
            
            this.anim_roll.Play("roll_appear", 0, 0);
            SoundManager.Instance.PlayEffectTimer_On("EF_14");
        }
        if (_name.Equals("disappear"))
        {
            this.OnDisappearEnd();
        }

        if (_name.Equals("attack_red"))
        {
            foreach (DiceController_Animator dcAni in this.dice_me)
            {
                dcAni.transform.parent.localScale = Vector3.zero;
                dcAni.HideDice();
            }
        }

        if (_name.Equals("attack_blue"))
        {
            foreach (DiceController_Animator dcAni in this.dice_you)
            {
                dcAni.transform.parent.localScale = Vector3.zero;
                dcAni.HideDice();
            }
        }

        if (_name.Equals("battle_add_buff_me") && this.dele_win_add_buff_me != null)
        {
            this.dele_win_add_buff_me();
            this.dele_win_add_buff_me = null;
        }
        if (_name.Equals("battle_add_buff_other") && this.dele_win_add_buff_other != null)
        {
            this.dele_win_add_buff_other();
            this.dele_win_add_buff_other = null;
        }
    }

    /// <summary>
    /// Returns both buff layers to idle, unloads every spawned effect, jumps the roll widget to the
    /// end of "disappear" (normalized time 1), asks PageManager to close this page by its object
    /// name and stops the timer sound.
    /// </summary>
    private void OnDisappearEnd()
    {
        this.anim_battle.Play("battle_add_buff_me_idle", 1, 0);
        this.anim_battle.Play("battle_add_buff_other_idle", 2, 0);
        
        this.RemoveEffectDamaged(this.trEffectDamagedOther1);
        this.RemoveEffectDamaged(this.trEffectDamagedOther2);
        this.RemoveEffectDamaged(this.trEffectDamagedMe1);
        this.RemoveEffectDamaged(this.trEffectDamagedMe2);

        this.anim_roll.Play("disappear", 0, 1f);

        PageManager.Instance.ClosePage(this.gameObject.name);
        SoundManager.Instance.PlayEffectTimer_Off();
    }

    /// <summary>
    /// Walks the children from the last one back to the first, so removing a child does not shift
    /// the indices still to be visited. With no children the loop does not run.
    /// </summary>
    private void RemoveEffectDamaged(Transform _tr)
    {
        int count = _tr.childCount - 1;
        for (int i = count; i >= 0; i--)
        {
            ObjectLoader.Instance.Unload(_tr.GetChild(i).gameObject);
        }
    }
}
