/*
 * Runs a boss battle page in which one player, either the local user or the other side, rolls
 * against a boss. Awake and SetDice build the UI references and dice once. SetPageData then picks
 * the side from the notice's uid and starts a pass timer for the local player. Pressing the roll
 * button spins a needle, and its angle goes to InGameManager.FightBossRollDice. Later notices
 * drive the RollDiceFight methods, SetBuff and PlayResultBoss, which store results, buff effect
 * names and one-shot completion delegates in shared fields. Name-keyed handlers such as
 * OnCompleteAnimPage, dice_disappear and dice_damage then hide dice, apply HP and end in
 * OnDisappearEnd, which closes the page.
 */
using DG.Tweening;
using DLL_Common.Protocol.GameRoom;
using DLL_DataTables.BattleBoards;
using DLL_DataTables.InGames;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Uses PageCount and the baseCount/basePer sort offsets from PageController; Open is an override
/// that receives the page count.
/// </summary>
public class PageController_Ingame_Battle_Boss : PageController {
    /// <summary>
    /// Both damage labels are given the same total damage value in PlayResultBoss.
    /// </summary>
    private UILabel lbDamage_User;
    private UILabel lbDamage_Boss;
    /// <summary>
    /// Battle animator: layer 0 carries the appear/attack flow, layer 1 the user buff icon and
    /// layer 2 the boss buff icon, as used by the Play calls below.
    /// </summary>
    private Animator anim_battle;

    // roll
    private Animator anim_roll;
    /// <summary>
    /// Needle tween; the z angle where it stops is what OnClickRoll sends as the roll input.
    /// </summary>
    private TweenRotation twrRoll;
    /// <summary>
    /// Dice results and total damage copied from the last Notice_BossCombat; result_dmg is reused
    /// later in dice_damage.
    /// </summary>
    private int result_dice_user;
    private int result_dice_boss;
    private int result_dmg;
    /// <summary>
    /// Set strictly from the dice comparison in PlayResultBoss; on a draw both stay false, so
    /// dice_damage changes no HP.
    /// </summary>
    private bool damaged_user;
    private bool damaged_boss;

    // dice doll
    private List<DiceController_Animator> dice_user = new List<DiceController_Animator>();
    /// <summary>
    /// Layout fixed by SetDice: dice_user is [me die, other die, extra d6, extra d8] and dice_boss
    /// is [main boss die, extra d6, extra d8]; the roll methods index these slots directly.
    /// </summary>
    private List<DiceController_Animator> dice_boss = new List<DiceController_Animator>();

    // me 용
    private Transform trMe;
    /// <summary>
    /// Side containers; InitBattleGUI hides both and SetPageData re-shows only the side that is
    /// rolling.
    /// </summary>
    private Transform trYou;

    public enum Player {
        me, other
    }
    /// <summary>
    /// Written by both SetPageData and PlayResultBoss from uid comparisons; read by
    /// OnCompleteAnimPage and dice_damage.
    /// </summary>
    public Player player;

    // effect - damaged
    private Transform trEffectDamagedBoss1;
    /// <summary>
    /// Anchors under the "other" (boss) and "me" (user) subtrees; SetEffectDamaged spawns effects
    /// under them and OnDisappearEnd unloads those children.
    /// </summary>
    private Transform trEffectDamagedBoss2;
    private Transform trEffectDamagedUser1;
    private Transform trEffectDamagedUser2;

    // buff icon - effectName
    private string effectNameBuffUser = string.Empty;
    /// <summary>
    /// Empty means no buff this fight; Open resets both, and SetBuffUser/SetBuffBoss fill them for
    /// SetEffectDamaged to use in place of the plain crush effect.
    /// </summary>
    private string effectNameBuffBoss = string.Empty;

    /// <summary>
    /// Pass timer pieces: spark particle, countdown slider and the DOTween tween that drives the
    /// slider.
    /// </summary>
    private GameObject goPassParticle;
    private UISlider slider_pass;
    private float pass_time;
    private Tweener twPass;

    // 도움말
    private TutoStepDesc tuto_desc = null;
    /// <summary>
    /// Collider of the roll button; Lock toggles it to block or allow presses.
    /// </summary>
    private BoxCollider bcBattleRoll;

    // 무기 획득 연출
    private GameObject goCap_Me;
    /// <summary>
    /// Captain objects created lazily by InitBattleGUI and kept for the life of the page.
    /// </summary>
    private GameObject goCap_You;

    // 무기 연출 애니끝나면 주사위처리
    private DeleGenericNoParam deleCompleteReadyRollDice;

    // 무기 애니끝나면 MessageManager.Instance.DoneCaptainFight 메세지 보내기
    private DeleGenericNoParam deleCompleteCaptainFight;

    /// <summary>
    /// Dice still rolling per side; the roll methods set them to the number of values, and each die
    /// completion counts down until the side's delegate fires.
    /// </summary>
    private int countCompleteDice_User;
    private int countCompleteDice_Boss;
    private DeleGenericNoParam deleCompleteDiceUser;
    private DeleGenericNoParam deleCompleteDiceBoss;

    // 버프 획득 연출
    private CompleteSubNotification deleAddBuff_User;
    /// <summary>
    /// Invoked once when the matching buff animation reports completion, then cleared.
    /// </summary>
    private CompleteSubNotification deleAddBuff_Boss;


    /// <summary>
    /// Resolves children by fixed names, so renaming those objects in the prefab breaks this
    /// lookup.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        this.lbDamage_User = Util.FindChildRecursive(this.gameObject, "Label_Damage_User").GetComponent<UILabel>();
        this.lbDamage_Boss = Util.FindChildRecursive(this.gameObject, "Label_Damage_Boss").GetComponent<UILabel>();
        this.anim_battle = Util.FindChildRecursive(this.gameObject, "battle").GetComponent<Animator>();
        // Points the battle animator's event listener at this page's object.
        this.anim_battle.GetComponent<AnimEventListener>().parent = this.gameObject;

        this.anim_roll = Util.FindChildRecursive(this.gameObject, "roll").GetComponent<Animator>();

        this.twrRoll = Util.FindChildRecursive(this.gameObject, "Needle_dummy").GetComponent<TweenRotation>();

        // NGUI EventDelegate binds by method name, so this string must match the handler's name
        // exactly.
        EventDelegate finishedEvent = new EventDelegate(this, "OnFishdedRoll");
        this.twrRoll.onFinished.Clear();
        this.twrRoll.onFinished.Add(finishedEvent);

        // Parks the needle at its start rotation and keeps the tween idle until OnPress enables
        // it.
        this.twrRoll.value = Quaternion.Euler(twrRoll.from);
        this.twrRoll.enabled = false;

        this.bcBattleRoll = Util.FindChildRecursive(this.gameObject, "Button_Battl_Roll").GetComponent<BoxCollider>();

        // The trigger is added at runtime; clearing the lists first keeps exactly one press and
        // one release handler.
        UIEventTrigger eventTrigger = Util.FindChildRecursive(this.gameObject, "Button_Battl_Roll").AddComponent<UIEventTrigger>();

        EventDelegate pressEvent = new EventDelegate(this, "OnPress");
        eventTrigger.onPress.Clear();
        eventTrigger.onPress.Add(pressEvent);

        EventDelegate releaseEvent = new EventDelegate(this, "OnRelease");
        eventTrigger.onRelease.Clear();
        eventTrigger.onRelease.Add(releaseEvent);

        this.trMe = Util.FindChildRecursive(this.gameObject.transform, "Container_me");
        this.trYou = Util.FindChildRecursive(this.gameObject.transform, "Container_other");


        this.trEffectDamagedBoss1 = Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "other"), "FX_fight_crush_01").transform;
        this.trEffectDamagedBoss2 = Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "other"), "FX_fight_crush_02").transform;
        this.trEffectDamagedUser1 = Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "me"), "FX_fight_crush_01").transform;
        this.trEffectDamagedUser2 = Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "me"), "FX_fight_crush_02").transform;

        this.goPassParticle = Util.FindChildRecursive(this.gameObject, "FX_roll_spark");
        this.slider_pass = Util.FindChildRecursive(this.gameObject, "ProgressBar_Timer").GetComponent<UISlider>();
        this.pass_time = 10;
    }

    /// <summary>
    /// Expects dice_max_me, dice_max_you and dice_max each to be 6 or 8; those values choose the d6
    /// or d8 prefab, and any other value leaves that object unassigned.
    /// </summary>
    public void SetDice() {
        GameObject dice_me = null;
        GameObject dice_you = null;
        GameObject dice_main_boss = null;

        if (GameGUIManager.Instance.dice_max_me == 6) {
            dice_me = (GameObject)GameObject.Instantiate(GameGUIManager.Instance.pre_battle_dice6);
        }
        if (GameGUIManager.Instance.dice_max_me == 8) {
            dice_me = (GameObject)GameObject.Instantiate(GameGUIManager.Instance.pre_battle_dice8);
        }
        if (GameGUIManager.Instance.dice_max_you == 6) {
            dice_you = (GameObject)GameObject.Instantiate(GameGUIManager.Instance.pre_battle_dice6);
        }
        if (GameGUIManager.Instance.dice_max_you == 8) {
            dice_you = (GameObject)GameObject.Instantiate(GameGUIManager.Instance.pre_battle_dice8);
        }
        if (GameGUIManager.Instance.dice_max == 6) {
            dice_main_boss = (GameObject)GameObject.Instantiate(GameGUIManager.Instance.pre_battle_dice6);
        }
        if (GameGUIManager.Instance.dice_max == 8) {
            dice_main_boss = (GameObject)GameObject.Instantiate(GameGUIManager.Instance.pre_battle_dice8);
        }

        dice_me.name = "dice_me";
        dice_you.name = "dice_you";

        // Both the local and other player's main dice hang under Dummy_Me, because only one of
        // them is shown per fight.
        Util.AttachTransform(dice_me, Util.FindChildRecursive(this.gameObject, "Dummy_Me").transform);
        dice_user.Add(dice_me.GetComponent<DiceController_Animator>());
        Util.AttachTransform(dice_you, Util.FindChildRecursive(this.gameObject, "Dummy_Me").transform);
        dice_user.Add(dice_you.GetComponent<DiceController_Animator>());
        Util.AttachTransform(dice_main_boss, Util.FindChildRecursive(this.gameObject, "Dummy_Boss").transform);
        dice_boss.Add(dice_main_boss.GetComponent<DiceController_Animator>());

        // Extra d6 and d8 dice for a possible second roll value on each side; the roll methods
        // pick between them by that value.
        GameObject dice6_me_2 = (GameObject)GameObject.Instantiate(GameGUIManager.Instance.pre_battle_dice6);
        Util.AttachTransform(dice6_me_2, Util.FindChildRecursive(this.gameObject, "Dummy_Me_2").transform);
        GameObject dice8_me_2 = (GameObject)GameObject.Instantiate(GameGUIManager.Instance.pre_battle_dice8);
        Util.AttachTransform(dice8_me_2, Util.FindChildRecursive(this.gameObject, "Dummy_Me_2").transform);
        GameObject dice6_boss_2 = (GameObject)GameObject.Instantiate(GameGUIManager.Instance.pre_battle_dice6);
        Util.AttachTransform(dice6_boss_2, Util.FindChildRecursive(this.gameObject, "Dummy_Boss_2").transform);
        GameObject dice8_boss_2 = (GameObject)GameObject.Instantiate(GameGUIManager.Instance.pre_battle_dice8);
        Util.AttachTransform(dice8_boss_2, Util.FindChildRecursive(this.gameObject, "Dummy_Boss_2").transform);

        dice_user.Add(dice6_me_2.GetComponent<DiceController_Animator>());
        dice_user.Add(dice8_me_2.GetComponent<DiceController_Animator>());
        dice_boss.Add(dice6_boss_2.GetComponent<DiceController_Animator>());
        dice_boss.Add(dice8_boss_2.GetComponent<DiceController_Animator>());

        // Every die starts hidden with its parent scaled to zero; the roll methods restore the
        // scale when a die is shown.
        foreach (DiceController_Animator iter in dice_user) {
            iter.transform.parent.localScale = Vector3.zero;
            iter.HideDice();
        }
        foreach (DiceController_Animator iter in dice_boss) {
            iter.transform.parent.localScale = Vector3.zero;
            iter.HideDice();
        }
    }

    private string win_sound_user = string.Empty;

    /// <summary>
    /// Shows the stage mask and background matching the board's boss: boss_id 1 enables child 0,
    /// boss_id 3 child 2; with no matching map, child 0 is used.
    /// </summary>
    void Start() {
        BattleMapDesc bmd = ConfigData.theBattleBoardDataTable.map_list.Find(p => p.tilelist_key == GameGUIManager.Instance.tilelistKey);

        if (bmd == null) {
            Util.FindChildRecursive(this.gameObject, "Mask_stage").transform.GetChild(0).gameObject.SetActive(true);

            Util.FindChildRecursive(this.gameObject, "Sprite_BG").transform.GetChild(0).gameObject.SetActive(true);
        } else {
            Util.FindChildRecursive(this.gameObject, "Mask_stage").transform.GetChild(bmd.boss_id - 1).gameObject.SetActive(true);

            Util.FindChildRecursive(this.gameObject, "Sprite_BG").transform.GetChild(bmd.boss_id - 1).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Per-open reset: clears the previous fight's buff effect names, rewinds the needle, stops any
    /// pass timer, idles the roll animator and re-enables the roll button.
    /// </summary>
    protected override void Open(int _pageCount) {
        effectNameBuffUser = string.Empty;
        effectNameBuffBoss = string.Empty;

        this.twrRoll.value = Quaternion.Euler(twrRoll.from);

        this.PageCount = _pageCount;
        this.twPass.Kill(false);
        this.anim_roll.Play("idle", 0, 0);

        Lock(false);
    }

    /// <summary>
    /// Fires the captain-fight completion handed in by PlayResultBoss, then clears it so a second
    /// Close does not fire it again.
    /// </summary>
    public override void Close() {
        base.Close();

        if (this.deleCompleteCaptainFight != null) {
            this.deleCompleteCaptainFight();

            this.deleCompleteCaptainFight = null;
        }
    }


    /// <summary>
    /// Tween callback; the value falls from 1 to 0 across the timeout.
    /// </summary>
    private void DoingPassTimer(float _value) {
        this.slider_pass.value = _value;
    }

    /// <summary>
    /// The tween can complete after the page has been deactivated, so the roll is only hidden while
    /// the page is active.
    /// </summary>
    private void OnPassTimeout() {
        if (this.gameObject.activeInHierarchy) {
            HideRoll();
        }
    }

    /// <summary>
    /// Prepares a fight from the server's ask notice: the side is chosen by comparing the notice's
    /// uid with the local account uid, and only that side's captain and container are shown.
    /// </summary>
    private void SetPageData(Notice_RollCombatDiceForBossCombatAsk _notice) {

        this.InitBattleGUI();

        if (_notice.who.uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid) {
            player = Player.me;
            this.goCap_Me.SetActive(true);
            this.trMe.gameObject.SetActive(true);
        } else {
            player = Player.other;
            this.goCap_You.SetActive(true);
            this.trYou.gameObject.SetActive(true);
        }

        anim_battle.Play("boss_battle_ui_appear", 0, 0);

        // Pass
        if (_notice.who.uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid) {
            this.goPassParticle.SetActive(true);
            this.slider_pass.value = 1;
            this.twPass = DOVirtual.Float(1, 0, _notice.timeout, DoingPassTimer).SetEase(Ease.Linear);
            this.twPass.OnComplete(this.OnPassTimeout);
        }
        // Pass


        this.tuto_desc = null;
        // With a tutorial step the timer object is hidden and a copy of the step is kept until the
        // appear animation completes in OnCompleteAnimPage.
        if (_notice.tuto != null) {
            PageManager.Instance.ClosePage("Popup_Tutorial");
            Util.FindChildRecursive(this.gameObject, "timer").SetActive(false);
            this.tuto_desc = UtilEX.Clone(_notice.tuto);
        }
    }

    /// <summary>
    /// Creates each captain only once, from a resource path built from its captain ID. It parents
    /// the captain to a child of the container named after that ID if one exists, otherwise to the
    /// container itself.
    /// </summary>
    private void InitBattleGUI() {
        if (null == this.goCap_Me) {
            string _path = "UI/Ingame/Unit/Captain/Spine/" + "Captain_" + GameGUIManager.Instance.capID_Me.ToString() + "_Me";
            this.goCap_Me = ObjectLoader.Instance.MakeGO(_path);

            Transform _dummy = Util.FindChildRecursive(this.trMe, GameGUIManager.Instance.capID_Me.ToString());
            if (null != _dummy) {
                Util.AttachTransform(this.goCap_Me, _dummy);
            } else {
                Util.AttachTransform(this.goCap_Me, this.trMe);
            }

            AnimController _anim = this.goCap_Me.GetComponent<AnimController>();
            // Third argument is PageCount*100+4, e.g. 304 for page count 3.
            _anim.InitAnim("idle", true, this.PageCount * 100 + 4, false);
        }

        if (null == this.goCap_You) {
            string _path = "UI/Ingame/Unit/Captain/Spine/" + "Captain_" + GameGUIManager.Instance.capID_You.ToString() + "_You";
            this.goCap_You = ObjectLoader.Instance.MakeGO(_path);

            Transform _dummy = Util.FindChildRecursive(this.trYou, GameGUIManager.Instance.capID_You.ToString());
            if (null != _dummy) {
                Util.AttachTransform(this.goCap_You, _dummy);
            } else {
                Util.AttachTransform(this.goCap_You, this.trYou);
            }

            AnimController _anim = this.goCap_You.GetComponent<AnimController>();
            _anim.InitAnim("idle", true, this.PageCount * 100 + 4, false);
        }

        // Both sides are left hidden here; SetPageData re-enables the side that is rolling.
        this.trMe.gameObject.SetActive(false);
        this.trYou.gameObject.SetActive(false);

        this.goCap_Me.SetActive(false);
        this.goCap_You.SetActive(false);
    }

    private void SetCompleteDeleReadyRollDice(DeleGenericNoParam _dele) {
        this.deleCompleteReadyRollDice = _dele;
    }

    public void SetBuffDice(int _dice) {
    }

    /// <summary>
    /// Inverted sense: Lock(true) disables the button collider and Lock(false) enables it.
    /// </summary>
    private void Lock(bool onOff) {
        this.bcBattleRoll.enabled = onOff == false;
    }

    // 길게
    private void OnFishdedRoll() {
        Lock(true);

        twrRoll.enabled = false;
        OnClickRoll(twrRoll.value.eulerAngles.z);
    }

    // 짧게
    public void OnPress() {
        twrRoll.ResetToBeginning();
        twrRoll.enabled = true;
        twrRoll.PlayForward();

        this.goPassParticle.SetActive(false);
        this.twPass.Kill(false);

        SoundManager.Instance.PlayEffect_ID("EF_13", false, false);
        SoundManager.Instance.PlayEffectTimer_Off();
    }

    /// <summary>
    /// Returns early when the tween is already disabled, e.g. after OnFishdedRoll fired, so one
    /// press sends only one roll.
    /// </summary>
    public void OnRelease() {
        if (twrRoll.enabled == false)
            return;

        Lock(true);

        twrRoll.enabled = false;
        OnClickRoll(twrRoll.value.eulerAngles.z);
    }
    // -----
    void OnClickRoll(float _gagebar) {
        float _angle = _gagebar;

        if (_angle > 180.0f) {
            _angle = _angle - 360;
        }

        InGameManager.Instance.FightBossRollDice(_angle);
    }

    /// <summary>
    /// Ends the roll phase: stops any tutorial, plays the roll animator's "disappear" (the name
    /// OnCompleteAnimPage routes to OnDisappearEnd) and stops the pass timer.
    /// </summary>
    private void HideRoll() {
        Debug.Log("HideRoll");

        if (null != GameGUIManager.Instance.tutorial) {
            GameGUIManager.Instance.tutorial.SetTutorialOff();
        }

        this.anim_roll.Play("disappear", 0, 0);
        this.twPass.Kill(false);

        SoundManager.Instance.PlayEffectTimer_Off();
    }

    /// <summary>
    /// Applies a server combat result: it stores the captain-fight delegate for Close, records dice
    /// and damage, and writes the rolling side's current HP. Damage flags and hit effects are
    /// chosen from the dice comparison before the result animation starts.
    /// </summary>
    public void PlayResultBoss(Notice_BossCombat notice, DeleGenericNoParam _dele) {
        this.deleCompleteCaptainFight = _dele;

        this.result_dice_user = notice.slayer_dice.ResultNo;
        this.result_dice_boss = notice.boss_dice.ResultNo;
        this.result_dmg = notice.totdmg;

        // The owner uid of the slayer die decides whose stored health receives curHP, and
        // dice_damage later animates that same side.
        if (notice.slayer_dice.owner == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid) {
            player = Player.me;
            InGameManager.Instance.myHealth = notice.slayer_sync.curHP;
        } else {
            player = Player.other;
            InGameManager.Instance.yourHealth = notice.slayer_sync.curHP;
        }
        InGameManager.Instance.SetBossHP(notice.bossHP);

        this.damaged_user = false;
        this.damaged_boss = false;



        this.lbDamage_User.text = notice.totdmg.ToString();
        this.lbDamage_Boss.text = notice.totdmg.ToString();


        if (this.result_dice_user < this.result_dice_boss) {
            this.damaged_user = true;
        }

        if (this.result_dice_user > this.result_dice_boss) {
            this.damaged_boss = true;
        }


        // A stronger crush effect is chosen when the winner's roll is above half of dice_max
        // (integer division). With dice_max 8, a win of 6 against 3 gives 6 > 4 and crush_02; a
        // win of 3 against 2 gives crush_01. A draw spawns nothing.
        if (this.result_dice_user > this.result_dice_boss) {
            if (this.result_dice_user > GameGUIManager.Instance.dice_max / 2) {
                this.SetEffectDamaged(this.trEffectDamagedBoss2, effectNameBuffUser, effectNameBuffBoss, "FX_fight_crush_02");
            } else {
                this.SetEffectDamaged(this.trEffectDamagedBoss1, effectNameBuffUser, effectNameBuffBoss, "FX_fight_crush_01");
            }
        }
        if (this.result_dice_user < this.result_dice_boss) {
            if (this.result_dice_boss > GameGUIManager.Instance.dice_max / 2) {
                this.SetEffectDamaged(this.trEffectDamagedUser2, effectNameBuffUser, effectNameBuffBoss, "FX_fight_crush_02");
            } else {
                this.SetEffectDamaged(this.trEffectDamagedUser1, effectNameBuffUser, effectNameBuffBoss, "FX_fight_crush_01");
            }
        }

        // With the page inactive the animation is skipped and cleanup runs immediately.
        if (this.gameObject.activeInHierarchy) {
            this.StartCoroutine(ProcessPlayResult(result_dice_user, result_dice_boss));
        } else {
            this.OnDisappearEnd();
        }
    }

    /// <summary>
    /// With no buff on either side, only the plain damage effect spawns. Otherwise each present
    /// buff effect spawns on the same anchor instead, the user's one sort step above the boss's (81
    /// against 80).
    /// </summary>
    private void SetEffectDamaged(Transform _tr, string _buffUser, string _buffBoss, string _damaged) {
        if (string.IsNullOrEmpty(_buffUser) && string.IsNullOrEmpty(_buffBoss)) {
            Util.ShowSkillEffect(_damaged, _tr, baseCount + (this.PageCount * basePer + 80), null, false, false);
            return;
        }

        if (string.IsNullOrEmpty(_buffUser) == false) {
            Util.ShowSkillEffect_BattleBuff(_buffUser, _tr, baseCount + (this.PageCount * basePer + 81), null, false, false);
        }

        if (string.IsNullOrEmpty(_buffBoss) == false) {
            Util.ShowSkillEffect_BattleBuff(_buffBoss, _tr, baseCount + (this.PageCount * basePer + 80), null, false, false);
        }
    }

    /// <summary>
    /// Passes both rolls to the animator and plays exactly one attack state: captain win, boss win
    /// or draw. It only yields a single frame.
    /// </summary>
    IEnumerator ProcessPlayResult(int _user, int _boss) {
        anim_battle.SetInteger("damage_user", _user);
        anim_battle.SetInteger("damage_boss", _boss);

        if (_user > _boss) {
            anim_battle.Play("boss_battle_attack_captain", 0, 0);
            SoundManager.Instance.PlayEffect_ID(win_sound_user, false, true);
        }
        if (_user < _boss) {
            anim_battle.Play("boss_battle_attack_boss", 0, 0);
        }
        if (_user == _boss) {
            anim_battle.Play("boss_battle_attack_draw", 0, 0);
        }

        yield return null;
    }

    /// <summary>
    /// Hides the dice of the side named by the animation: "user", "boss", or "draw" for both; any
    /// other name does nothing.
    /// </summary>
    public void dice_disappear(string _name) {
        if (_name.Equals("user")) {
            foreach (DiceController_Animator iter in dice_user) {
                iter.transform.parent.localScale = Vector3.zero;
                iter.HideDice();
            }
        }

        if (_name.Equals("boss")) {
            foreach (DiceController_Animator iter in dice_boss) {
                iter.transform.parent.localScale = Vector3.zero;
                iter.HideDice();
            }
        }

        if (_name.Equals("draw")) {
            foreach (DiceController_Animator iter in dice_user) {
                iter.transform.parent.localScale = Vector3.zero;
                iter.HideDice();
            }
            foreach (DiceController_Animator iter in dice_boss) {
                iter.transform.parent.localScale = Vector3.zero;
                iter.HideDice();
            }
        }
    }

    /// <summary>
    /// "boss" refreshes the boss HP display with the stored bossHealth if the boss was hit. "user"
    /// lowers the rolling player's HP by result_dmg if the user was hit, and turns slow motion off
    /// once either player's health is 0 or below. The hit sound plays for any name.
    /// </summary>
    public void dice_damage(string _name) {
        if (_name.Equals("boss")) {
            if (damaged_boss == true) {
                InGameManager.Instance.SetBossHP(InGameManager.Instance.bossHealth);
            }
        }

        if (_name.Equals("user")) {
            if (damaged_user == true) {
                if (player == Player.me) {
                    InGameManager.Instance.SetHealthMeDown(InGameManager.Instance.myHealth, result_dmg, null, false);
                } else {
                    InGameManager.Instance.SetHealthYouDown(InGameManager.Instance.yourHealth, result_dmg, null, false);
                }

                if (InGameManager.Instance.myHealth <= 0) {
                    GameGUIManager.Instance.SetSlow(false);
                }
                if (InGameManager.Instance.yourHealth <= 0) {
                    GameGUIManager.Instance.SetSlow(false);
                }
            }
        }

        SoundManager.Instance.PlayEffect_ID("EF_226", false, false);
    }

    /// <summary>
    /// Rolls the local player's dice. The first value goes on dice_user[0]; a second value below 7
    /// goes on the extra d6 (slot 2), and 7 or 8 on the extra d8 (slot 3). Example: [5, 7] sets the
    /// count to 2 and rolls 5 on slot 0 and 7 on slot 3. The count comes from the list length, so
    /// every value must start a die for the user completion delegate to fire.
    /// </summary>
    private void RollDiceFightMe(List<int> _diceNumList) {
        this.countCompleteDice_User = _diceNumList.Count;

        this.dice_user[0].ShowDice();
        this.dice_user[0].transform.parent.localScale = Vector3.one * 0.5f;
        this.dice_user[0].RollDice_Me(_diceNumList[0], false, CompleteBattleUser);

        if (this.countCompleteDice_User > 1) {
            if (_diceNumList[1] < 7) {
                this.dice_user[2].ShowDice();
                this.dice_user[2].transform.parent.localScale = Vector3.one * 0.5f;
                this.dice_user[2].RollDice_Me(_diceNumList[1], false, CompleteBattleUser);
            }

            if (6 < _diceNumList[1] && _diceNumList[1] < 9) {
                this.dice_user[3].ShowDice();
                this.dice_user[3].transform.parent.localScale = Vector3.one * 0.5f;
                this.dice_user[3].RollDice_Me(_diceNumList[1], false, CompleteBattleUser);
            }
        }

        if (GameGUIManager.Instance.dice_max == 12) {
            SoundManager.Instance.PlayEffect_RollDice();
        } else {
            SoundManager.Instance.PlayEffect_RollDice();
        }
    }

    /// <summary>
    /// Same as RollDiceFightMe except that the first value rolls on the other player's die (slot
    /// 1); both methods share the user counter and delegate.
    /// </summary>
    private void RollDiceFightYou(List<int> _diceNumList) {
        this.countCompleteDice_User = _diceNumList.Count;

        this.dice_user[1].ShowDice();
        this.dice_user[1].transform.parent.localScale = Vector3.one * 0.5f;
        this.dice_user[1].RollDice_Me(_diceNumList[0], false, CompleteBattleUser);

        if (this.countCompleteDice_User > 1) {
            if (_diceNumList[1] < 7) {
                this.dice_user[2].ShowDice();
                this.dice_user[2].transform.parent.localScale = Vector3.one * 0.5f;
                this.dice_user[2].RollDice_Me(_diceNumList[1], false, CompleteBattleUser);
            }

            if (6 < _diceNumList[1] && _diceNumList[1] < 9) {
                this.dice_user[3].ShowDice();
                this.dice_user[3].transform.parent.localScale = Vector3.one * 0.5f;
                this.dice_user[3].RollDice_Me(_diceNumList[1], false, CompleteBattleUser);
            }
        }

        if (GameGUIManager.Instance.dice_max == 12) {
            SoundManager.Instance.PlayEffect_RollDice();
        } else {
            SoundManager.Instance.PlayEffect_RollDice();
        }
    }

    /// <summary>
    /// A false result ends the roll phase. A true result replays the roll animation and unlocks the
    /// button for another press.
    /// </summary>
    private void RollDiceFightMe_Cri(bool _cri) {
        if (_cri == false) {
            this.HideRoll();
        } else {
            anim_roll.Play("battle_roll_even", 0, 0);
            Lock(false);
            SoundManager.Instance.PlayEffect_ID("EF_224", false, false);
        }
    }

    /// <summary>
    /// The boss's main die is shown at 0.7 scale and the extra d6 (slot 1) or d8 (slot 2) at 0.5,
    /// using the same value split as the user side.
    /// </summary>
    private void RollDiceFightBoss(List<int> _diceNumList) {
        this.countCompleteDice_Boss = _diceNumList.Count;

        this.dice_boss[0].ShowDice();
        this.dice_boss[0].transform.parent.localScale = Vector3.one * 0.7f;
        this.dice_boss[0].RollDice_You(_diceNumList[0], false, CompleteBattleBoss);

        if (this.countCompleteDice_Boss > 1) {
            if (_diceNumList[1] < 7) {
                this.dice_boss[1].ShowDice();
                this.dice_boss[1].transform.parent.localScale = Vector3.one * 0.5f;
                this.dice_boss[1].RollDice_You(_diceNumList[1], false, CompleteBattleBoss);
            }

            if (6 < _diceNumList[1] && _diceNumList[1] < 9) {
                this.dice_boss[2].ShowDice();
                this.dice_boss[2].transform.parent.localScale = Vector3.one * 0.5f;
                this.dice_boss[2].RollDice_You(_diceNumList[1], false, CompleteBattleBoss);
            }
        }

        if (GameGUIManager.Instance.dice_max == 12) {
            SoundManager.Instance.PlayEffect_RollDice();
        } else {
            SoundManager.Instance.PlayEffect_RollDice();
        }
    }

    // -----
    private void SetCompleteDeleUser(DeleGenericNoParam _dele) {
        this.deleCompleteDiceUser = _dele;
    }

    private void SetCompleteDeleBoss(DeleGenericNoParam _dele) {
        this.deleCompleteDiceBoss = _dele;
    }

    /// <summary>
    /// Example with two dice: the first completion takes the count from 2 to 1, and the second
    /// takes it to 0 and fires the delegate once. If no delegate is set at that moment, nothing
    /// fires.
    /// </summary>
    private void CompleteBattleUser() {
        this.countCompleteDice_User = this.countCompleteDice_User - 1;

        if (this.countCompleteDice_User < 1 && deleCompleteDiceUser != null) {
            this.deleCompleteDiceUser();
            this.deleCompleteDiceUser = null;
        }
    }

    private void CompleteBattleBoss() {
        this.countCompleteDice_Boss = this.countCompleteDice_Boss - 1;

        if (this.countCompleteDice_Boss < 1 && deleCompleteDiceBoss != null) {
            this.deleCompleteDiceBoss();
            this.deleCompleteDiceBoss = null;
        }
    }

    // -----
    public void SetBuff(long _caster, Int32 _efidx, CompleteSubNotification _dele) {
        if (_caster > 0) {
            this.SetBuffUser(_efidx, _dele);
        } else {
            this.SetBuffBoss(_efidx, _dele);
        }
    }

    /// <summary>
    /// The effect index must exist in the skill effect table, as the found entry is used directly.
    /// eft_script_sub becomes the icon sprite and eft_script_finish the effect that
    /// SetEffectDamaged spawns on the next hit.
    /// </summary>
    private void SetBuffUser(Int32 _efidx, CompleteSubNotification _dele) {
        SkillEffectRuleDesc desc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => p.efidx == _efidx);

        Util.FindChildRecursive(this.gameObject, "buff_icon_user").GetComponent<UISprite>().spriteName = desc.eft_script_sub;

        anim_battle.Play("boss_battle_buff_user", 1, 0);

        this.effectNameBuffUser = desc.eft_script_finish;
        this.deleAddBuff_User = _dele;
    }

    /// <summary>
    /// Mirror of SetBuffUser for the boss icon, on animator layer 2.
    /// </summary>
    private void SetBuffBoss(Int32 _efidx, CompleteSubNotification _dele) {
        SkillEffectRuleDesc desc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => p.efidx == _efidx);

        Util.FindChildRecursive(this.gameObject, "buff_icon_boss").GetComponent<UISprite>().spriteName = desc.eft_script_sub;

        anim_battle.Play("boss_battle_buff_boss", 2, 0);

        this.effectNameBuffBoss = desc.eft_script_finish;
        this.deleAddBuff_Boss = _dele;
    }
    // -----
    private void OnCompleteAnimPage(string _name) {
        if (_name.Equals("boss_battle_ui_appear")) {
            if (this.tuto_desc != null) {
                if (null != GameGUIManager.Instance.tutorial) {
                    GameGUIManager.Instance.tutorial.SetTutorialOn_Object(this.tuto_desc, Util.FindChildRecursive(this.gameObject, "Button_Battl_Roll"), Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "Button_Battl_Roll"), "Sprite_Roll_Bg"), null, false);
                }

                this.tuto_desc = null;
            }

            if (player == Player.me) {
                anim_roll.Play("roll_appear", 0, 0);
                SoundManager.Instance.PlayEffectTimer_On("EF_14");
            }

            this.deleCompleteReadyRollDice();
        }

        if (_name.Equals("disappear")) {
            this.OnDisappearEnd();
        }

        // After the captain's attack the boss dice are hidden; after the boss's attack the user
        // dice are hidden.
        if (_name.Equals("attack_captain")) {
            foreach (DiceController_Animator iter in dice_boss) {
                iter.transform.parent.localScale = Vector3.zero;
                iter.HideDice();
            }
        }

        if (_name.Equals("attack_boss")) {
            foreach (DiceController_Animator iter in dice_user) {
                iter.transform.parent.localScale = Vector3.zero;
                iter.HideDice();
            }
        }

        // Buff completions hand control back through the delegate stored by SetBuff, clearing it
        // so it fires once.
        if (_name.Equals("boss_battle_buff_user")) {
            if (this.deleAddBuff_User != null) {
                this.deleAddBuff_User();
                this.deleAddBuff_User = null;
            }
        }

        if (_name.Equals("boss_battle_buff_boss")) {
            if (this.deleAddBuff_Boss != null) {
                this.deleAddBuff_Boss();
                this.deleAddBuff_Boss = null;
            }
        }
    }

    /// <summary>
    /// Final cleanup: returns both buff layers to idle, unloads every spawned hit effect, snaps the
    /// roll animator to the end of "disappear" (normalized time 1), closes this page by its object
    /// name and stops the timer sound.
    /// </summary>
    private void OnDisappearEnd() {
        anim_battle.Play("boss_battle_buff_user_idle", 1, 0);
        anim_battle.Play("boss_battle_buff_boss_idle", 2, 0);

        this.RemoveEffectDamaged(trEffectDamagedBoss1);
        this.RemoveEffectDamaged(trEffectDamagedBoss2);
        this.RemoveEffectDamaged(trEffectDamagedUser1);
        this.RemoveEffectDamaged(trEffectDamagedUser2);


        this.anim_roll.Play("disappear", 0, 1);
        PageManager.Instance.ClosePage(this.gameObject.name);

        SoundManager.Instance.PlayEffectTimer_Off();
    }

    /// <summary>
    /// Walks children from last to first, e.g. indices 2, 1, 0 for three children, so removing one
    /// child does not shift the indices still to be visited.
    /// </summary>
    private void RemoveEffectDamaged(Transform _tr) {
        int _childCount = _tr.childCount - 1;

        for (int i = _childCount; i >= 0; i--) {
            ObjectLoader.Instance.Unload(_tr.GetChild(i).gameObject);
        }
    }
}
