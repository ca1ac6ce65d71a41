/*
 * Two-button confirmation popup that reports the choice to a caller-supplied delegate when it
 * closes. OK sets result to 1 and Cancel sets it to 0, and both close the page through
 * PageManager. Open resets result to 0.
 */
using UnityEngine;

public class PageController_Lobby_Popup_Gold_Limit : PageController {

	private	int									result			= 0;

	private DeleGenericOneParam<int>			dele_result;

	protected override void Awake()
	{
		base.Awake();

		EventDelegate dele			= new EventDelegate( this, "OnClickClose");
		Util.FindChildRecursive(gameObject, "Button_Cancel").GetComponent<UIButton>().onClick.Add(dele);

		dele						= new EventDelegate( this, "OnClickOK");
		UIButton BtnOK				= Util.FindChildRecursive(gameObject, "Button_OK").GetComponent<UIButton>();
		BtnOK.onClick.Add(dele);
	}


	protected override void Open(int _pageCount)
	{
		PageCount		= _pageCount;
		result			= 0;
	}

	public override void Close()
	{
		base.Close();

		// The delegate is invoked once with the last result and then cleared, so a later Close
		// without a new SetPageDele reports nothing.
		if (dele_result != null)
		{
			dele_result(result);
			dele_result = null;
		}
	}


	void SetPageDele(DeleGenericOneParam<int> _dele)
	{
		dele_result 	= _dele;
	}

	void SetPageData(string _result)
	{
	}

	void OnClickOK()
	{
		result		= 1;	// 구매함

		PageManager.Instance.ClosePage(gameObject.name);
	}

	void OnClickClose()
	{
		result		= 0;		// 구매안함

		PageManager.Instance.ClosePage(gameObject.name);
	}
}
