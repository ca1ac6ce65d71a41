/*
 * Countdown popup shown while a skill is pending. Each full run of the dummy_timer rotation tween
 * counts one second down, the cancel button runs the stored cancel delegate once, and the page
 * closes either on cancel or when the count passes zero. Close stops the timer sound and drops the
 * delegate.
 */
using Newtonsoft.Json;
using UnityEngine;
using DataTables;

public class PageController_Ingame_Use_Skill : PageController
{
	private DeleGenericNoParam deleSkillCancel = null;
	private TweenRotation twRotation = null;

	private int sec = 0;
	private UILabel lbSec = null;

	//------------------------
	protected override void Awake()
	{
		base.Awake();

		var _ed = new EventDelegate(this, "OnClickCancel");
		Util.FindChildRecursive(gameObject, "Button_Cancel").GetComponent<UIButton>().onClick.Add(_ed);

		lbSec = Util.FindChildRecursive(gameObject, "Label_TurnNum").GetComponent<UILabel>();
		
		twRotation = Util.FindChildRecursive(gameObject, "dummy_timer").GetComponent<TweenRotation>();
		
		_ed = new EventDelegate(this, "OnFinishedRotation");
		twRotation.onFinished.Add(_ed);
	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
	}

	public override void Close()
	{
		base.Close();

		SoundManager.Instance.PlayEffectTimer_Off();
		deleSkillCancel = null;
	}

	private void SetPageData(int _sec)
	{
		SetDisplay(_sec);
	}

    private void SetPageDele(DeleGenericNoParam _dele)
    {
        deleSkillCancel = _dele;
    }

    void SetDisplay(int _sec)
    {
        sec = _sec;
        lbSec.text = sec.ToString();

        // Restarting the tween from its beginning is what drives the count, since every finish
        // calls OnFinishedRotation.
        twRotation.ResetToBeginning();
        twRotation.PlayForward();
    }

    #region TIMER
    void OnFinishedRotation()
    {
        // Trace with a start of 3: the finishes show 2, 1 and 0, and the fourth finish makes sec
        // -1 and closes the page.
        sec--;
        if (sec < 0)
        {
            PageManager.Instance.ClosePage(gameObject.name);
        }
        else
        {
            lbSec.text = sec.ToString();

            twRotation.ResetToBeginning();
            twRotation.PlayForward();
        }

        // Below 3 the warning tick plays each turn while the page stays open; Close turns it off.
        if (sec >= 0 && sec < 3)
        {
            SoundManager.Instance.PlayEffectTimer_On("EF_1068");
        }
    }
    #endregion

    void OnClickCancel()
    {
        if (deleSkillCancel != null)
        {
            deleSkillCancel();
            deleSkillCancel = null;
        }

		PageManager.Instance.ClosePage(gameObject.name);
	}
}
