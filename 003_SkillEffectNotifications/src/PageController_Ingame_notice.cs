/*
 * Shows a text notice. SetPageData sets the page sorting order to 5000 + 5010, which is 10010,
 * writes the text into the first UILabel found and plays notice_appear. The page closes when that
 * animation completes.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;
using DataTables;
using Spine.Unity;
using Tween = DG.Tweening.Tween;
using DG.Tweening;

public class PageController_Ingame_notice : PageController
{
	//------------------------
	private Animator anim = null;

	private UILabel lbContents = null;

	//------------------------
	protected override void Awake()
	{
		base.Awake();
		
		anim = GetComponentInChildren<Animator>();

		lbContents = GetComponentInChildren<UILabel>();
	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
	}

	public override void Close()
	{
		base.Close();
	}

	private void SetPageData(string _result)
	{
		SetPageSortingOrder(5000 + 5010);

		lbContents.text = _result;
		anim.Play("notice_appear", 0, 0);
	}

	void OnCompleteAnimPage(string _animName)
	{
		if (_animName.Equals("notice_appear"))
		{
			PageManager.Instance.ClosePage(gameObject.name);
		}
	}
}
