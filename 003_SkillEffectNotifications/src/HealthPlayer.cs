/*
 * Drives the HP labels and bars for the local player, the opponent and a boss, plus the damage and
 * heal pop-up animations. Each label's text is the displayed HP. SetHealthMe, SetHealthYou and
 * SetHealthBoss parse that text as the old value, write the new value from InGameManager clamped
 * at 0, and tween the bar from old to new over 0.3 s. The Down and Up methods show the change
 * amount, play an animator state and a sound, and store a callback that the matching OnAnim
 * method, called later by the animation, runs once and clears.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class HealthPlayer : MonoBehaviour {
	GameObject ui;
    UILabel myLabel;
    UILabel yourLabel;
    UILabel bossLabel;

    Animator anim;
    UILabel myHealthDown;
	UILabel myHealthUp;

    UILabel yourHealthDown;
    UILabel yourHealthUp;

	UISlider mySlider;
	UISlider yourSlider;
	UISlider bossSlider;

	Tweener tw;
	/// <summary>
	/// These max values are the bar divisors, so Init must set them before any tween; while they
	/// are 0, the slider value becomes infinite or NaN.
	/// </summary>
	float myMaxHealth = 0;
	float yourMaxHealth = 0;

	DeleGenericNoParam deleCompleteMeDown;
	DeleGenericNoParam deleCompletMeUp;
	DeleGenericNoParam deleCompleteYouDown;
	DeleGenericNoParam deleCompleteYouUp;

	void Awake () {
		ui = GameGUIManager.Instance.ui;

		Transform trME = Util.FindChildRecursive(ui, "me").transform;
		Transform trOTHER = Util.FindChildRecursive(ui, "other").transform;
        Transform trBOSS = Util.FindChildRecursive(ui, "boss").transform;

        myLabel = Util.FindChildRecursive(trME, "Label_HP").GetComponent<UILabel>();
        yourLabel = Util.FindChildRecursive(trOTHER, "Label_HP").GetComponent<UILabel>();
        bossLabel = Util.FindChildRecursive(trBOSS, "Label_HP").GetComponent<UILabel>();

        anim = Util.FindChildRecursive(ui, "Ingame_Player").GetComponent<Animator>();
        myHealthDown = Util.FindChildRecursive(trME, "Label_HP_down").GetComponent<UILabel>();
		myHealthUp = Util.FindChildRecursive(trME, "Label_HP_UP").GetComponent<UILabel>();

        yourHealthDown = Util.FindChildRecursive(trOTHER, "Label_HP_down").GetComponent<UILabel>();
        yourHealthUp = Util.FindChildRecursive(trOTHER, "Label_HP_up").GetComponent<UILabel>();
		
		mySlider = Util.FindChildRecursive(trME, "Progress Bar").GetComponent<UISlider>();
		yourSlider = Util.FindChildRecursive(trOTHER, "Progress Bar").GetComponent<UISlider>();
		bossSlider = Util.FindChildRecursive(trBOSS, "Progress Bar").GetComponent<UISlider>();
        // The boss bar starts visible, and HideHealthBoss switches it off.
        bossSlider.gameObject.SetActive(true);

    }

    public void Init (int _myMaxHealth, int _yourHealth) {
    	myMaxHealth = _myMaxHealth;
    	yourMaxHealth = _yourHealth;
    }

    public GameObject GetGameObjectMyHP()
    {
        if( mySlider == null ) return null;
        return mySlider.gameObject;
    }

    public void SetHealth () {  
        SetHealthMe();
        SetHealthYou();
        SetHealthBoss();
    }

    public void SetHealthMe() {
        // int.Parse requires the label to hold a plain integer; any other text throws.
        int old = int.Parse(myLabel.text);
        int now = InGameManager.Instance.myHealth;
        if (now <= 0) now = 0;
        myLabel.text = now.ToString();
        
        // Tweens the bar linearly; e.g. from a label of 100 to a health of 60 with a max of 200,
        // the slider moves from 0.5 to 0.3 over 0.3 s.
        Tweener t = DOVirtual.Float(old, now, 0.3f, OnUpdateSliderMe).SetEase(Ease.Linear);
    }

    void OnUpdateSliderMe (float _value) {
        mySlider.value = _value / myMaxHealth;
    }

    public void SetHealthYou() {
        int old = int.Parse(yourLabel.text);
        int now = InGameManager.Instance.yourHealth;
        if (now <= 0) now = 0;
        yourLabel.text = now.ToString();

        Tweener t = DOVirtual.Float(old, now, 0.3f, OnUpdateSliderYou).SetEase(Ease.Linear);
    }

    void OnUpdateSliderYou (float _value) {
        yourSlider.value = _value / yourMaxHealth;
    }

    public void SetHealthBoss() {
        int old = int.Parse(bossLabel.text);
        int now = InGameManager.Instance.bossHealth;
        if (now <= 0) now = 0;
        bossLabel.text = now.ToString();

        Tweener t = DOVirtual.Float(old, now, 0.3f, OnUpdateSliderBoss).SetEase(Ease.Linear);
    }

    public void HideHealthBoss() {
        bossSlider.gameObject.SetActive(false);
    }

    void OnUpdateSliderBoss (float _value) {
        // Boss max health is read from InGameManager on every update rather than stored by Init.
        bossSlider.value = _value / InGameManager.Instance.bossMaxHealth;
    }

    public void SetMaxHealthMe(int _value) {
    }

    public void SetMaxHealthYou(int _value) {
	}

	public void SetMaxHealthBoss(int _value) {
	}
	
    //------------------------------------ MINE ---------------------------------------
    public void SetHealthMeDown(int _value, DeleGenericNoParam _dele) {
    	// Refreshes right away, and OnAnim_hp_down_Player refreshes again. The second tween runs
    	// from the already updated label, so it only moves if InGameManager's health changed in
    	// between.
    	SetHealthMe();

    	deleCompleteMeDown = _dele;
        myHealthDown.text = _value.ToString();
        // Plays the state on animator layer 3 from normalized time 0, so a repeated hit restarts
        // the clip.
        anim.Play("ingame_hp_down_me", 3, 0);
        SoundManager.Instance.PlayEffect_ID("EF_31");
    }

    /// <summary>
    /// Runs the stored callback once and clears it, so a second animation event without a new
    /// SetHealthMeDown call does nothing.
    /// </summary>
    public void OnAnim_hp_down_Player() {
        SetHealthMe();
        
        if (deleCompleteMeDown != null) {
            deleCompleteMeDown();
            deleCompleteMeDown = null;
        }
    }

	public void SetHealthMeUp(int _value) {
		SetHealthMe();

		myHealthUp.text = _value.ToString();
        anim.Play("ingame_hp_up_me", 3, 0);
        SoundManager.Instance.PlayEffect_ID("EF_30");
    }

    public void OnAnim_hp_up_Player() {
        SetHealthMe();
    }

    public void Complete_hp_up() {
        if (deleCompletMeUp != null) {
            deleCompletMeUp();
            deleCompletMeUp = null;
        }
    }

    //------------------------------------ YOU ---------------------------------------
    public void SetHealthYouDown(int _value, DeleGenericNoParam _dele) {
		SetHealthYou();

    	deleCompleteYouDown = _dele;
		yourHealthDown.text = _value.ToString();
        anim.Play("ingame_hp_down_ohter", 3, 0);
        SoundManager.Instance.PlayEffect_ID("EF_31");
    }

    public void OnAnim_hp_down_you_Player() {
    	SetHealthYou();

    	if (deleCompleteYouDown != null) {
            deleCompleteYouDown();
            deleCompleteYouDown = null;
        }
    }
	
    /// <summary>
    /// Unlike SetHealthMeUp, the opponent's heal takes a callback, which OnAnim_hp_up_you_Player
    /// runs once.
    /// </summary>
    public void SetHealthYouUp(int _value, DeleGenericNoParam _dele) {
		SetHealthYou();

    	deleCompleteYouUp = _dele;
        yourHealthUp.text = _value.ToString();
        anim.Play("ingame_hp_up_ohter", 3, 0);
        SoundManager.Instance.PlayEffect_ID("EF_30");
    }

    public void OnAnim_hp_up_you_Player() {
    	SetHealthYou();

    	if (deleCompleteYouUp != null) {
            deleCompleteYouUp();
            deleCompleteYouUp = null;
        }
    }
}
