/*
 * Runs the roll button of the turn UI. While the button is held, a rotation tween swings a
 * pointer. Releasing the button, or the tween reaching its end, locks the button, reads the
 * pointer angle and passes it to GameGUIManager.OnClickRoll. Show starts a countdown bar driven by
 * DOTween over pass_time seconds, and pressing the button or calling Hide stops it. Show must run
 * before Hide or OnPress, because only Show creates the countdown tween that both of them kill.
 */
using UnityEngine;
using DG.Tweening;

public class RollController : MonoBehaviour {
	TweenRotation twrRoll;
	Transform trRoll;
	public UIButton btRoll;
    BoxCollider btRollCOllider;

    Animator anim_roll;

    GameObject goPassParticle;
    UISlider slider_pass;
    float pass_time;
    Tweener twPass;

    public Transform trDummyPass;

    float result;
    Vector3 vecFrom = new Vector3(0, 0, 89);
    Vector3 vecTo = new Vector3(0, 0, -89);

	void Awake()
	{
        // 프리팹 생성
        // Parent 붙이기 (base.transform.GetChild(0), 0,0,0)
        var _WaterGunGO = ObjectLoader.Instance.MakeGO("UI/Roll");
        Util.AttachTransform(_WaterGunGO, base.gameObject.transform.GetChild(0));

		btRoll = Util.FindChildRecursive( gameObject, "Button_Roll" ).GetComponent<UIButton>();
        btRollCOllider = btRoll.GetComponent<BoxCollider>();

        // Starts unlocked so the button collider accepts input as soon as the prefab is built.
        Lock(false);
        twrRoll = GetComponentInChildren<TweenRotation>();
		trRoll = twrRoll.transform;

        UIEventTrigger etrigger = Util.FindChildRecursive(gameObject, "Button_Roll").GetComponent<UIEventTrigger>();
        var temp = new EventDelegate(this, "OnPress");
        etrigger.onPress.Clear();
        etrigger.onPress.Add(temp);

        temp = new EventDelegate(this, "OnRelease");
        etrigger.onRelease.Clear();
        etrigger.onRelease.Add(temp);

        temp = new EventDelegate(this, "OnFishdedRoll");
        twrRoll.onFinished.Clear();
        twrRoll.onFinished.Add(temp);

        anim_roll = Util.FindChildRecursive(_WaterGunGO, "roll").GetComponent<Animator>();
        // Jumps to the end of the disappear clip so the roll starts hidden without visibly playing
        // the animation.
        anim_roll.Play( "disappear",0,1 );

        goPassParticle = Util.FindChildRecursive(gameObject, "FX_roll_spark");
        slider_pass = Util.FindChildRecursive(gameObject, "ProgressBar_Timer").GetComponent<UISlider>();
        // Default countdown length in seconds, used until SetTimeout replaces it.
        pass_time = 10;

        trDummyPass = Util.FindChildRecursive(gameObject, "dummy_pass").transform;
    }

    // Use this for initialization
    void Start () {
        anim_roll.Play("disappear", 0, 1f);
    }

    public void SetTimeout(int _sec) {
        pass_time = _sec;
    }

    /// <summary>
    /// Hides the countdown holder and the six low and high labels; SetTutorial2 hides the same
    /// labels but keeps the countdown.
    /// </summary>
    public void SetTutorial1() {
        Util.FindChildRecursive(gameObject, "timer_dummy").SetActive(false);

        Util.FindChildRecursive(gameObject, "Label_Low").GetComponent<UILabel>().enabled = false;
        Util.FindChildRecursive(gameObject, "Label_Hight").GetComponent<UILabel>().enabled = false;
        Util.FindChildRecursive(gameObject, "Label_Low_Bottom").GetComponent<UILabel>().enabled = false;
        Util.FindChildRecursive(gameObject, "Label_Low_shadow").GetComponent<UILabel>().enabled = false;

        Util.FindChildRecursive(gameObject, "Label_High_Bottom").GetComponent<UILabel>().enabled = false;
        Util.FindChildRecursive(gameObject, "Label_High_shadow").GetComponent<UILabel>().enabled = false;
    }

    public void SetTutorial2() {
        Util.FindChildRecursive(gameObject, "Label_Low").GetComponent<UILabel>().enabled = false;
        Util.FindChildRecursive(gameObject, "Label_Hight").GetComponent<UILabel>().enabled = false;
        Util.FindChildRecursive(gameObject, "Label_Low_Bottom").GetComponent<UILabel>().enabled = false;
        Util.FindChildRecursive(gameObject, "Label_Low_shadow").GetComponent<UILabel>().enabled = false;

        Util.FindChildRecursive(gameObject, "Label_High_Bottom").GetComponent<UILabel>().enabled = false;
        Util.FindChildRecursive(gameObject, "Label_High_shadow").GetComponent<UILabel>().enabled = false;
    }

    public void Show()
	{
        goPassParticle.SetActive(true);
        // Puts the pointer back at the tween's start angle so a new round does not show the last
        // result.
        twrRoll.value = Quaternion.Euler(twrRoll.from);
        anim_roll.Play("appear", 0, 0f);
        Lock(false);
        slider_pass.value = 1;
        // Drains the bar over pass_time seconds; with 10, the slider drops by 0.1 each second.
        // OnPassTimeout runs at the end.
        twPass = DOVirtual.Float(1, 0, pass_time, DoingPassTimer).SetEase(Ease.Linear).OnComplete(OnPassTimeout);
        SoundManager.Instance.PlayEffectTimer_On( "EF_14" );
    }

    void DoingPassTimer(float _value) {
        slider_pass.value = _value;
    }

    void OnPassTimeout() {
    }

    public void Hide()
	{
        // Kill(false) stops the countdown without running its completion handler.
        twPass.Kill(false);
        Lock(true);
        twrRoll.enabled = false;
        // Does not restart the clip when disappear is already playing, so repeated Hide calls do
        // not replay it.
        if( anim_roll.GetCurrentAnimatorStateInfo(0).IsName("disappear") == false )
            anim_roll.Play( "disappear", 0, 0f );
        SoundManager.Instance.PlayEffectTimer_Off();
    }

    public void ShowSkillRoll()
	{
    }

    public void HideSkillRoll()
	{
    }

    public void Lock(bool _lock) {
        // Locking disables the collider, so the button receives neither press nor release events.
        btRollCOllider.enabled = !_lock;
    }

    void OnFishdedRoll()
	{
        Lock(true);
        twrRoll.enabled = false;

        // Reached when the swing ends while the button is still held; the angle is read exactly as
        // in OnRelease.
        result = trRoll.localRotation.eulerAngles.z;
        if (result > 180) result = result - 360;
        if ( result > 0 ) {
            anim_roll.Play("ingame_roll_btn_low",1,0f);
        }
        else {
            anim_roll.Play("ingame_roll_btn_high",1,0f);
        }
        GameGUIManager.Instance.OnClickRoll(result);
    }

    void Reset() {
        twrRoll.ResetToBeginning();
    }

    //---------------------------------------
    // - EventTrigger : 마우스로 버튼 누름

    public void OnPress()
	{
        Reset();
        twrRoll.enabled = true;
        twrRoll.PlayForward();
        goPassParticle.SetActive(false);
        twPass.Kill(false);
        SoundManager.Instance.PlayEffect_ID( "EF_13" );
    }

	// - EventTrigger : 마우스로 버튼 땜
	public void OnRelease()
	{
        // A disabled tween means the swing already ended in OnFishdedRoll or was never started by
        // a press, so the result is not reported twice.
        if (twrRoll.enabled == false) return;
        Lock(true);

        twrRoll.enabled = false;
		result = trRoll.localRotation.eulerAngles.z;
		// eulerAngles gives 0 to 360, and folding values above 180 yields a signed angle: 300
		// becomes -60, while 45 stays 45.
		if(result > 180) result = result - 360;
		// A positive angle counts as low and plays the low clip on animator layer 1; zero or
		// negative counts as high.
		if( result > 0 ) {
			anim_roll.Play("ingame_roll_btn_low",1,0f);
		}
		else {
            anim_roll.Play("ingame_roll_btn_high",1,0f);
		}
        GameGUIManager.Instance.OnClickRoll(result);
	}

    public bool isLowRoll() {
        // Reads the last reported result. Before any roll the result is 0, which counts as high.
        if ( result > 0 )
        {
            return true;
        }
        else return false;
    }
}
