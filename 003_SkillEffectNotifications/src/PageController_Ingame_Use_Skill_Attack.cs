/*
 * Siege-war prompt with a countdown. SetPageData starts the timer from the notice timeout; for a
 * tutorial notice it also closes the tutorial popup and points the tutorial at the attack button.
 * Attack reports true and turn end reports false to the stored delegate, each at most once, and
 * then the page closes. If the count runs out, the page closes without calling the delegate. Close
 * turns the tutorial and the timer sound off before the base close.
 */
using Newtonsoft.Json;
using UnityEngine;
using DataTables;

public class PageController_Ingame_Use_Skill_Attack : PageController
{
	private DeleGenericOneParam<bool> deleBattle = null;
	private TweenRotation twRotation = null;

	private int sec = 0;
	private UILabel lbSec = null;

	//------------------------
	protected override void Awake()
	{
		base.Awake();

		lbSec = Util.FindChildRecursive(gameObject, "Label_TurnNum").GetComponent<UILabel>();
		
		twRotation = Util.FindChildRecursive(gameObject, "dummy_timer").GetComponent<TweenRotation>();
		
		var _ed = new EventDelegate(this, "OnFinishedRotation");
		twRotation.onFinished.Add(_ed);
		
		_ed = new EventDelegate(this, "OnClickYes");
		Util.FindChildRecursive(gameObject, "Button_Attack").GetComponent<UIButton>().onClick.Add(_ed);
		
		_ed = new EventDelegate(this, "OnClickNo");
		Util.FindChildRecursive(gameObject, "Button_TurnEnd").GetComponent<UIButton>().onClick.Add(_ed);
	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
	}

	public override void Close()
	{
        if (null != GameGUIManager.Instance.tutorial)
        {
            GameGUIManager.Instance.tutorial.SetTutorialOff();
        }

		SoundManager.Instance.PlayEffectTimer_Off();
		
		base.Close();
	}

	private void SetPageData(string _result)
	{
	}

	private void SetPageData(DLL_Common.Protocol.GameRoom.Notice_SiegeWarAsk _notice)
	{
		SetDisplay(_notice.timeout);
        // A non-null tuto marks a tutorial prompt; the ordinary tutorial popup is closed before
        // the guide targets Button_Attack.
        if (_notice.tuto != null)
        {
            PageManager.Instance.ClosePage("Popup_Tutorial");

            if (null != GameGUIManager.Instance.tutorial)
            {
                GameGUIManager.Instance.tutorial.SetTutorialOn(_notice.tuto, Util.FindChildRecursive(gameObject, "Button_Attack"));
            }
        }
	}

    void SetDisplay(int _sec)
    {
        sec = _sec;
        lbSec.text = sec.ToString();

        twRotation.ResetToBeginning();
        twRotation.PlayForward();
    }

    private void SetPageDele(DeleGenericOneParam<bool> _dele)
    {
        deleBattle = _dele;
    }

    public override void PageRefresh(string _name)
    {
    }

    #region TIMER
    void OnFinishedRotation()
    {
        sec--;
        if (sec < 0)
        {
            PageManager.Instance.ClosePage(gameObject.name);
            // The early return keeps the warning tick from starting on the closing tick.
            return;
        }
        else
        {
            lbSec.text = sec.ToString();

            twRotation.ResetToBeginning();
            twRotation.PlayForward();
        }

        // This is only reached with sec at 0 or more, so the tick plays on 2, 1 and 0.
        if (sec < 3)
        {
            SoundManager.Instance.PlayEffectTimer_On("EF_1068");
        }
    }
    #endregion

    /// <summary>
    /// Clearing the delegate after use means a second click only closes the page.
    /// </summary>
    void OnClickYes()
    {
        if (deleBattle != null)
        {
            deleBattle(true);
            deleBattle = null;
        }

		PageManager.Instance.ClosePage(gameObject.name);
	}

	void OnClickNo()
	{
        if (deleBattle != null)
        {
            deleBattle(false);
            deleBattle = null;
        }

		PageManager.Instance.ClosePage(gameObject.name);
	}
}
