/*
 * Shows a tutorial popup. SetPageData matches the notice's tuto_step, instep and popup_step
 * against the tutorial table, fills the title, picture and text, and turns on the child of
 * Tutorials named after that row's image. Open and Close both turn all those children off, so only
 * the current step's image shows. Close also hides the bubble talk.
 */
using UnityEngine;
using Newtonsoft.Json;

using UnityEngine.UI;
using DataTables;

using DG.Tweening;

public class PageController_Ingame_Tutorial : PageController
{
	private UILabel lbTitle = null;
	private UISprite spImg = null;
	private UILabel lbContents = null;

	private Transform trTutoRoot = null;

	protected override void Awake()
	{
		base.Awake();

		lbTitle = Util.FindChildRecursive(gameObject, "Label_Title").GetComponent<UILabel>();
		spImg = Util.FindChildRecursive(gameObject, "Sprite_Tutorial_Img").GetComponent<UISprite>();
		lbContents = Util.FindChildRecursive(gameObject, "Label_Tutorial").GetComponent<UILabel>();

		//버튼 이벤트 설정
		var _ed = new EventDelegate(this, "OnClickClose");
		// The OK button is wired to OnClickClose by method name, so renaming that method breaks
		// the button.
		Util.FindChildRecursive(gameObject, "Button_OK_1").GetComponent<UIButton>().onClick.Add(_ed);

		trTutoRoot = Util.FindChildRecursive(gameObject, "Tutorials").transform;
	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;

		//우선 이미지 전부 끕니다.
		for (int i = 0; i < trTutoRoot.childCount; ++i)
		{
			trTutoRoot.GetChild(i).gameObject.SetActive(false);
		}
	}

	public override void Close()
	{
		base.Close();

		GameGUIManager.Instance.HideBubbleTalk();

		//우선 이미지 전부 끕니다.
		for (int i = 0; i < trTutoRoot.childCount; ++i)
		{
			trTutoRoot.GetChild(i).gameObject.SetActive(false);
		}
	}

	private void SetPageData(string _result)
	{

	}

	private void SetPageData(DLL_Common.Protocol.GameRoom.Tutorial.SNotice_Tutorial_PopUp _notice)
	{
		// A notice with no matching row gives null here.
		var _temp = ConfigData.theTutoTable.popup_list.Find((DLL_DataTables.Tutorial.TutorialPopUp p) =>
		{
			return p.tuto_step == _notice.tuto_step && p.instep == _notice.instep && p.popup_step == _notice.popup_step;
		});

		lbTitle.text = Util.GetCaption(_temp.title);
		spImg.spriteName = _temp.image;
		lbContents.text = Util.GetCaption(_temp.desc);

		Util.FindChildRecursive(trTutoRoot, _temp.image).gameObject.SetActive(true);
	}

	void OnClickClose()
	{
		PageManager.Instance.ClosePage(gameObject.name);
	}

}
