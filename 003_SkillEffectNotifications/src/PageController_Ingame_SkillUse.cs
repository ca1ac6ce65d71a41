/*
 * Yes/no popup asking whether to use a skill. SetPageData stores the ParamSkillUse and fills the
 * title and text, and the buttons set its result to true or false and close the page. Close then
 * passes that same object to the stored delegate. The buttons do nothing while no data has been
 * set.
 */
using UnityEngine;
using Spine.Unity;
using DataTables;
using UnityEngine.UI;
using DG.Tweening;
using DLL_Common;

public class PageController_Ingame_SkillUse : PageControllerPopupYesNo
{
	private ParamSkillUse data =null;


	public DeleGenericOneParam<ParamSkillUse> dele = null;

	//----------------------------------------
	private UILabel lbTitle = null;
	private UILabel lbContents = null;

	BoxCollider bc = null;


	#region GUI
	protected override void Awake()
	{
		base.Awake();

		lbTitle = Util.FindChildRecursive(gameObject, "Label_Title").GetComponent<UILabel>();
		lbContents = Util.FindChildRecursive(gameObject, "Label_Contents").GetComponent<UILabel>();

		bc = Util.FindChildRecursive(gameObject, "SkillUse").GetComponent<BoxCollider>();
	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;

		SetDisplay();
		return;
	}
	
	public override void Close()
	{
		base.Close();

		// Close runs for every way the page closes, so the delegate sees the result set by
		// whichever button closed it.
		if (dele != null)
		{
			dele(data);
		}
		
		return;
	}

	public override void	PageRefresh(string _name)
	{
		SetDisplay();
	}

	#endregion

	#region -SKILL USE & CANCEL POPUP
	void SetDisplay()
	{
		if (data == null)
			return;

		if(lbTitle != null)
		{
			lbTitle.text = data.title;	
		}

		if(lbContents != null)
		{
			// A value below 1 shows the text as is; otherwise the text is a format string, so
			// contents "Deals {0} damage" with value 30 reads "Deals 30 damage".
			if(data.value < 1)
				lbContents.text = data.contents;
			else
				lbContents.text = string.Format( data.contents, data.value );	
		}

		if(bc != null)
		{
			bc.enabled = true;
		}
	}
	#endregion

	private void SetPageData(ParamSkillUse _result)
	{
		data = _result;

		SetDisplay();
	}

	private void SetPageDele(DeleGenericOneParam<ParamSkillUse> _dele)
	{
		dele = _dele;
	}

	public override void OnClickYes()
	{
		Debug.Log("OnClickYes");

		if(data == null)
			return;

		data.result = true;
		PageManager.Instance.ClosePage(gameObject.name);
	}

	
	public override void OnClickNo()
	{
		if(data == null)
			return;

		data.result = false;
		PageManager.Instance.ClosePage(gameObject.name);
	}
	
	public override void OnClickClose()
	{
		if(data == null)
			return;
		
		data.result = false;
		PageManager.Instance.ClosePage(gameObject.name);
	}
}
